using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using ObjMobile;
using System.IO;
using System.Globalization;

namespace ScanMobile
{
	/// <summary>
	/// Description résumée de Entete.
	/// </summary>
	public abstract class Entete : WhiteForm, IMyListeableObject
	{
        /// <summary>
        /// Path of the header file being edited. It is empty until Init loads a file or Create
        /// builds a path, and the reservation methods rename it in place.
        /// </summary>
        private string current_file = "";
		
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Label labelTitreEntete;
        private System.Windows.Forms.Panel panelDate;
        private System.Windows.Forms.Panel panelLib;
        private System.Windows.Forms.Panel CustomPanel;
        private System.Windows.Forms.Label labelDate;
        private System.Windows.Forms.Label labelLibelle;
        private ObjMobile.AutoKeyBoardTextBox textBoxDate;
        private ObjMobile.AutoKeyBoardTextBox textBoxLibelle;
        private OButtonVisuel buttonValid;
        private OButtonVisuel buttonAnnuler;
        private Microsoft.WindowsCE.Forms.InputPanel inputPanel1;
        private ObjMobile.OAppelClavier oAppelClavier1;
        /// <summary>
        /// Subclass hooks. ReadEntete gets the reader just after the date and label lines, and
        /// WriteEntete gets the writer just after they are written, so both must keep the same
        /// layout. CustomElements runs from the base constructor.
        /// </summary>
        protected abstract string GetFormName();
        protected abstract void ReadEntete(TextReader tr);
        protected abstract void WriteEntete(StreamWriter sw);
        protected abstract void CustomElements(Panel panel);
        public abstract string GetFileId();
        public abstract string GetPublicLibelle();
        /// <summary>
        /// Set by Init when it loads an existing file. Valider then rewrites that file instead of
        /// creating a new one.
        /// </summary>
        private bool bModify = false;
  
		/// <summary>
		/// Nettoyage des ressources utilisées.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if(disposing && components != null)
			{
				components.Dispose();
			}
            base.Dispose(disposing);
		}
		#region Code généré par le Concepteur Windows Form
		/// <summary>
		/// Méthode requise pour la prise en charge du concepteur - ne modifiez pas
		/// le contenu de cette méthode avec l'éditeur de code.
		/// </summary>
		private void InitializeComponent()
		{
            this.CustomPanel = new System.Windows.Forms.Panel();
            this.panelDate = new System.Windows.Forms.Panel();
            this.textBoxDate = new ObjMobile.AutoKeyBoardTextBox();
            this.labelDate = new System.Windows.Forms.Label();
            this.panelLib = new System.Windows.Forms.Panel();
            this.textBoxLibelle = new ObjMobile.AutoKeyBoardTextBox();
            this.labelLibelle = new System.Windows.Forms.Label();
            this.labelTitreEntete = new System.Windows.Forms.Label();
            this.buttonValid = new ObjMobile.OButtonVisuel();
            this.buttonAnnuler = new ObjMobile.OButtonVisuel();
            this.inputPanel1 = new Microsoft.WindowsCE.Forms.InputPanel();
            this.oAppelClavier1 = new ObjMobile.OAppelClavier();
            this.panelDate.SuspendLayout();
            this.panelLib.SuspendLayout();
            this.SuspendLayout();
            // 
            // CustomPanel
            // 
            this.CustomPanel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.CustomPanel.BackColor = System.Drawing.Color.White;
            this.CustomPanel.Location = new System.Drawing.Point(24, 104);
            this.CustomPanel.Name = "CustomPanel";
            this.CustomPanel.Size = new System.Drawing.Size(200, 80);
            // 
            // panelDate
            // 
            this.panelDate.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.panelDate.BackColor = System.Drawing.Color.White;
            this.panelDate.Controls.Add(this.textBoxDate);
            this.panelDate.Controls.Add(this.labelDate);
            this.panelDate.Location = new System.Drawing.Point(24, 44);
            this.panelDate.Name = "panelDate";
            this.panelDate.Size = new System.Drawing.Size(200, 23);
            // 
            // textBoxDate
            // 
            this.textBoxDate.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.textBoxDate.Location = new System.Drawing.Point(58, 0);
            this.textBoxDate.Name = "textBoxDate";
            this.textBoxDate.Size = new System.Drawing.Size(139, 20);
            this.textBoxDate.TabIndex = 0;
            // 
            // labelDate
            // 
            this.labelDate.Location = new System.Drawing.Point(0, 3);
            this.labelDate.Name = "labelDate";
            this.labelDate.Size = new System.Drawing.Size(48, 16);
            this.labelDate.Text = "Date";
            // 
            // panelLib
            // 
            this.panelLib.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.panelLib.BackColor = System.Drawing.Color.White;
            this.panelLib.Controls.Add(this.textBoxLibelle);
            this.panelLib.Controls.Add(this.labelLibelle);
            this.panelLib.Location = new System.Drawing.Point(24, 72);
            this.panelLib.Name = "panelLib";
            this.panelLib.Size = new System.Drawing.Size(200, 23);
            // 
            // textBoxLibelle
            // 
            this.textBoxLibelle.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.textBoxLibelle.Location = new System.Drawing.Point(58, 0);
            this.textBoxLibelle.Name = "textBoxLibelle";
            this.textBoxLibelle.Size = new System.Drawing.Size(139, 20);
            this.textBoxLibelle.TabIndex = 0;
            // 
            // labelLibelle
            // 
            this.labelLibelle.Location = new System.Drawing.Point(0, 3);
            this.labelLibelle.Name = "labelLibelle";
            this.labelLibelle.Size = new System.Drawing.Size(48, 16);
            this.labelLibelle.Text = "Libellé";
            // 
            // labelTitreEntete
            // 
            this.labelTitreEntete.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.labelTitreEntete.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold);
            this.labelTitreEntete.Location = new System.Drawing.Point(16, 4);
            this.labelTitreEntete.Name = "labelTitreEntete";
            this.labelTitreEntete.Size = new System.Drawing.Size(208, 32);
            this.labelTitreEntete.Text = "labelTitreEntete";
            this.labelTitreEntete.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // buttonValid
            // 
            this.buttonValid.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.buttonValid.Location = new System.Drawing.Point(156, 190);
            this.buttonValid.Name = "buttonValid";
            this.buttonValid.Size = new System.Drawing.Size(68, 20);
            this.buttonValid.TabIndex = 2;
            this.buttonValid.Text = "Valider";
            this.buttonValid.Click += new System.EventHandler(this.buttonValid_Click);
            // 
            // buttonAnnuler
            // 
            this.buttonAnnuler.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.buttonAnnuler.Location = new System.Drawing.Point(82, 190);
            this.buttonAnnuler.Name = "buttonAnnuler";
            this.buttonAnnuler.Size = new System.Drawing.Size(68, 20);
            this.buttonAnnuler.TabIndex = 1;
            this.buttonAnnuler.Text = "Annuler";
            this.buttonAnnuler.Click += new System.EventHandler(this.buttonAnnuler_Click);
            // 
            // oAppelClavier1
            // 
            this.oAppelClavier1.Location = new System.Drawing.Point(24, 190);
            this.oAppelClavier1.Name = "oAppelClavier1";
            this.oAppelClavier1.Size = new System.Drawing.Size(26, 20);
            this.oAppelClavier1.TabIndex = 0;
            this.oAppelClavier1.Click += new System.EventHandler(this.oAppelClavier1_Click);
            // 
            // Entete
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(240, 320);
            this.Controls.Add(this.oAppelClavier1);
            this.Controls.Add(this.buttonAnnuler);
            this.Controls.Add(this.panelLib);
            this.Controls.Add(this.panelDate);
            this.Controls.Add(this.buttonValid);
            this.Controls.Add(this.labelTitreEntete);
            this.Controls.Add(this.CustomPanel);
            this.Location = new System.Drawing.Point(0, 0);
            this.MinimizeBox = false;
            this.Name = "Entete";
            this.Text = "Entête de fichier";
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.panelDate.ResumeLayout(false);
            this.panelLib.ResumeLayout(false);
            this.ResumeLayout(false);

        }
		#endregion
        /// <summary>
        /// Current file path, or empty for a new header that has not been saved yet.
        /// </summary>
        public string NomEntete
        {
            get
            {
                return current_file;
            }
        }

        /// <summary>
        /// Date text shown when the header was loaded or created. It is put back into the date box
        /// when a typed date cannot be parsed.
        /// </summary>
        string _creadate = "";
        public string CreaDate
        {
            get
            {
                return _creadate;
            }
        }

        /// <summary>
        /// Returns the parsed date in the current culture's short format; Valider writes this back
        /// into the date box.
        /// </summary>
        public string GetDate(string pdate)
        {
            return GetDateValue(pdate).ToShortDateString();
        }

        /// <summary>
        /// Accepts shorthand input. It splits on separators, pads each odd-length piece with a
        /// leading zero, joins the pieces, and chooses a reading by total length. For example, "7"
        /// becomes "07", which is day 7 of the current month and year. "1/2/24" becomes "010224",
        /// which is re-separated as "01/02/24".
        /// </summary>
        public DateTime GetDateValue(string pdate)
        {
            DateTime odate = default(DateTime);
            // Pattern parts in order; for example, "dd/MM/yyyy" gives dd, MM, yyyy. Used to decide
            // whether the day or the month comes first.
            string[] shortpattern = CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern.Split(CultureInfo.CurrentCulture.DateTimeFormat.DateSeparator.ToCharArray());
            string[] vdate = pdate.Split(new char[] { ',', ' ', '/', '\\', ':', '.', ';' });
            string sdate = "";
            for (int i = 0; i < vdate.Length; i++)
            {
                // Only one zero is added, so "123" becomes "0123".
                if ((vdate[i].Length % 2) == 1)
                {
                    vdate[i] = "0" + vdate[i];
                }
                sdate += vdate[i];
            }
            try
            {
                DateTime dred;
                // Lengths other than 2, 4, 6 and 8 reach Convert.ToDateTime unchanged. Empty input
                // gives "", which fails and goes to the catch.
                switch (sdate.Length)
                {
                    //dd
                    case 2:
                        dred = new DateTime(DateTime.Now.Year, DateTime.Now.Month, Convert.ToByte(sdate));
                        sdate = dred.ToShortDateString();
                        break;
                    //ddmm | mmdd
                    case 4:
                        int m = 0, d = 0;
                        // Uses the first pattern part that starts with M or D and skips any other,
                        // such as a leading year. With "dd/MM/yyyy" and "0503", d = 5 and m = 3.
                        // If no part matches, m and d stay 0 and the DateTime constructor throws.
                        for (int i = 0; i < shortpattern.Length; i++)
                        {
                            if (shortpattern[i].ToUpper()[0] == 'M')
                            {
                                m = Convert.ToByte(sdate.Substring(0, 2));
                                d = Convert.ToByte(sdate.Substring(2, 2));
                                break;
                            }
                            else if (shortpattern[i].ToUpper()[0] == 'D')
                            {
                                m = Convert.ToByte(sdate.Substring(2, 2));
                                d = Convert.ToByte(sdate.Substring(0, 2));
                                break;
                            }
                        }
                        dred = new DateTime(DateTime.Now.Year, m, d);
                        sdate = dred.ToShortDateString();
                        break;
                    //xxyyzz
                    case 6:
                        // Six- and eight-digit forms are only re-separated with the culture
                        // separator; Convert.ToDateTime then decides the field order from the
                        // current culture.
                        sdate = sdate.Substring(0, 2) + CultureInfo.CurrentCulture.DateTimeFormat.DateSeparator + sdate.Substring(2, 2) + CultureInfo.CurrentCulture.DateTimeFormat.DateSeparator + sdate.Substring(4, 2);
                        break;
                    //xxyyzzzz
                    case 8:
                        sdate = sdate.Substring(0, 2) + CultureInfo.CurrentCulture.DateTimeFormat.DateSeparator + sdate.Substring(2, 2) + CultureInfo.CurrentCulture.DateTimeFormat.DateSeparator + sdate.Substring(4,4);
                        break;
                }
                odate = Convert.ToDateTime(sdate);
            }
            catch (Exception ex)
            {
                // Every failure, including an out-of-range day or month from the DateTime
                // constructors, first resets the box to the creation date and then raises a
                // message naming the expected pattern.
                textBoxDate.Text = _creadate;
                throw new Exception("Date invalide, cette date doit être au format "+CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern+" : " + ex.Message);
            }
            return odate;
        }
		public Entete()
		{
			InitializeComponent();
			
			WhiteForm.DisableScanner();

            // Virtual call from the base constructor, so the subclass override runs before the
            // subclass constructor body. It may add controls to CustomPanel and resize it.
            CustomElements(CustomPanel);

            // Buttons move 8 pixels below the panel's bottom once the subclass has sized it. With
            // the designer values, Y = 104 + 80 + 8 = 192.
            buttonValid.Location = new Point(156, CustomPanel.Location.Y + CustomPanel.Height + 8);
            buttonAnnuler.Location = new Point(82, CustomPanel.Location.Y + CustomPanel.Height + 8);
            oAppelClavier1.Location = new Point(24, CustomPanel.Location.Y + CustomPanel.Height + 8);

            if (Parametres.bClavierAuto == true)
            {
                inputPanel1.Enabled = true;
            }

            // The title takes 80% of the screen width, for example 192 pixels on a 240-pixel
            // screen.
            labelTitreEntete.Width = 80 * Screen.PrimaryScreen.Bounds.Width / 100;
            labelTitreEntete.Text = GetFormName();
		}

        /// <summary>
        /// Renames the file and switches current_file to the new path, so later saves go to the
        /// renamed file. Replace changes every "SPE" in the path. EndReservation reverses it, and
        /// File.Move throws if the target already exists.
        /// </summary>
        public void StartReservation()
        {
            string reservedname = current_file.Replace("SPE", "SPEX");
            File.Move(current_file, reservedname);
            current_file = reservedname;
        }

        public void EndReservation()
        {
            string releasedname = current_file.Replace("SPEX", "SPE");
            File.Move(current_file, releasedname);
            current_file = releasedname;
        }

		private void buttonValid_Click(object sender, System.EventArgs e)
		{
            try
            {
                //contrôle du magasin débité / crédité
                if (GetFileId() == "TRANSF")
                {
                    EnteteTransfert form= (EnteteTransfert)this;
                    if (form.OAssMagCred.Code == form.OAssMagDeb.Code)
                    {
                        throw new Exception("Le magasin débité ne peut pas etre égal au magasin crédité !");
                    }
                }

                // Normalizing first means Modify re-parses the reformatted text. Any exception
                // keeps the form open and is shown in a message box.
                textBoxDate.Text = GetDate(textBoxDate.Text);
                if (bModify == true)
                    Modify();
                else
                    Create();
                this.Close();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Erreur...");
            }

        }

        /// <summary>
        /// Initialiser les valeurs au chargement
        /// </summary>
        /// <param name="filename"></param>
        public void Init(string filename)
        {
            // An empty filename means a new header, so only the date is pre-filled.
            if (filename != "")
            {
                current_file = filename;
                bModify = true;
                TextReader tr = null;
                try
                {
                    tr = new StreamReader(current_file);
                    // The stored line is parsed in invariant culture, matching what Modify writes,
                    // and is shown in the current culture's short format.
                    DateTime tmpdate = Convert.ToDateTime(tr.ReadLine(),CultureInfo.InvariantCulture);
                    textBoxDate.Text = tmpdate.ToShortDateString();
                    textBoxLibelle.Text = tr.ReadLine();
                    // The subclass reads the rest while the reader is still open; the finally
                    // closes it even if parsing throws.
                    ReadEntete(tr); 
                }
                finally
                {
                    if (tr != null) tr.Close();
                }
            }
            else
            {
                textBoxDate.Text = DateTime.Today.ToShortDateString();
            }
            // Set in both branches, so a later failed date entry can fall back to this value.
            _creadate = textBoxDate.Text;
        }
        /// <summary>
        /// modifier un fichier
        /// </summary>
        protected void Modify()
        {
            StreamWriter sw=null;
            try
            {
                DateTime date = GetDateValue(textBoxDate.Text);
                // The invariant "d" format is MM/dd/yyyy whatever the device culture, which
                // matches the invariant parse in Init.
                string tdate = date.ToString("d", CultureInfo.InvariantCulture);
                string plibelle = textBoxLibelle.Text;
                sw = new StreamWriter(this.current_file); // Open the file for writing (overwrites the existing file).
                sw.WriteLine(tdate);//date
                // An empty or blank label is replaced with a label built from the date as the
                // screen shows it.
                if (plibelle.Trim() == "")
                    sw.WriteLine(String.Format("Fichier du {0}", date.ToShortDateString()));//libelle
                else
                    sw.WriteLine(plibelle);//libelle
                this.WriteEntete(sw);
                sw.Flush();
            }
            finally
            {
                if (sw != null) sw.Close();
            }
        }

        protected void Create()
        {
            // Builds "-yyyyMMdd-HHmmss" from today's date and the current time. Two headers with
            // the same file id created in the same second get the same path, and Modify overwrites
            // the earlier one.
            string name = String.Format("-{0}{1:00}{2:00}-{3:00}{4:00}{5:00}",
                DateTime.Today.Year,
                DateTime.Today.Month,
                DateTime.Today.Day,
                DateTime.Now.Hour,
                DateTime.Now.Minute,
                DateTime.Now.Second);

            // For example, file id TRANSF gives folder\TRANSF-yyyyMMdd-HHmmss.SPE.
            this.current_file = Parametres.Rep_Files + "\\" + this.GetFileId() + name + ".SPE";

            _creadate = textBoxDate.Text;
            Modify();
        }
        private void buttonAnnuler_Click(object sender, System.EventArgs e)
        {
            try
            {
                // Reloading the saved file discards any edits in the controls; a new header has
                // nothing to reload. Close runs even if Init throws, and that exception then
                // propagates.
                if (NomEntete != "") this.Init(NomEntete);
            }
            finally
            {
                this.Close();
            }
        }

        private void oAppelClavier1_Click(object sender, EventArgs e)
        {
            // Each click flips the input panel, starting from the state the constructor set.
            if (inputPanel1.Enabled == false)
            {
                inputPanel1.Enabled = true;
            }
            else
            {
                inputPanel1.Enabled = false;
            }
        }

	}
}
