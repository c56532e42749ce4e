/*
 * Header for supplier returns built on the Entete base. CustomElements places a store selector and
 * a supplier entry control in the given panel. ReadEntete and WriteEntete keep the header as two
 * text lines, store code first and supplier name second. Both methods use the controls created by
 * CustomElements, so it must run first.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using ObjMobile;
using System.IO;

namespace ScanMobile
{
    public class EnteteRetFournisseur : Entete
    {
        OAssistantMag mag;
        AssistSaisieFournisseur fourn;

        public override string GetFileId()
        {
            return "RFOUR";
        }

        public override string GetPublicLibelle()
        {
            return "Retours fournisseur";
        }

        protected override string GetFormName()
        {
            return "Saisie des retours fournisseur par codes barres";
        }

        protected override void ReadEntete(TextReader tr)
        {
            this.mag.Code = tr.ReadLine();
            this.fourn.LibelleFournisseur = tr.ReadLine();
        }

        protected override void WriteEntete(StreamWriter sw)
        {
            // The store code goes through a 16-bit conversion, so a non-numeric code throws here
            // and "007" is written as "7".
            sw.WriteLine(Convert.ToInt16(mag.Code));
            sw.WriteLine(fourn.LibelleFournisseur);
        }

        protected override void CustomElements(Panel panel)
        {
            panel.Size = new System.Drawing.Size(192, 90);

            this.mag = new OAssistantMag();
            this.mag.Location = new System.Drawing.Point(0, 0);
            this.mag.Titre = "Magasin";

            this.fourn = new AssistSaisieFournisseur();
            this.fourn.Location = new System.Drawing.Point(0, 40);

            panel.Controls.Add(mag);
            panel.Controls.Add(fourn);
        }
    }
}
