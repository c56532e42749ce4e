/*
 * Shows the caller's message and asks how to end a pre-count. Each of the three buttons sets a
 * DialogResult and closes the form, so ShowDialog returns No, Cancel or Yes for the caller to act
 * on.
 */
using System;
using System.Windows.Forms;

namespace ScanMobile
{
	/// <summary>
	/// Asked when a pre-count ends: No resumes the count, Cancel erases the pre-counted lines,
	/// Yes keeps them.
	/// </summary>
	public class PrecomptageQueFaire : ObjMobile.WhiteForm
	{
		private System.Windows.Forms.Label labelTitre;
		private System.Windows.Forms.Label labelMessage;
		private ObjMobile.OButtonVisuel buttonReprendre;
		private ObjMobile.OButtonVisuel buttonEffacer;
		private ObjMobile.OButtonVisuel buttonConserver;

		public PrecomptageQueFaire(string message)
		{
			InitializeComponent();
			this.labelMessage.Text = message;
		}

		private void InitializeComponent()
		{
			this.labelTitre = new System.Windows.Forms.Label();
			this.labelMessage = new System.Windows.Forms.Label();
			this.buttonReprendre = new ObjMobile.OButtonVisuel();
			this.buttonEffacer = new ObjMobile.OButtonVisuel();
			this.buttonConserver = new ObjMobile.OButtonVisuel();
			this.SuspendLayout();
			// 
			// labelTitre
			// 
			this.labelTitre.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold);
			this.labelTitre.Location = new System.Drawing.Point(8, 8);
			this.labelTitre.Name = "labelTitre";
			this.labelTitre.Size = new System.Drawing.Size(224, 16);
			this.labelTitre.Text = "Fin du précomptage";
			this.labelTitre.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			// 
			// labelMessage
			// 
			this.labelMessage.ForeColor = System.Drawing.Color.IndianRed;
			this.labelMessage.Location = new System.Drawing.Point(12, 44);
			this.labelMessage.Name = "labelMessage";
			this.labelMessage.Size = new System.Drawing.Size(208, 48);
			// 
			// buttonReprendre
			// 
			this.buttonReprendre.Location = new System.Drawing.Point(12, 100);
			this.buttonReprendre.Name = "buttonReprendre";
			this.buttonReprendre.Size = new System.Drawing.Size(208, 20);
			this.buttonReprendre.TabIndex = 0;
			this.buttonReprendre.Text = "Reprendre le précomptage";
			this.buttonReprendre.Click += new System.EventHandler(this.buttonReprendre_Click);
			// 
			// buttonEffacer
			// 
			this.buttonEffacer.Location = new System.Drawing.Point(12, 128);
			this.buttonEffacer.Name = "buttonEffacer";
			this.buttonEffacer.Size = new System.Drawing.Size(208, 20);
			this.buttonEffacer.TabIndex = 1;
			this.buttonEffacer.Text = "Effacer les articles précomptés";
			this.buttonEffacer.Click += new System.EventHandler(this.buttonEffacer_Click);
			// 
			// buttonConserver
			// 
			this.buttonConserver.Location = new System.Drawing.Point(12, 156);
			this.buttonConserver.Name = "buttonConserver";
			this.buttonConserver.Size = new System.Drawing.Size(208, 20);
			this.buttonConserver.TabIndex = 2;
			this.buttonConserver.Text = "Conserver et arrêter";
			this.buttonConserver.Click += new System.EventHandler(this.buttonConserver_Click);
			// 
			// PrecomptageQueFaire
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.BackColor = System.Drawing.Color.White;
			this.ClientSize = new System.Drawing.Size(240, 320);
			this.Controls.Add(this.labelMessage);
			this.Controls.Add(this.labelTitre);
			this.Controls.Add(this.buttonReprendre);
			this.Controls.Add(this.buttonEffacer);
			this.Controls.Add(this.buttonConserver);
			this.Location = new System.Drawing.Point(0, 0);
			this.MinimizeBox = false;
			this.Name = "PrecomptageQueFaire";
			this.Text = "Précomptage";
			this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
			this.ResumeLayout(false);
		}

		private void buttonReprendre_Click(object sender, System.EventArgs e)
		{
			this.DialogResult = DialogResult.No;
			this.Close();
		}

		private void buttonEffacer_Click(object sender, System.EventArgs e)
		{
			// Closing a modal WinForms dialog by its close box also yields Cancel, so the caller
			// treats that the same as this button.
			this.DialogResult = DialogResult.Cancel;
			this.Close();
		}

		private void buttonConserver_Click(object sender, System.EventArgs e)
		{
			this.DialogResult = DialogResult.Yes;
			this.Close();
		}
	}
}
