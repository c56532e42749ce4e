/*
 * Header for transfers from a debited store to a credited store, built on Entete. CustomElements
 * creates the two store selectors. ReadEntete parses one saved line into the cached store numbers
 * and copies them into the selectors. WriteEntete compares the selectors with the cache, sets
 * bModified, refreshes the cache when they differ and writes one formatted line.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using ObjMobile;
using System.IO;
using GFiles;

namespace ScanMobile
{
    public class EnteteTransfert: Entete
    {
        OAssistantMag magCred;
        OAssistantMag magDeb;
        /// <summary>
        /// Both cached numbers stay at -1 until a header is read or a changed header is written.
        /// </summary>
        private short _MagCred=-1;
        private short _MagDeb=-1;
        private bool _bModified;

        public OAssistantMag OAssMagCred
        {
            get { return magCred; }
        }

        public OAssistantMag OAssMagDeb
        {
            get { return magDeb; }
        }

        public short MagCred
        {
            get { return _MagCred; }
        }

        public short MagDeb
        {
            get { return _MagDeb; }
        }

        public override string ToString()
        {
            return GFRecordCoupleMag.FormatMag(_MagDeb, _MagCred);
        }

        public bool bModified
        {
            get { return _bModified; }
            set { _bModified = value; }
        }

        public override string GetFileId()
        {
            return "TRANSF";
        }

        public override string GetPublicLibelle()
        {
            return "Transferts";
        }

        protected override string GetFormName()
        {
            return "Saisie des transferts par codes barres";
        }

        protected override void ReadEntete(TextReader tr)
        {
            String result=tr.ReadLine();

            String[] MagCredDeb = new String[2];
            // The line must hold 'C' and 'D', each followed by three digits. If a letter is
            // missing, IndexOf returns -1, so Substring starts at 0 and takes the first three
            // characters instead.
            MagCredDeb[0] = result.Substring(result.IndexOf('C')+1, 3);
            MagCredDeb[1] = result.Substring(result.IndexOf('D') + 1, 3);

            // The conversion drops leading zeros, so "012" becomes 12 and the selector's Code is
            // set to "12".
            _MagCred = Convert.ToInt16(MagCredDeb[0]);
            _MagDeb = Convert.ToInt16(MagCredDeb[1]);

            magCred.Code = _MagCred.ToString();
            magDeb.Code = _MagDeb.ToString();
        }

        protected override void WriteEntete(StreamWriter sw)
        {
            string newentete = GFRecordCoupleMag.FormatMag(Convert.ToInt16(magDeb.Code), Convert.ToInt16(magCred.Code));
            
            // ToString formats the cached values, so a difference means a selector changed since
            // the last read or write.
            if (newentete != ToString())
            {
                this._bModified = true;
                this._MagCred = Convert.ToInt16(magCred.Code);
                this._MagDeb = Convert.ToInt16(magDeb.Code);
            }
            else
            {
                this._bModified = false;
            }

            // After the optional cache refresh, ToString matches the selectors, so the written
            // line equals newentete.
            sw.WriteLine(ToString());
         }

        protected override void CustomElements(Panel panel)
        {
            magDeb = new OAssistantMag();
            magCred = new OAssistantMag();

            magDeb.Location = new Point(0, 0);
            magDeb.Titre = "Magasin débité";
            magCred.Location = new System.Drawing.Point(0, 40);
            magCred.Titre = "Magasin crédité";
            panel.Controls.Add(magDeb);
            panel.Controls.Add(magCred);
            panel.Size = new System.Drawing.Size(192, 90);
        }
    }
}
