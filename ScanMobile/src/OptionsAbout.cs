/*
 * Shows an about page: the constructor fills the second label with the running assembly's name and
 * version, and Fermer closes the form.
 */
using System;
using System.Reflection;
using System.Windows.Forms;

namespace ScanMobile
{
	/// <summary>
	/// Shows the program's name and version, read from the assembly.
	/// </summary>
	public class OptionsAbout : ObjMobile.WhiteForm
	{
		private System.Windows.Forms.Label labelTitre;
		private System.Windows.Forms.Label labelVersion;
		private ObjMobile.OButtonVisuel boutonFermer;

		public OptionsAbout()
		{
			InitializeComponent();
			AssemblyName name = Assembly.GetExecutingAssembly().GetName();
			this.labelVersion.Text = String.Format("{0}\nVersion {1}", name.Name, name.Version);
		}

		private void InitializeComponent()
		{
			this.labelTitre = new System.Windows.Forms.Label();
			this.labelVersion = new System.Windows.Forms.Label();
			this.boutonFermer = new ObjMobile.OButtonVisuel();
			this.SuspendLayout();
			// 
			// labelTitre
			// 
			this.labelTitre.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold);
			this.labelTitre.Location = new System.Drawing.Point(8, 8);
			this.labelTitre.Name = "labelTitre";
			this.labelTitre.Size = new System.Drawing.Size(224, 16);
			this.labelTitre.Text = "A propos";
			this.labelTitre.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			// 
			// labelVersion
			// 
			this.labelVersion.Location = new System.Drawing.Point(12, 44);
			this.labelVersion.Name = "labelVersion";
			this.labelVersion.Size = new System.Drawing.Size(208, 48);
			this.labelVersion.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			// 
			// boutonFermer
			// 
			this.boutonFermer.Location = new System.Drawing.Point(156, 179);
			this.boutonFermer.Name = "boutonFermer";
			this.boutonFermer.Size = new System.Drawing.Size(64, 20);
			this.boutonFermer.TabIndex = 0;
			this.boutonFermer.Text = "Fermer";
			this.boutonFermer.Click += new System.EventHandler(this.boutonFermer_Click);
			// 
			// OptionsAbout
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.BackColor = System.Drawing.Color.White;
			this.ClientSize = new System.Drawing.Size(240, 320);
			this.Controls.Add(this.labelVersion);
			this.Controls.Add(this.labelTitre);
			this.Controls.Add(this.boutonFermer);
			this.Location = new System.Drawing.Point(0, 0);
			this.MinimizeBox = false;
			this.Name = "OptionsAbout";
			this.Text = "A propos";
			this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
			this.ResumeLayout(false);
		}

		private void boutonFermer_Click(object sender, System.EventArgs e)
		{
			this.Close();
		}
	}
}
