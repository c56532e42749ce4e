/*
 * Keeps a sales header made of a shop code and a seller code and lets the user pick them with two
 * input controls. CustomElements must build those controls before ReadEntete or WriteEntete
 * touches them. Writing a header also saves both codes in Parametres, and CustomElements starts
 * the controls from those saved values.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using datalogic.pdc;

namespace ScanMobile
{
	public class EnteteVente : Entete
	{
		private ObjMobile.OAssistantMag mag;
		private ObjMobile.OAssistantVendeur vend;
		private string _num_mag;

		public string Num_Mag
		{
			get{return _num_mag;}
		}

		public override string GetFileId()
		{
			return "VENTE";
		}

		public override string GetPublicLibelle()
		{
            return "Ventes";
		}

		protected override string GetFormName()
		{
			return "Saisie des ventes par codes barres";
		}

		/// <summary>
		/// Reads the shop code and then the seller code, one line each, in the order WriteEntete
		/// writes them.
		/// </summary>
		protected override void ReadEntete( System.IO.TextReader tr )
		{
			mag.Code = tr.ReadLine();
			_num_mag = mag.Code;
			vend.Code = tr.ReadLine();
		}

		protected override void WriteEntete( System.IO.StreamWriter sw )
		{
			// Convert.ToInt16 parses the code, so a code that is not a number throws, and "007" is
			// written as "7".
			sw.WriteLine( Convert.ToInt16(mag.Code) );
			sw.WriteLine( Convert.ToInt16(vend.Code) );
			_num_mag = mag.Code;

            ObjMobile.Parametres.LastMag = Convert.ToInt32(mag.Code);
            ObjMobile.Parametres.LastVendeur = Convert.ToInt32(vend.Code);
		}

		protected override void CustomElements( Panel panel )
		{
			#region Magasin

            // The seller control sits at y = 40, below the shop control at y = 0, and both fit
            // inside the 90-pixel panel.
            panel.Size = new Size(192, 90);
			mag = new ObjMobile.OAssistantMag();
            mag.Location = new Point(0, 0);
			mag.Titre = "Magasin";
			mag.MagControl.Value = System.Convert.ToDecimal(ObjMobile.Parametres.LastMag);
			#endregion

			#region Vendeur
			vend = new ObjMobile.OAssistantVendeur();
            vend.Location = new Point(0, 40);
			vend.Titre = "Vendeur";
			vend.VendeurControl.Value = System.Convert.ToDecimal(ObjMobile.Parametres.LastVendeur);
			#endregion

			panel.Controls.Add( mag );
			panel.Controls.Add( vend );
		}
	}
}
