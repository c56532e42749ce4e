/*
 * Shows three check boxes that edit three static flags in Parametres: bar-code key checking,
 * one-to-three-character RFS codes, and lookup in the reference file. The constructor loads each
 * box from its flag. Closing the form by any route writes the boxes back and saves.
 */
using GFiles;
using ObjMobile;
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace ScanMobile
{
    /// <summary>
    /// Description résumée de OptionsEAN.
    /// </summary>
    public class OptionsEAN : ObjMobile.WhiteForm
    {
        private System.ComponentModel.IContainer components;

        private System.Windows.Forms.CheckBox checkBoxVerifKey;
        private System.Windows.Forms.CheckBox checkBoxRFS;
        private ObjMobile.OButtonVisuel boutonFermer;
        /// <summary>
        /// This box has no text of its own; labelCheckFromFile, placed just to its right, acts as
        /// its caption.
        /// </summary>
        private System.Windows.Forms.CheckBox checkBoxEAN;
        private System.Windows.Forms.Label labelCheckFromFile;
        private System.Windows.Forms.Label labelTitre;

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.labelTitre = new System.Windows.Forms.Label();
            this.checkBoxVerifKey = new System.Windows.Forms.CheckBox();
            this.checkBoxRFS = new System.Windows.Forms.CheckBox();
            this.checkBoxEAN = new System.Windows.Forms.CheckBox();
            this.labelCheckFromFile = new System.Windows.Forms.Label();
            this.boutonFermer = new ObjMobile.OButtonVisuel();
            this.SuspendLayout();
            // 
            // labelTitre
            // 
            this.labelTitre.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold);
            this.labelTitre.Location = new System.Drawing.Point(8, 8);
            this.labelTitre.Name = "labelTitre";
            this.labelTitre.Size = new System.Drawing.Size(224, 16);
            this.labelTitre.Text = "Paramètrage des codes";
            this.labelTitre.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // checkBoxVerifKey
            // 
            this.checkBoxVerifKey.Location = new System.Drawing.Point(12, 44);
            this.checkBoxVerifKey.Name = "checkBoxVerifKey";
            this.checkBoxVerifKey.Size = new System.Drawing.Size(208, 16);
            this.checkBoxVerifKey.TabIndex = 2;
            this.checkBoxVerifKey.Text = "Vérification des clés code barres";
            // 
            // checkBoxRFS
            // 
            this.checkBoxRFS.Location = new System.Drawing.Point(12, 133);
            this.checkBoxRFS.Name = "checkBoxRFS";
            this.checkBoxRFS.Size = new System.Drawing.Size(208, 16);
            this.checkBoxRFS.TabIndex = 3;
            this.checkBoxRFS.Text = "Code RFS sur 1 à 3 caractères";
            // 
            // checkBoxEAN
            // 
            this.checkBoxEAN.Location = new System.Drawing.Point(12, 84);
            this.checkBoxEAN.Name = "checkBoxEAN";
            this.checkBoxEAN.Size = new System.Drawing.Size(20, 20);
            this.checkBoxEAN.TabIndex = 1;
            // 
            // labelCheckFromFile
            // 
            this.labelCheckFromFile.Location = new System.Drawing.Point(33, 85);
            this.labelCheckFromFile.Name = "labelCheckFromFile";
            this.labelCheckFromFile.Size = new System.Drawing.Size(187, 32);
            this.labelCheckFromFile.Text = "Recherche des codes barres dans le fichier de référence";
            // 
            // boutonFermer
            // 
            this.boutonFermer.Location = new System.Drawing.Point(156, 179);
            this.boutonFermer.Name = "boutonFermer";
            this.boutonFermer.Size = new System.Drawing.Size(64, 20);
            this.boutonFermer.TabIndex = 5;
            this.boutonFermer.Text = "Fermer";
            this.boutonFermer.Click += new System.EventHandler(this.boutonFermer_Click);
            // 
            // OptionsEAN
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(240, 320);
            this.Controls.Add(this.labelCheckFromFile);
            this.Controls.Add(this.checkBoxEAN);
            this.Controls.Add(this.checkBoxVerifKey);
            this.Controls.Add(this.checkBoxRFS);
            this.Controls.Add(this.labelTitre);
            this.Controls.Add(this.boutonFermer);
            this.Location = new System.Drawing.Point(0, 0);
            this.MinimizeBox = false;
            this.Name = "OptionsEAN";
            this.Text = "Options des codes";
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.ResumeLayout(false);

        }
        public OptionsEAN()
        {
            InitializeComponent();
            this.checkBoxVerifKey.Checked = Parametres.bKeyCheck;
            this.checkBoxRFS.Checked = Parametres.bRFSCheck;
            this.checkBoxEAN.Checked = Parametres.bCheckExistEAN;
            // The handler is attached after the boxes are loaded, so the stored values reach the
            // controls before any close can write them back.
            this.Closing += new CancelEventHandler(OptionsEAN_Closing);
        }

        /// <summary>
        /// The handler copies each box into its flag and never sets e.Cancel, so closing always
        /// goes ahead after the single SaveParams call.
        /// </summary>
        private void OptionsEAN_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (checkBoxVerifKey.Checked)
            {
                Parametres.bKeyCheck = true;
            }
            else
            {
                Parametres.bKeyCheck = false;
            }
            if (checkBoxRFS.Checked)
            {
                Parametres.bRFSCheck = true;
            }
            else
            {
                Parametres.bRFSCheck = false;
            }
            if (checkBoxEAN.Checked)
            {
                Parametres.bCheckExistEAN = true;
            }
            else
            {
                Parametres.bCheckExistEAN = false;
            }
            Parametres.SaveParams();
        }

        private void boutonFermer_Click(object sender, System.EventArgs e)
        {
            // Close raises Closing, so this button saves only through OptionsEAN_Closing.
            this.Close();
        }
    }
}
