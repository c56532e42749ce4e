/*
 * Builds the reception header: it adds a store picker and a supplier field to a panel and saves or
 * restores their values as two text lines, store code first and supplier label second. The read
 * and write methods use the controls created in CustomElements, so that method must run before
 * either of them.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.IO;

using ObjMobile;

namespace ScanMobile
{
	public class EnteteReception : Entete
	{
		private OAssistantMag mag;
		private AssistSaisieFournisseur fourn;

        public override string GetFileId()
        {
            return "REC";
        }

        public override string GetPublicLibelle()
        {
            return "Réceptions";
        }

        protected override string GetFormName()
		{
			return "Saisie des réceptions par codes barres";
		}
		protected override void ReadEntete(TextReader tr)
		{
			// The lines are read in the same order WriteEntete writes them.
			mag.Code = tr.ReadLine();
			fourn.LibelleFournisseur = tr.ReadLine();
        }

		protected override void WriteEntete(StreamWriter sw)
		{
			// Convert.ToInt16 writes the store code as a 16-bit number. A code that is not
			// numeric, or is outside -32768 to 32767, throws an exception here.
			sw.WriteLine(System.Convert.ToInt16(mag.Code));
			sw.WriteLine(fourn.LibelleFournisseur);
        }

        protected override void CustomElements(Panel panel)
        {
            // The 90-pixel height fits both controls: the store picker is at y=0 and the supplier
            // field at y=40.
            panel.Size = new System.Drawing.Size(192, 90);
            mag = new ObjMobile.OAssistantMag();
            mag.Location = new System.Drawing.Point(0, 0);
            mag.Titre = "Magasin";
            fourn = new ObjMobile.AssistSaisieFournisseur();
            fourn.Location = new System.Drawing.Point(0, 40);
            panel.Controls.Add(mag);
            panel.Controls.Add(fourn);
        }

    }  
}
