/*
 * Dialog that edits a barcode record in place. The constructor loads the record's EAN text and
 * quantity into the controls and presets the result to Cancel. On validation, when the key-check
 * setting is on, the text must first pass GFRecordEan.CheckKey. If it passes, the record is
 * updated and the form closes with OK; if not, a message is shown and the dialog stays open.
 * Cancel closes without writing anything.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using ObjMobile;
using GFiles;

namespace ScanMobile
{
	/// <summary>
	/// Description résumée de ModifEan.
	/// </summary>
	public class ModifEan : WhiteForm
	{
		private ObjMobile.AutoKeyBoardTextBox textBoxNewCode;
		private System.Windows.Forms.Label labelTitre;
		private System.Windows.Forms.Label labelNewCode;
		private System.Windows.Forms.NumericUpDown numericUpDownQte;
		private System.Windows.Forms.Label labelQte;
		private ObjMobile.OButtonVisuel buttonValid;
		private ObjMobile.OButtonVisuel buttonAnnuler;
		private ObjMobile.OAppelClavier OButtonVisuelClavier;
		private Microsoft.WindowsCE.Forms.InputPanel inputPanel1;
		/// <summary> 
		/// Variable nécessaire au concepteur.
		/// </summary>
		private System.ComponentModel.IContainer components;

		/// <summary>
		/// Record owned by the caller and changed directly, so the caller should read it only when
		/// the result is OK.
		/// </summary>
		private GFiles.GFRecordEan _codebarre;

		public ModifEan(GFRecordEan codebarre)
		{
			_codebarre = codebarre;
			//
			// Requis pour la prise en charge du Concepteur Windows Forms
			//
			InitializeComponent();

			this.textBoxNewCode.Text = codebarre.Ean;
			this.textBoxNewCode.Focus();
			this.textBoxNewCode.SelectAll();
			this.numericUpDownQte.Value = codebarre.Qte;
			// Cancel is the default, so closing the form any other way reports no change.
			this.DialogResult = System.Windows.Forms.DialogResult.Cancel;
		}

		/// <summary> 
		/// Nettoyage des ressources utilisées.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if( components != null )
					components.Dispose();
			}
			base.Dispose (disposing);
		}

		#region Code généré par le Concepteur Windows Forms
		/// <summary> 
		/// Méthode requise pour la prise en charge du concepteur - ne modifiez pas 
		/// le contenu de cette méthode avec l'éditeur de code.
		/// </summary>
		private void InitializeComponent()
		{
			this.textBoxNewCode = new ObjMobile.AutoKeyBoardTextBox();
			this.labelNewCode = new System.Windows.Forms.Label();
			this.buttonValid = new ObjMobile.OButtonVisuel();
			this.buttonAnnuler = new ObjMobile.OButtonVisuel();
			this.numericUpDownQte = new System.Windows.Forms.NumericUpDown();
			this.labelQte = new System.Windows.Forms.Label();
			this.labelTitre = new System.Windows.Forms.Label();
			this.OButtonVisuelClavier = new ObjMobile.OAppelClavier();
			this.inputPanel1 = new Microsoft.WindowsCE.Forms.InputPanel();
			this.SuspendLayout();
			// 
			// textBoxNewCode
			// 
			this.textBoxNewCode.Location = new System.Drawing.Point(12, 60);
			this.textBoxNewCode.Name = "textBoxNewCode";
			this.textBoxNewCode.Size = new System.Drawing.Size(136, 20);
			this.textBoxNewCode.TabIndex = 7;
			// 
			// labelNewCode
			// 
			this.labelNewCode.Location = new System.Drawing.Point(12, 44);
			this.labelNewCode.Name = "labelNewCode";
			this.labelNewCode.Size = new System.Drawing.Size(104, 16);
			this.labelNewCode.Text = "Nouvelle valeur";
			// 
			// buttonValid
			// 
			this.buttonValid.Location = new System.Drawing.Point(84, 88);
			this.buttonValid.Name = "buttonValid";
			this.buttonValid.Size = new System.Drawing.Size(64, 20);
			this.buttonValid.TabIndex = 4;
			this.buttonValid.Text = "Valider";
			this.buttonValid.Click += new System.EventHandler(this.buttonValid_Click);
			// 
			// buttonAnnuler
			// 
			this.buttonAnnuler.Location = new System.Drawing.Point(156, 88);
			this.buttonAnnuler.Name = "buttonAnnuler";
			this.buttonAnnuler.Size = new System.Drawing.Size(64, 20);
			this.buttonAnnuler.TabIndex = 0;
			this.buttonAnnuler.Text = "Annuler";
			this.buttonAnnuler.Click += new System.EventHandler(this.buttonAnnuler_Click);
			// 
			// numericUpDownQte
			// 
			this.numericUpDownQte.Location = new System.Drawing.Point(156, 60);
			this.numericUpDownQte.Maximum = new System.Decimal(new int[] {
                                                                             999,
                                                                             0,
                                                                             0,
                                                                             0});
			this.numericUpDownQte.Name = "numericUpDownQte";
			this.numericUpDownQte.Size = new System.Drawing.Size(64, 22);
			this.numericUpDownQte.TabIndex = 3;
			this.numericUpDownQte.Value = new System.Decimal(new int[] {
                                                                           1,
                                                                           0,
                                                                           0,
                                                                           0});
			// 
			// labelQte
			// 
			this.labelQte.Location = new System.Drawing.Point(164, 44);
			this.labelQte.Name = "labelQte";
			this.labelQte.Size = new System.Drawing.Size(32, 16);
			this.labelQte.Text = "Qté";
			// 
			// labelTitre
			// 
			this.labelTitre.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold);
			this.labelTitre.Location = new System.Drawing.Point(12, 8);
			this.labelTitre.Name = "labelTitre";
			this.labelTitre.Size = new System.Drawing.Size(212, 20);
			this.labelTitre.Text = "Modification d\'un code EAN";
			this.labelTitre.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			// 
			// OButtonVisuelClavier
			// 
			this.OButtonVisuelClavier.Location = new System.Drawing.Point(12, 88);
			this.OButtonVisuelClavier.Name = "OButtonVisuelClavier";
			this.OButtonVisuelClavier.Size = new System.Drawing.Size(26, 20);
			this.OButtonVisuelClavier.TabIndex = 5;
			this.OButtonVisuelClavier.Click += new System.EventHandler(this.OButtonVisuelClavier_Click);
			// 
			// ModifEan
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.BackColor = System.Drawing.Color.White;
			this.ClientSize = new System.Drawing.Size(240, 320);
			this.Controls.Add(this.buttonAnnuler);
			this.Controls.Add(this.labelTitre);
			this.Controls.Add(this.labelQte);
			this.Controls.Add(this.numericUpDownQte);
			this.Controls.Add(this.buttonValid);
			this.Controls.Add(this.OButtonVisuelClavier);
			this.Controls.Add(this.labelNewCode);
			this.Controls.Add(this.textBoxNewCode);

			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Location = new System.Drawing.Point(0, 0);
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "ModifEan";
			this.Text = "Modification Code Barres";
			this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
			this.ResumeLayout(false);
		}
		#endregion

		private void buttonValid_Click(object sender, System.EventArgs e)
		{
			try
			{
				// Throwing sends a rejected key to the catch below, which only shows the message.
				if (Parametres.bKeyCheck == true && GFRecordEan.CheckKey(textBoxNewCode.Text)== false)
				{
					throw(new Exception("Clé incorrecte"));
				}
				_codebarre.Ean = textBoxNewCode.Text;
				// The spinner caps at 999, so the cast to short cannot overflow.
				_codebarre.Qte = (short)numericUpDownQte.Value;
				this.DialogResult = System.Windows.Forms.DialogResult.OK;
				this.Close();
			}
			catch(Exception ex)
			{
				MessageBox.Show(ex.Message, "Erreur!");
			}
		}

		private void buttonAnnuler_Click(object sender, System.EventArgs e)
		{
			this.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.Close();
		}

		private void OButtonVisuelClavier_Click(object sender, System.EventArgs e)
		{
			// Each click flips the soft input panel between shown and hidden.
			if (this.inputPanel1.Enabled == false )
				this.inputPanel1.Enabled = true;
			else
				this.inputPanel1.Enabled = false;
		}
	}
}
