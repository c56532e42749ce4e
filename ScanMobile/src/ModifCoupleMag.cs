/*
 * Windows CE dialog that lets the user change the debited and credited warehouse numbers of a
 * GFRecordCoupleMag. The constructor copies the record's two values into numeric spinners bounded
 * 0 to 999 and presets the result to Cancel. Valider refuses equal numbers, otherwise writes both
 * back as shorts and closes with OK, while Annuler closes with Cancel. The caller reads
 * DialogResult to learn whether the record was updated, and a separate button toggles the soft
 * keyboard.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using Microsoft.WindowsCE.Forms;
using ObjMobile;
using GFiles;


namespace ScanMobile
{
	/// <summary>
	/// Dialog that edits the debited and credited warehouse of the record passed in; the record
	/// changes only when Valider succeeds.
	/// </summary>
	public class ModifCoupleMag : WhiteForm
	{
		private GFRecordCoupleMag _couplemag;
		private System.ComponentModel.IContainer components;
        private ObjMobile.OButtonVisuel buttonValid;
        private ObjMobile.OButtonVisuel buttonAnnuler;
        private System.Windows.Forms.Label labelNewDeb;
        private System.Windows.Forms.NumericUpDown numericUpDownDeb;
        private System.Windows.Forms.NumericUpDown numericUpDownCred;
        private System.Windows.Forms.Label labelNewCred;
        private System.Windows.Forms.Label labelTitre;
        private ObjMobile.OAppelClavier OButtonVisuelClavier;
        private Microsoft.WindowsCE.Forms.InputPanel inputPanel1;

		public ModifCoupleMag(GFRecordCoupleMag couplemag)
		{
			_couplemag = couplemag;
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			
            // These assignments must follow InitializeComponent, which creates the spinners and
            // sets their 999 maximum.
            numericUpDownCred.Value = couplemag.MagCred;
            numericUpDownDeb.Value = couplemag.MagDeb;
            // Default result, so closing the form any way other than Valider reports Cancel to the
            // caller.
            this.DialogResult = DialogResult.Cancel;

		}

        private void buttonValid_Click(object sender, EventArgs e)
        {
            try
            {
                // Identical warehouses are refused: the message is shown, the form stays open and
                // the record keeps its old values.
                if (numericUpDownCred.Value == numericUpDownDeb.Value)
                {
                    throw new Exception("Le magasin débité ne peut pas etre égal au magasin crédité !");
                }
                // The controls run to 999, so the decimal fits in a short.
                _couplemag.MagCred = (short) numericUpDownCred.Value;
                _couplemag.MagDeb = (short) numericUpDownDeb.Value;
                // Set before Close so the caller reads OK.
                this.DialogResult = DialogResult.OK;
                this.Close();
            }
            catch (Exception ex)
            {
                // Reached for the equality check, which throws before either field is written, so
                // the user can correct the numbers and press Valider again.
                MessageBox.Show(ex.Message, "Erreur!");
            }
        }

        private void buttonAnnuler_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
            // Only closes; the record's fields are never touched on this path.
            this.Close();
        }

        /// <summary>
        /// Wired to the small button at the bottom left, independent of the Valider and Annuler
        /// flow.
        /// </summary>
        private void OButtonVisuelClavier_Click(object sender, EventArgs e)
        {
            // Each tap toggles the soft keyboard.
            if (!inputPanel1.Enabled) inputPanel1.Enabled = true;
            else inputPanel1.Enabled = false;
        }

        #region Code généré par le Concepteur Windows Form
        /// <summary>
        /// Nettoyage des ressources utilisées.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Designer components are released only on an explicit dispose; base.Dispose runs in
            // both cases.
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Méthode requise pour la prise en charge du concepteur - ne modifiez pas
        /// le contenu de cette méthode avec l'éditeur de code.
        /// </summary>
        private void InitializeComponent()
        {
            this.labelNewDeb = new System.Windows.Forms.Label();
            this.buttonValid = new ObjMobile.OButtonVisuel();
            this.buttonAnnuler = new ObjMobile.OButtonVisuel();
            this.numericUpDownDeb = new System.Windows.Forms.NumericUpDown();
            this.numericUpDownCred = new System.Windows.Forms.NumericUpDown();
            this.labelNewCred = new System.Windows.Forms.Label();
            this.labelTitre = new System.Windows.Forms.Label();
            this.OButtonVisuelClavier = new ObjMobile.OAppelClavier();
            this.inputPanel1 = new Microsoft.WindowsCE.Forms.InputPanel();
            this.SuspendLayout();
            // 
            // labelNewDeb
            // 
            this.labelNewDeb.Location = new System.Drawing.Point(12, 52);
            this.labelNewDeb.Name = "labelNewDeb";
            this.labelNewDeb.Size = new System.Drawing.Size(104, 16);
            this.labelNewDeb.Text = "Magasin débité :";
            // 
            // buttonValid
            // 
            this.buttonValid.Location = new System.Drawing.Point(86, 105);
            this.buttonValid.Name = "buttonValid";
            this.buttonValid.Size = new System.Drawing.Size(64, 20);
            this.buttonValid.TabIndex = 6;
            this.buttonValid.Text = "Valider";
            this.buttonValid.Click += new System.EventHandler(this.buttonValid_Click);
            // 
            // buttonAnnuler
            // 
            this.buttonAnnuler.Location = new System.Drawing.Point(156, 105);
            this.buttonAnnuler.Name = "buttonAnnuler";
            this.buttonAnnuler.Size = new System.Drawing.Size(64, 20);
            this.buttonAnnuler.TabIndex = 1;
            this.buttonAnnuler.Text = "Annuler";
            this.buttonAnnuler.Click += new System.EventHandler(this.buttonAnnuler_Click);
            // 
            // numericUpDownDeb
            // 
            this.numericUpDownDeb.Location = new System.Drawing.Point(136, 48);
            this.numericUpDownDeb.Maximum = new decimal(new int[] {999, 0, 0, 0});
            this.numericUpDownDeb.Name = "numericUpDownDeb";
            this.numericUpDownDeb.Size = new System.Drawing.Size(84, 22);
            this.numericUpDownDeb.TabIndex = 5;
            // 
            // numericUpDownCred
            // 
            this.numericUpDownCred.Location = new System.Drawing.Point(136, 72);
            this.numericUpDownCred.Maximum = new decimal(new int[] {999, 0, 0, 0});
            this.numericUpDownCred.Name = "numericUpDownCred";
            this.numericUpDownCred.Size = new System.Drawing.Size(84, 22);
            this.numericUpDownCred.TabIndex = 4;
            // 
            // labelNewCred
            // 
            this.labelNewCred.Location = new System.Drawing.Point(12, 78);
            this.labelNewCred.Name = "labelNewCred";
            this.labelNewCred.Size = new System.Drawing.Size(104, 16);
            this.labelNewCred.Text = "Magasin crédité :";
            // 
            // labelTitre
            // 
            this.labelTitre.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.labelTitre.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold);
            this.labelTitre.Location = new System.Drawing.Point(12, 8);
            this.labelTitre.Name = "labelTitre";
            this.labelTitre.Size = new System.Drawing.Size(204, 31);
            this.labelTitre.Text = "Modification d\'un couple de magasins";
            this.labelTitre.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // OButtonVisuelClavier
            // 
            this.OButtonVisuelClavier.Location = new System.Drawing.Point(12, 105);
            this.OButtonVisuelClavier.Name = "OButtonVisuelClavier";
            this.OButtonVisuelClavier.Size = new System.Drawing.Size(26, 20);
            this.OButtonVisuelClavier.TabIndex = 2;
            this.OButtonVisuelClavier.Click += new System.EventHandler(this.OButtonVisuelClavier_Click);
            // 
            // ModifCoupleMag
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(240, 320);
            this.Controls.Add(this.labelTitre);
            this.Controls.Add(this.buttonAnnuler);
            this.Controls.Add(this.OButtonVisuelClavier);
            this.Controls.Add(this.labelNewCred);
            this.Controls.Add(this.numericUpDownCred);
            this.Controls.Add(this.numericUpDownDeb);
            this.Controls.Add(this.buttonValid);
            this.Controls.Add(this.labelNewDeb);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Location = new System.Drawing.Point(0, 0);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ModifCoupleMag";
            this.Text = "Modification de couple magasins";
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.ResumeLayout(false);

        }
		#endregion
		#endregion

		
	}
}
