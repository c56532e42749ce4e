/*
 * Shop-number entry built on OAssistSaisieNormale: a NumericUpDown from 0 to 999, with shop names
 * read from Parametres.ListMagFile. Each value change calls UpdateInfo, which looks the number up
 * in the table and shows its name. Magasins keeps one static table for all instances and reads the
 * file again only when its last write time changes.
 */
using System;

using System.Windows.Forms;

namespace ObjMobile
{
	/// <summary>
	/// Assistant de saisie d'un numéro de magasin
	/// </summary>
	public class OAssistantMag : OAssistSaisieNormale
	{
		/// <summary>
		/// Set up as a field initializer, so it already exists when the base constructor asks for
		/// the input control, before this constructor body runs.
		/// </summary>
		public NumericUpDown	MagControl	=	new NumericUpDown() ;

		public OAssistantMag()
		{
			MagControl.Maximum				=	999;
			MagControl.ValueChanged			+=	new System.EventHandler(MagControl_ValueChanged);
		}

		protected override OCorrespondanceTable GetCorrespondances()
		{
			return Magasins() ;
		}
		
		static OCorrespondanceTable	ListeMag = null ;

		static DateTime _LastFileOpening = new DateTime();

		public static OCorrespondanceTable Magasins()
		{
			if ( System.IO.File.GetLastWriteTime(Parametres.ListMagFile) != _LastFileOpening )
			{
				ListeMag	=	new OCorrespondanceTable();
				System.IO.StreamReader	sr	=	null ;
				ListeMag.Clear();
				try
				{
					// Chargment du fichier pour récup les dépots
					//	"1";"LILLE"
					//	"2";"ROUBAIX"
					//	"3";"DUNKERQUE"
					if (System.IO.File.Exists(Parametres.ListMagFile))
					{
						sr	=	new System.IO.StreamReader(Parametres.ListMagFile);
						string	Line	=	sr.ReadLine() ;
						System.Text.RegularExpressions.Regex	reTCS	=	new System.Text.RegularExpressions.Regex("^\"(.*)\";\"(.*)\"$");
						while ( Line  != null )
						{
							// A matching line splits into an empty string, the two captured groups
							// and another empty string, so "1";"LILLE" gives code 1 and name
							// LILLE. A line that does not match yields one element, and the catch
							// then sets the table to null.
							string[]	Objects	=	reTCS.Split(Line);
							ListeMag.Add(Objects[1], Objects[2]);
							Line	=	sr.ReadLine() ;
						}
						
						// Mise a jour de la date d'acces
						_LastFileOpening = System.IO.File.GetLastWriteTime(Parametres.ListMagFile);
					}
				}
				catch
				{
					ListeMag	=	null ;
				}
				finally
				{
					if ( sr != null )
						sr.Close();
				}
			}
			return ListeMag ;
		}

		protected override string GetValeur()
		{
			return MagControl.Value.ToString() ;
		}

		protected override void SetValeur(string Code)
		{
			// Convert.ToDecimal throws on a non-numeric code. A changed value fires ValueChanged
			// and so UpdateInfo.
			MagControl.Value	=	Convert.ToDecimal(Code) ;
		}

		protected override System.Windows.Forms.Control ObtenirObjetSaisie(out int Width)
		{
			Width			=	60 ;
			return	MagControl ;
		}
		
		private void MagControl_ValueChanged(object sender, System.EventArgs e)
		{
			UpdateInfo() ;
		}

		protected override	void ReLoad()
		{
			Correspondance				=	Magasins() ;
			if ( Correspondance == null )
				Correspondance			=	new OCorrespondanceTable() ;
		}
	}
}
