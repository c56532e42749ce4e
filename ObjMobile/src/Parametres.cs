/*
 * Holds application settings and data file locations in static fields. The static constructor
 * derives the article and system directories from the executing module's folder and points every
 * list file and params.dat into the system directory. LoadParams creates that directory and any
 * missing empty list files, then reads params.dat line by line in a fixed order. SaveParams writes
 * the same fields in the same order, so the two methods must change together. Colors are stored as
 * lowercase #rrggbb text.
 */
using System;
using System.IO;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using datalogic.pdc;
using System.Drawing;

namespace ObjMobile
{
	
	public class Parametres
	{

		/// <summary>
		/// These initial names are bare file names; the static constructor replaces each with a
		/// full path under the system directory before any member is used.
		/// </summary>
		static private string	_SaveFile		= "params.dat";
		protected static string	_ListMagFile		= "magasins.dat";
		protected static string	_ListFournFile		= "fournisseurs.dat";
		protected static string	_ListVendeurFile	= "vendeurs.dat";
		protected static string	_ListRFSFile		= "rfs.dat";
		
		private static string	_ListEANFile		= "barcodes.dat";

		/// <summary>
		/// Laser is stored and exposed as a plain int; nothing in this class converts it to or from
		/// this enum.
		/// </summary>
		public enum Lasers
		{
			Aucun      = 0,
			Jet_001_101 = 1,
			PA962      = 2,
			Memor      = 3,
			Max        = 4
		}
		
		protected static bool _clavierAuto		= false;
		protected static bool _keycheck			= true;
		protected static bool _checkExistEAN		= true;
		protected static bool _checkRFS		= false;
		protected static int  _laser			= 0;

		/// <summary>
		/// It is joined to the executable's folder only in the static constructor; setting
		/// Rep_Files_Name later does not rebuild _rep_files or _rep_files_def.
		/// </summary>
		protected static string _rep_files_name	= @"\Fichiers Articles";
		protected static string _rep_files_def	= "";
		protected static string _rep_files		= "";
		protected static string _rep_system	= "";

		protected static bool	_dblbuffer_list = false;
		
		protected static Color _couleur_couplemag = Color.LimeGreen;
		protected static Color _couleur_precompte = Color.DarkOrange;
		protected static Color _couleur_precompteHighlight = Color.DarkOrange;
		
		/// <summary>
		/// These values round-trip through params.dat as its tenth and eleventh lines.
		/// </summary>
		protected static int	_lastMag		= 0;
		protected static int	_lastVendeur	= 0;


		public static bool bDesactivePrecomptage
		{
			get { return _desactivePrecomptage; }
			set { _desactivePrecomptage = value; }
		}
    
		public static bool bForceQteUn
		{
			get { return _forceQteUn; }
			set { _forceQteUn = value; }
		}
    

	
		/// <summary>
		/// Set to "./" in the static constructor, independent of the assembly folder used for the
		/// other paths.
		/// </summary>
		public static string ExecutingPath;
	
		protected static bool _desactivePrecomptage = false;

		protected static bool _forceQteUn = false;


		/// <summary>
		/// Runs once before the first use of any static member, so the paths are set before
		/// LoadParams or SaveParams run.
		/// </summary>
		static Parametres()
		{
			ExecutingPath="./";
			// Takes the folder of the first module of the executing assembly; a module in \App
			// gives \App\Fichiers Articles and \App\Fichiers Systeme.
			string AssemblyName = Path.GetDirectoryName(Assembly.GetExecutingAssembly().GetModules()[0].FullyQualifiedName);
			_rep_files_def = AssemblyName+_rep_files_name;
			_rep_files = AssemblyName+_rep_files_name;
			_rep_system = AssemblyName+@"\Fichiers Systeme";
       
			_ListMagFile = _rep_system+@"\magasins.dat";
			_ListVendeurFile = _rep_system+@"\vendeurs.dat";
			_ListFournFile = _rep_system+@"\fournisseurs.dat";
			_ListRFSFile = _rep_system+@"\rfs.dat";
			_SaveFile = _rep_system+@"\params.dat";
			_ListEANFile = _rep_system + @"\barcodes.dat";
		}

		public static string ListMagFile
		{
			get { return _ListMagFile; }
		}
		public static string ListFournFile
		{
			get { return _ListFournFile; }
		}
		public static string ListRFSFile
		{
			get { return _ListRFSFile; }
		}
		public static string ListVendeurFile
		{
			get { return _ListVendeurFile; }
		}
		
		public static string ListEANFile
		{
			get { return _ListEANFile; }
		}

		/// <summary>
		/// Permet de définir le répertoires contenant les fichiers articles.
		/// </summary>
		public static string Rep_Files_Name
		{
			set { _rep_files_name = value; } 
			get { return _rep_files_name; }
		}

		/// <summary>
		/// Permet de définir le répertoire contenant les fichiers articles.
		/// </summary>
		public static string Rep_Files_Def
		{
			set { _rep_files_def = value; } 
			get { return _rep_files_def; }
		}
   
		/// <summary>
		/// Permet de définir le répertoire contenant les fichiers articles.
		/// </summary>
		public static string Rep_Files
		{
			set { _rep_files = value; } 
			get { return _rep_files; }
		}
  
		/// <summary>
		/// Permet de définir le répertoires contenant les fichiers du système.
		/// </summary>
		public static string Rep_System
		{
			set { _rep_system = value; } 
			get { return _rep_system; }
		}

		/// <summary>
		/// It has no setter and is not stored in params.dat, so its value comes only from the field
		/// initializer or a derived class.
		/// </summary>
		public static bool ListDoubleBuffering
		{
			get { return _dblbuffer_list; }
		} 


		public static Color CouleurCoupleMag
		{
			get { return _couleur_couplemag; }
			set { _couleur_couplemag = value; }
		}

		public static Color CouleurPrecompte
		{
			get { return _couleur_precompte; }
			set { _couleur_precompte = value; }
		}

		public static Color CouleurPrecompteHighlight
		{
			get { return _couleur_precompteHighlight; }
			set { _couleur_precompteHighlight = value; }
		}

		public static bool bClavierAuto
		{
			get { return _clavierAuto; }
			set { _clavierAuto = value; }
		}
    
		public static bool bKeyCheck
		{
			get { return _keycheck; }
			set { _keycheck = value; }
		}
    
		public static bool bCheckExistEAN
		{
			get { return _checkExistEAN; }
			set { _checkExistEAN = value; }
		}

		public static bool bRFSCheck
		{
			get { return _checkRFS; }
			set { _checkRFS = value; }
		}


		public static int Laser
		{
			get { return _laser; }
			set { _laser = value; }
		}

		public static int LastMag
		{
			get { return _lastMag; }
			set { _lastMag = value; }
		}


		public static int LastVendeur
		{
			get { return _lastVendeur; }
			set { _lastVendeur = value; }
		}


		public static string getHTMLColorCode(Color rgb)
		{
			// "{0,2:X2}" pads each channel to two hex digits before ToLower. For example, RGB
			// (255,165,0) gives "#ffa500". Alpha is not written.
			return ("#"+String.Format("{0,2:X2}",rgb.R)+String.Format("{0,2:X2}",rgb.G)+String.Format("{0,2:X2}",rgb.B)).ToLower();
		}

		public static Color FromHTMLColorCode(string CodeHTML)
		{
			Color NewColor;
			try
			{
				// Reads characters 1–2, 3–4 and 5–6 as hex, so "#ffa500" gives (255,165,0). A null
				// or short string or a bad digit throws, and the catch-all returns Black.
				NewColor = Color.FromArgb(Convert.ToInt32(CodeHTML.Substring(1,2),16),Convert.ToInt32(CodeHTML.Substring(3,2),16),Convert.ToInt32(CodeHTML.Substring(5,2),16));
			}
			catch
			{
				NewColor = Color.Black;
			}
			return NewColor;
		}

		public static void LoadParams()
		{
			// Creates the folder and empty list files so readers such as
			// OAssistantVendeur.Vendeurs find files to open.
			if (!Directory.Exists(_rep_system))
			{
				Directory.CreateDirectory(_rep_system);
			}
			if (!File.Exists(ListMagFile))
			{
				// File.Create returns an open stream; closing it at once releases the new file.
				File.Create(ListMagFile).Close();
			}
			if (!File.Exists(ListFournFile))
			{
				File.Create(ListFournFile).Close();
			}
			if (!File.Exists(ListRFSFile))
			{
				File.Create(ListRFSFile).Close();
			}
			if (!File.Exists(ListVendeurFile))
			{
				File.Create(ListVendeurFile).Close();
			}
			
			FileInfo Config = new FileInfo(_SaveFile);
			if (Config.Exists)
			{
				StreamReader sr = null;
				try
				{
					sr = new StreamReader(_SaveFile);
					// Line order must match SaveParams. Past the end, ReadLine returns null, which
					// yields null for _rep_files, Black for colors, false for Convert.ToBoolean
					// and 0 for Convert.ToInt32. A malformed line throws, leaving earlier fields
					// updated and later ones unchanged.
					_rep_files 					= sr.ReadLine();
					_couleur_couplemag			= FromHTMLColorCode(sr.ReadLine());
					_couleur_precompte			= FromHTMLColorCode(sr.ReadLine());
					_couleur_precompteHighlight	= FromHTMLColorCode(sr.ReadLine());
					_clavierAuto				= Convert.ToBoolean(sr.ReadLine());
					_keycheck					= Convert.ToBoolean(sr.ReadLine());
					_checkExistEAN				= Convert.ToBoolean(sr.ReadLine());
					_checkRFS					= Convert.ToBoolean(sr.ReadLine());
					_laser						= Convert.ToInt32(sr.ReadLine());
					_lastMag					= Convert.ToInt32(sr.ReadLine());
					_lastVendeur				= Convert.ToInt32(sr.ReadLine());
					// The last two flags are read only if lines remain, so an eleven-line file
					// still loads and keeps their current values.
					if (!sr.EndOfStream)
					{
						_desactivePrecomptage	= Convert.ToBoolean(sr.ReadLine());
						_forceQteUn				= Convert.ToBoolean(sr.ReadLine());
					}
				}
				catch (Exception e)
				{
					MessageBox.Show("Err. Chargement des paramètres"+e.Message);
				}
				finally
				{
					if (sr!=null) sr.Close();
				}
			}
		}

		public static void SaveParams()
		{
			StreamWriter sw = null;
			try
			{
				// The file is overwritten. Bools are written as "True" or "False", which
				// Convert.ToBoolean reads back in LoadParams.
				sw = new StreamWriter(_SaveFile);
				sw.WriteLine(_rep_files);
				sw.WriteLine(getHTMLColorCode(_couleur_couplemag));
				sw.WriteLine(getHTMLColorCode(_couleur_precompte));
				sw.WriteLine(getHTMLColorCode(_couleur_precompteHighlight));
				sw.WriteLine(Convert.ToString(_clavierAuto));
				sw.WriteLine(Convert.ToString(_keycheck));
				sw.WriteLine(Convert.ToString(_checkExistEAN));
				sw.WriteLine(Convert.ToString(_checkRFS));
				sw.WriteLine(_laser);
				sw.WriteLine(_lastMag);
				sw.WriteLine(_lastVendeur);
				sw.WriteLine(_desactivePrecomptage);
				sw.WriteLine(_forceQteUn);
			}
			catch (Exception e)
			{
				// Fields written before the failure stay in the file, so a partial file can
				// result.
				MessageBox.Show("Err. Sauvegarde des paramètres"+e.Message);
			}
			finally
			{
				if (sw!=null) sw.Close();
			}
		}

		
		public static bool IsNumeric(string variable)
		{
			// Accepts digits optionally followed by one separator and one or two digits. For
			// example, "12", "12.5" and "12,50" match, while "-1", ".5" and "12.345" do not.
			Regex rg = new Regex(@"^(([0-9]+)|([0-9]+)([\.|,]{1})([0-9]{1,2}))$");
			return rg.IsMatch(variable);
		}

	}
	
	/// <summary>
	/// Declares a callback carrying the input assistant that raised it and a label string.
	/// </summary>
	public delegate void ChangeLabelEventHandler(OAssistantSaisie Source,string Label);

}
