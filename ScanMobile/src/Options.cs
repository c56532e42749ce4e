/*
 * Shows a full-screen menu that opens one of four settings pages (about, general, codes, laser) or
 * closes itself. Each click builds a new page, waits on it, then disposes it, so no page outlives
 * its handler.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using ObjMobile;

namespace ScanMobile
{
	/// <summary>
	/// Menu screen that only opens the settings pages; it reads and stores no settings itself.
	/// </summary>
	public class Options : ObjMobile.WhiteForm
	{
        private OButtonVisuel buttonOptGen;
		private OButtonVisuel buttonAbout;
		private OButtonVisuel buttonOptEAN;
		private System.Windows.Forms.Label labelGen;
		private OButtonVisuel buttonFermer;
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.Panel panel2;
        private OButtonVisuel buttonOptLaser;

		public Options()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		protected override void Dispose( bool disposing )
		{
			base.Dispose( disposing );
		}

		#region Code généré par le Concepteur de Windows Form
		/// <summary>
		/// Tab order is Fermer, A propos, laser, general, codes, which is not the top-to-bottom
		/// order on screen.
		/// </summary>
		private void InitializeComponent()
		{
		    System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Options));
		    this.buttonAbout = new OButtonVisuel();
		    this.buttonOptGen = new OButtonVisuel();
		    this.buttonOptEAN = new OButtonVisuel();
		    this.buttonOptLaser = new OButtonVisuel();
		    this.labelGen = new System.Windows.Forms.Label();
		    this.buttonFermer = new OButtonVisuel();
		    this.panel1 = new System.Windows.Forms.Panel();
		    this.panel2 = new System.Windows.Forms.Panel();
		    this.SuspendLayout();
		    // 
		    // buttonAbout
		    // 
		    this.buttonAbout.Anchor = (System.Windows.Forms.AnchorStyles)
		                              (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right);
		    this.buttonAbout.bWhiteStyle = true;
		    this.buttonAbout.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold);
		    this.buttonAbout.ForeColor = System.Drawing.Color.LightSteelBlue;
		    this.buttonAbout.Icone = ((System.Drawing.Bitmap)(resources.GetObject("buttonAbout.Icone")));
		    this.buttonAbout.Location = new System.Drawing.Point(24, 55);
		    this.buttonAbout.Name = "buttonAbout";
		    this.buttonAbout.Size = new System.Drawing.Size(200, 28);
		    this.buttonAbout.TabIndex = 2;
		    this.buttonAbout.Text = "A propos";
		    this.buttonAbout.Click += new System.EventHandler(this.buttonAbout_Click);
		    // 
		    // buttonOptGen
		    // 
		    this.buttonOptGen.Anchor = (System.Windows.Forms.AnchorStyles)
		                               (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right);
		    this.buttonOptGen.bWhiteStyle = true;
		    this.buttonOptGen.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold);
		    this.buttonOptGen.ForeColor = System.Drawing.Color.LightSteelBlue;
		    this.buttonOptGen.Icone = ((System.Drawing.Bitmap)(resources.GetObject("buttonOptGen.Icone")));
		    this.buttonOptGen.Location = new System.Drawing.Point(24, 95);
		    this.buttonOptGen.Name = "buttonOptGen";
		    this.buttonOptGen.Size = new System.Drawing.Size(200, 28);
		    this.buttonOptGen.TabIndex = 4;
		    this.buttonOptGen.Text = "Options générales";
		    this.buttonOptGen.Click += new System.EventHandler(this.buttonOptGen_Click);
		    // 
		    // buttonOptEAN
		    // 
		    this.buttonOptEAN.Anchor = (System.Windows.Forms.AnchorStyles)
		                               (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right);
		    this.buttonOptEAN.bWhiteStyle = true;
		    this.buttonOptEAN.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold);
		    this.buttonOptEAN.ForeColor = System.Drawing.Color.LightSteelBlue;
		    this.buttonOptEAN.Icone = ((System.Drawing.Bitmap)(resources.GetObject("buttonOptEAN.Icone")));
		    this.buttonOptEAN.Location = new System.Drawing.Point(24, 134);
		    this.buttonOptEAN.Name = "buttonOptEAN";
		    this.buttonOptEAN.Size = new System.Drawing.Size(200, 28);
		    this.buttonOptEAN.TabIndex = 5;
		    this.buttonOptEAN.Text = "Options codes (EAN/RFS)";
		    this.buttonOptEAN.Click += new System.EventHandler(this.buttonOptEAN_Click);
		    // 
		    // buttonOptLaser
		    // 
		    this.buttonOptLaser.Anchor = (System.Windows.Forms.AnchorStyles)
		                                 (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right);
		    this.buttonOptLaser.bWhiteStyle = true;
		    this.buttonOptLaser.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold);
		    this.buttonOptLaser.ForeColor = System.Drawing.Color.LightSteelBlue;
		    this.buttonOptLaser.Icone = ((System.Drawing.Bitmap)(resources.GetObject("buttonOptLaser.Icone")));
		    this.buttonOptLaser.Location = new System.Drawing.Point(24, 174);
		    this.buttonOptLaser.Name = "buttonOptLaser";
		    this.buttonOptLaser.Size = new System.Drawing.Size(200, 28);
		    this.buttonOptLaser.TabIndex = 3;
		    this.buttonOptLaser.Text = "Options du laser";
		    this.buttonOptLaser.Click += new System.EventHandler(this.buttonOptLaser_Click);
		    // 
		    // labelGen
		    // 
		    this.labelGen.Location = new System.Drawing.Point(8, 8);
		    this.labelGen.Name = "labelGen";
		    this.labelGen.Size = new System.Drawing.Size(216, 37);
		    this.labelGen.Text = "Paramétrez ici les options de votre logiciel.";
		    // 
		    // buttonFermer
		    // 
		    this.buttonFermer.Anchor = (System.Windows.Forms.AnchorStyles)
		                               (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right);
		    this.buttonFermer.Location = new System.Drawing.Point(156, 222);
		    this.buttonFermer.Name = "buttonFermer";
		    this.buttonFermer.Size = new System.Drawing.Size(68, 20);
		    this.buttonFermer.TabIndex = 0;
		    this.buttonFermer.Text = "Fermer";
		    this.buttonFermer.Click += new System.EventHandler(this.buttonFermer_Click);
		    // 
		    // panel1
		    // 
		    this.panel1.BackColor = System.Drawing.Color.SteelBlue;
		    this.panel1.Location = new System.Drawing.Point(16, 211);
		    this.panel1.Name = "panel1";
		    this.panel1.Size = new System.Drawing.Size(207, 1);
		    // 
		    // panel2
		    // 
		    this.panel2.BackColor = System.Drawing.Color.SteelBlue;
		    this.panel2.Location = new System.Drawing.Point(16, 48);
		    this.panel2.Name = "panel2";
		    this.panel2.Size = new System.Drawing.Size(207, 1);
		    // 
		    // Options
		    // 
		    this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
		    this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
		    this.BackColor = System.Drawing.Color.White;
		    this.ClientSize = new System.Drawing.Size(240, 320);
		    this.Controls.Add(this.panel2);
		    this.Controls.Add(this.panel1);
		    this.Controls.Add(this.buttonFermer);
		    this.Controls.Add(this.labelGen);
		    this.Controls.Add(this.buttonAbout);
		    this.Controls.Add(this.buttonOptLaser);
		    this.Controls.Add(this.buttonOptGen);
		    this.Controls.Add(this.buttonOptEAN);
		    this.Location = new System.Drawing.Point(0, 0);
		    this.MinimizeBox = false;
		    this.Name = "Options";
		    this.Text = "Options";
		    this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
		    this.ResumeLayout(false);
		}

		#endregion

		/// <summary>
		/// Every button here opens its page with ShowDialog, so this menu waits until that page is
		/// closed.
		/// </summary>
		private void buttonAbout_Click( object sender, System.EventArgs e )
		{
			OptionsAbout oPage = new OptionsAbout();
			oPage.ShowDialog();
			// A form closed after ShowDialog is only hidden, not disposed, so this explicit
			// Dispose frees it.
			oPage.Dispose();
		}

		private void buttonOptGen_Click(object sender, System.EventArgs e)
		{
			OptionsGenerales oPage = new OptionsGenerales();
			oPage.ShowDialog();
			oPage.Dispose();
		}

		private void buttonOptEAN_Click(object sender, System.EventArgs e)
		{
			OptionsEAN oPage = new OptionsEAN();
			oPage.ShowDialog();
			oPage.Dispose();
		}


        private void buttonOptLaser_Click(object sender, EventArgs e)
        {
            OptionsLaser oPage = new OptionsLaser();
            oPage.ShowDialog();
            oPage.Dispose();
        }


		private void buttonFermer_Click(object sender, System.EventArgs e)
		{
			// By the time Fermer can be clicked, every page opened from here has already been
			// closed and disposed.
			this.Close();
		}

	}
}
