/*
 * White, maximised base form that shares one static DLScanner among all forms. EnableScanner and
 * DisableScanner switch it under a lock and check _CBScannerEnabled, so repeated calls do nothing.
 * Every new form starts by disabling it.
 */
using System.Windows.Forms;
using System.Resources;
using System.Drawing;
using datalogic.pdc;

namespace ObjMobile
{
    /// <summary>
    /// Classe de base pour toutes les formes, avec fond blanc
    /// </summary>
    public class WhiteForm : System.Windows.Forms.Form
    {
        protected static readonly DLScanner _CBScanner = new DLScanner();
        protected static bool _CBScannerEnabled = false;

        private System.ComponentModel.IContainer components;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(240, 320);
            this.Location = new System.Drawing.Point(0, 0);
            this.MinimizeBox = false;
            this.Name = "WhiteForm";
            this.Text = "WhiteForm";
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.ResumeLayout(false);

        }
        #endregion

        public static void EnableScanner()
        {
			// Only the Memor laser touches the scanner. Any other value makes both methods do
			// nothing.
			if ( Parametres.Laser == (int)Parametres.Lasers.Memor )
			{
				// The lock and flag stop enable and disable calls from different threads from
				// overlapping, and they make repeated calls do nothing.
				lock (_CBScanner)
				{
					if (_CBScannerEnabled)
						return;
					_CBScanner.scanEnable();
					_CBScannerEnabled = true;
				}
			}
        }
        public static void DisableScanner()
        {
			if ( Parametres.Laser == (int)Parametres.Lasers.Memor )
			{
				lock (_CBScanner)
				{
					if (!_CBScannerEnabled)
						return;
					_CBScanner.scanDisable();
					_CBScannerEnabled = false;
				}
			}
        }

        public WhiteForm()
        {
            InitializeComponent();
            // Scanning stays off after any form is built, until EnableScanner is called again.
            DisableScanner();
        }
    }
}
