/*
 * Supplies a numeric code entry with a maximum of 999, built on OAssistSaisieNormale, whose lookup
 * table is read from the file at Parametres.ListVendeurFile. Vendeurs() keeps the table in static
 * fields shared by every instance. It rereads the file only when its last-write time differs from
 * the one recorded after the previous successful read. ReLoad stores that table in Correspondance
 * and swaps a null result for an empty table. Each change of the control's value calls UpdateInfo.
 */
using System;
using System.Windows.Forms;
using System.IO;
using System.Text.RegularExpressions;

namespace ObjMobile
{
	public class OAssistantVendeur : OAssistSaisieNormale
	{
		
		public NumericUpDown VendeurControl = new NumericUpDown();
		private static OCorrespondanceTable ListeVendeur = null;
		
		private static DateTime _LastFileOpening = new DateTime();

		public  OAssistantVendeur()
		{
			// Minimum stays at the NumericUpDown default of 0, so SetValeur with a code outside
			// 0–999 throws from the control.
			VendeurControl.Maximum = 999;
			VendeurControl.ValueChanged += new System.EventHandler(this.VendeurControl_ValueChanged);
		}
		protected override OCorrespondanceTable GetCorrespondances()
		{
			return Vendeurs();
		}

		/// <summary>
		/// Retourne le fichier des Vendeur si ceux-ci ont changé
		/// depuis la dernière ouverture
		/// </summary>
		public static OCorrespondanceTable Vendeurs()
		{
			// Si le fichier a changé...
			if (File.GetLastWriteTime(Parametres.ListVendeurFile) != _LastFileOpening)
			{
			
		
				// A new table replaces the cached one, so callers holding the old reference keep
				// the old data.
				ListeVendeur = new OCorrespondanceTable();
				StreamReader fichier = null;
        
				ListeVendeur.Clear();

				try
				{            
					if (File.Exists(Parametres.ListVendeurFile))
					{            
						fichier = new StreamReader(Parametres.ListVendeurFile);
						string ligne = fichier.ReadLine();
						// Each line must look like "key";"value". Split with capture groups
						// returns ["", key, value, ""], so db[1] is the key and db[2] the value. A
						// line that does not match gives a single element, so db[1] throws and the
						// catch drops the whole table.
						Regex r = new Regex("^\"(.*)\";\"(.*)\"$"); 
						while ( ligne != null )
						{
							string[] db = r.Split(ligne);
							// Ajout de la ligne
							ListeVendeur.Add(db[1],db[2]);
							ligne = fichier.ReadLine();
						}
						// The timestamp is recorded only after a complete read, so a failed read
						// is retried on the next call.
						_LastFileOpening = File.GetLastWriteTime(Parametres.ListVendeurFile);
					}
				}
				catch
				{
					ListeVendeur = null;
				}
				finally
				{
					if (fichier != null) fichier.Close();
				}
			}
			return ListeVendeur;
		}

		protected override string GetValeur()
		{
			return VendeurControl.Value.ToString();
		}
		protected override void SetValeur( string Code )
		{
			VendeurControl.Value = Convert.ToDecimal(Code);
		}

		protected override Control  ObtenirObjetSaisie(out int Width)
		{
			Width=60;
			return VendeurControl;
		}

		private void VendeurControl_ValueChanged(object sender, System.EventArgs e)
		{
			UpdateInfo();
		}

		protected override void ReLoad()
		{
			Correspondance = Vendeurs();
			if (Correspondance == null)
				Correspondance = new OCorrespondanceTable();
		}

	}
}
