/*
 * Shows two quantities read-only: the amount entered during the current session and the file's
 * total. The caller passes both in, they are displayed in disabled text boxes, and the Close
 * button is the form's only action.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;

namespace ScanMobile
{
	/// <summary>
	/// Description résumée de Stats.
	/// </summary>
	public class Stats : ObjMobile.WhiteForm
	{
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Label labelEnCours;
		private System.Windows.Forms.Label labelTotale;
		private System.Windows.Forms.Label labelStatsIntro;
		private System.Windows.Forms.Label labelQteSaisie;
		private System.Windows.Forms.TextBox textBoxEnCours;
		private ObjMobile.OButtonVisuel buttonFermer;
		private System.Windows.Forms.Label labelTitre;
		private System.Windows.Forms.TextBox textBoxTotale;

		/// <summary>
		/// Before the values are filled in, the intro label is widened to 90% of the screen width;
		/// a 240-pixel screen gives (90*240)/100 = 216 pixels, rounded down by integer division.
		/// </summary>
		public Stats(int QteSession, int QteTotale)
		{
			//
			// Requis pour la prise en charge du Concepteur Windows Form
			//
			InitializeComponent();

			// Redimensionnement du label d'intro
			this.labelStatsIntro.Width = (90*Screen.PrimaryScreen.Bounds.Width)/100;	// 90% du développé

			// The text boxes are disabled in InitializeComponent, so the values shown cannot be
			// edited.
			this.textBoxEnCours.Text = QteSession.ToString();
			this.textBoxTotale.Text = QteTotale.ToString();
		}
		
		/// <summary>
		/// Nettoyage des ressources utilisées.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Code généré par le Concepteur Windows Form
		    /// <summary> 
        /// Méthode requise pour la prise en charge du concepteur - ne modifiez pas 
        /// le contenu de cette méthode avec l'éditeur de code.
        /// </summary>
        private void InitializeComponent()
        {
            this.labelEnCours = new System.Windows.Forms.Label();
            this.labelTotale = new System.Windows.Forms.Label();
            this.labelStatsIntro = new System.Windows.Forms.Label();
            this.labelQteSaisie = new System.Windows.Forms.Label();
            this.textBoxEnCours = new System.Windows.Forms.TextBox();
            this.textBoxTotale = new System.Windows.Forms.TextBox();
            this.buttonFermer = new ObjMobile.OButtonVisuel();
            this.labelTitre = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // labelEnCours
            // 
            this.labelEnCours.Location = new System.Drawing.Point(16, 143);
            this.labelEnCours.Name = "labelEnCours";
            this.labelEnCours.Size = new System.Drawing.Size(100, 16);
            this.labelEnCours.Text = "En cours";
            // 
            // labelTotale
            // 
            this.labelTotale.Location = new System.Drawing.Point(16, 171);
            this.labelTotale.Name = "labelTotale";
            this.labelTotale.Size = new System.Drawing.Size(100, 16);
            this.labelTotale.Text = "Totale";
            // 
            // labelStatsIntro
            // 
            this.labelStatsIntro.Anchor = AnchorStyles.Left | AnchorStyles.Right | AnchorStyles.Top;
            this.labelStatsIntro.Location = new System.Drawing.Point(12, 44);
            this.labelStatsIntro.Name = "labelStatsIntro";
            this.labelStatsIntro.Size = new System.Drawing.Size(212, 66);
            this.labelStatsIntro.Text = "Cette fenêtre vous présente les quantités saisies au cours de cette session, et l" +
                "a quantité saisie totale du fichier.";
            // 
            // labelQteSaisie
            // 
            this.labelQteSaisie.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Bold);
            this.labelQteSaisie.Location = new System.Drawing.Point(16, 119);
            this.labelQteSaisie.Name = "labelQteSaisie";
            this.labelQteSaisie.Size = new System.Drawing.Size(124, 16);
            this.labelQteSaisie.Text = "Quantité saisie :";
            // 
            // textBoxEnCours
            // 
            this.textBoxEnCours.Anchor = AnchorStyles.Right | AnchorStyles.Top;
            this.textBoxEnCours.Enabled = false;
            this.textBoxEnCours.Location = new System.Drawing.Point(168, 139);
            this.textBoxEnCours.Name = "textBoxEnCours";
            this.textBoxEnCours.Size = new System.Drawing.Size(56, 21);
            this.textBoxEnCours.TabIndex = 3;
            // 
            // textBoxTotale
            // 
            this.textBoxTotale.Anchor = AnchorStyles.Right | AnchorStyles.Top;
            this.textBoxTotale.Enabled = false;
            this.textBoxTotale.Location = new System.Drawing.Point(168, 166);
            this.textBoxTotale.Name = "textBoxTotale";
            this.textBoxTotale.Size = new System.Drawing.Size(56, 21);
            this.textBoxTotale.TabIndex = 2;
            // 
            // buttonFermer
            // 
            this.buttonFermer.Anchor = AnchorStyles.Right | AnchorStyles.Top;
            this.buttonFermer.Location = new System.Drawing.Point(156, 203);
            this.buttonFermer.Name = "buttonFermer";
            this.buttonFermer.Size = new System.Drawing.Size(68, 20);
            this.buttonFermer.TabIndex = 1;
            this.buttonFermer.Text = "Fermer";
            this.buttonFermer.Click += new System.EventHandler(this.buttonFermer_Click);
            // 
            // labelTitre
            // 
            this.labelTitre.Anchor = AnchorStyles.Left | AnchorStyles.Right | AnchorStyles.Top;
            this.labelTitre.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold);
            this.labelTitre.Location = new System.Drawing.Point(12, 8);
            this.labelTitre.Name = "labelTitre";
            this.labelTitre.Size = new System.Drawing.Size(224, 20);
            this.labelTitre.Text = "Statistiques";
            this.labelTitre.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // Stats
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(240, 320);
            this.Controls.Add(this.labelTitre);
            this.Controls.Add(this.buttonFermer);
            this.Controls.Add(this.textBoxTotale);
            this.Controls.Add(this.textBoxEnCours);
            this.Controls.Add(this.labelQteSaisie);
            this.Controls.Add(this.labelStatsIntro);
            this.Controls.Add(this.labelTotale);
            this.Controls.Add(this.labelEnCours);
            this.Location = new System.Drawing.Point(0, 0);
            this.MinimizeBox = false;
            this.Name = "Stats";
            this.Text = "Statistiques";
            this.WindowState = FormWindowState.Maximized;
            this.ResumeLayout(false);

        }
		#endregion

		private void buttonFermer_Click(object sender, System.EventArgs e)
		{
			this.Close();
		}
	}
}
