/*
 * Defines the inventory header: one store field whose code is read and written as the header's
 * single line, under file id INV.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.Drawing;
using ObjMobile;
using GFiles;

namespace ScanMobile
{
    public sealed class EnteteInvent : Entete
    {
        /// <summary>
        /// Created in CustomElements; ReadEntete and WriteEntete use it, so the panel must be built
        /// first.
        /// </summary>
        private OAssistantMag mag;

        protected override string GetFormName()
        {
            return "Saisie des inventaires par codes barres";
        }

        public override string GetPublicLibelle()
        {
            return "Inventaires";
        }

        public override string GetFileId()
        {
            return "INV";
        }

        protected override void ReadEntete(TextReader tr)
        {
            mag.Code = tr.ReadLine();
        }

        protected override void WriteEntete(StreamWriter sw)
        {
            // The code is parsed as a 16-bit integer, so "007" is written as 7 and non-numeric
            // text throws.
            sw.WriteLine(Convert.ToInt16(mag.Code));
        }

        protected override void CustomElements(Panel panel)
        {
            panel.Size = new Size(192, 46);

            mag = new OAssistantMag();
            mag.Location = new Point(0, 0);
            mag.Titre = "Magasin";

            panel.Controls.Add(mag);
        }
    }
}
