/*
 * Builds and saves the header for price-change entry: a store picker plus an all-stores box and a
 * sale-price box. CustomElements creates these controls on the given panel, so it must run before
 * ReadEntete or WriteEntete use them. The header is three lines in a fixed order: store code,
 * all-stores flag, sale flag. Reading and writing must keep that order.
 */
namespace ScanMobile
{
    using ObjMobile;
    using System;
    using System.Drawing;
    using System.IO;
    using System.Windows.Forms;

    public class EnteteChgPrix : Entete
    {
        private OAssistantMag mag;
        private CheckBox CheckSolde;
        private CheckBox CheckAllMag;

        public override string GetFileId()
        {
            return "CHP";
        }

        public override string GetPublicLibelle()
        {
            return "Changements de prix";
        }

        protected override string GetFormName()
        {
            return "Saisie des changements de prix";
        }

        protected override void ReadEntete(TextReader tr)
        {
            this.mag.Code = tr.ReadLine();
            // Setting the state raises CheckStateChanged, so a saved "True" also hides the store
            // picker while loading.
            this.CheckAllMag.CheckState = Convert.ToBoolean(tr.ReadLine()) ? CheckState.Checked : CheckState.Unchecked;
            this.CheckSolde.Checked = Convert.ToBoolean(tr.ReadLine());
        }

        protected override void WriteEntete(StreamWriter sw)
        {
            // The code goes through a 16-bit integer conversion, so a code read as "007" is
            // written back as "7".
            sw.WriteLine(Convert.ToInt16(this.mag.Code));
            sw.WriteLine(this.CheckAllMag.Checked.ToString());
            sw.WriteLine(this.CheckSolde.Checked.ToString());
        }

        private void CheckAllMag_CheckStateChanged(object sender, EventArgs e)
        {
            this.mag.Visible = !this.CheckAllMag.Checked;
        }

        protected override void CustomElements(Panel panel)
        {
            this.CheckAllMag = new CheckBox();
            this.CheckSolde = new CheckBox();
            this.CheckAllMag.Location = new Point(0, 0);
            this.CheckAllMag.Text = "App. à tous les magasins";
            this.CheckAllMag.Size = new Size(192, 20);
            this.CheckAllMag.CheckStateChanged += new EventHandler(this.CheckAllMag_CheckStateChanged);
            this.CheckSolde.Location = new Point(0, 28);
            this.CheckSolde.Text = "Prix soldés ?";
            this.CheckSolde.Size = new Size(192, 20);
            // Rows start at heights 0, 28 and 56, leaving the picker the space below the two
            // 20-pixel boxes.
            panel.Size = new Size(192, 102);
            this.mag = new OAssistantMag();
            this.mag.Location = new Point(0, 56);
            this.mag.Titre = "Magasin";
            panel.Controls.Add(this.mag);
            panel.Controls.Add(this.CheckAllMag);
            panel.Controls.Add(this.CheckSolde);
        }
    }
}
