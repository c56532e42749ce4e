/*
 * Lets the user pick the handheld's laser. The constructor lists each Parametres.Lasers value
 * below Max by its name and selects the saved Parametres.Laser. It then hooks Closing, so any way
 * of closing the form writes the choice back and saves the parameters.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using ObjMobile;

namespace ScanMobile
{
	/// <summary>
	/// Choice of the handheld's laser among Parametres.Lasers, saved when the page closes.
	/// </summary>
	public class OptionsLaser : ObjMobile.WhiteForm
	{
		private System.Windows.Forms.Label labelTitre;
		private System.Windows.Forms.Label labelLaser;
		private System.Windows.Forms.ComboBox comboBoxLaser;
		private ObjMobile.OButtonVisuel boutonFermer;

		public OptionsLaser()
		{
			InitializeComponent();
			// Max only counts the lasers, so it is not offered.
			for (int i = 0; i < (int)Parametres.Lasers.Max; i++)
			{
				comboBoxLaser.Items.Add(((Parametres.Lasers)i).ToString());
			}
			// Entries are added in enum order from 0, so list index and enum value match and the
			// saved int selects its own entry.
			comboBoxLaser.SelectedIndex = Parametres.Laser;
			this.Closing += new CancelEventHandler(OptionsLaser_Closing);
		}

		private void InitializeComponent()
		{
			this.labelTitre = new System.Windows.Forms.Label();
			this.labelLaser = new System.Windows.Forms.Label();
			this.comboBoxLaser = new System.Windows.Forms.ComboBox();
			this.boutonFermer = new ObjMobile.OButtonVisuel();
			this.SuspendLayout();
			// 
			// labelTitre
			// 
			this.labelTitre.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold);
			this.labelTitre.Location = new System.Drawing.Point(8, 8);
			this.labelTitre.Name = "labelTitre";
			this.labelTitre.Size = new System.Drawing.Size(224, 16);
			this.labelTitre.Text = "Paramètrage du laser";
			this.labelTitre.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			// 
			// labelLaser
			// 
			this.labelLaser.Location = new System.Drawing.Point(12, 44);
			this.labelLaser.Name = "labelLaser";
			this.labelLaser.Size = new System.Drawing.Size(208, 16);
			this.labelLaser.Text = "Laser de l'appareil";
			// 
			// comboBoxLaser
			// 
			this.comboBoxLaser.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBoxLaser.Location = new System.Drawing.Point(12, 60);
			this.comboBoxLaser.Name = "comboBoxLaser";
			this.comboBoxLaser.Size = new System.Drawing.Size(208, 22);
			this.comboBoxLaser.TabIndex = 0;
			// 
			// boutonFermer
			// 
			this.boutonFermer.Location = new System.Drawing.Point(156, 179);
			this.boutonFermer.Name = "boutonFermer";
			this.boutonFermer.Size = new System.Drawing.Size(64, 20);
			this.boutonFermer.TabIndex = 1;
			this.boutonFermer.Text = "Fermer";
			this.boutonFermer.Click += new System.EventHandler(this.boutonFermer_Click);
			// 
			// OptionsLaser
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.BackColor = System.Drawing.Color.White;
			this.ClientSize = new System.Drawing.Size(240, 320);
			this.Controls.Add(this.comboBoxLaser);
			this.Controls.Add(this.labelLaser);
			this.Controls.Add(this.labelTitre);
			this.Controls.Add(this.boutonFermer);
			this.Location = new System.Drawing.Point(0, 0);
			this.MinimizeBox = false;
			this.Name = "OptionsLaser";
			this.Text = "Options du laser";
			this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
			this.ResumeLayout(false);
		}

		private void OptionsLaser_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			Parametres.Laser = comboBoxLaser.SelectedIndex;
			Parametres.SaveParams();
		}

		private void boutonFermer_Click(object sender, System.EventArgs e)
		{
			this.Close();
		}
	}
}
