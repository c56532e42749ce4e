using System;
using System.IO;
using System.Windows.Forms;
using datalogic.pdc;
using GFiles;
using ObjMobile;

namespace ScanMobile
{
	/// <summary>
	/// Base of the entry screens: the document's header, its line file, the soft keyboard and the
	/// scanner.
	/// </summary>
	public abstract class Saisie : WhiteForm
	{
		protected Entete _myEntete;
		/// <summary>
		/// The document's lines: the header file with ".SPE" made ".SPD", the file Liste deletes
		/// with the header.
		/// </summary>
		protected string codes_file = "";
		protected Microsoft.WindowsCE.Forms.InputPanel inputPanel1 = new Microsoft.WindowsCE.Forms.InputPanel();
		protected DLBeeper _ErrorBeep = new DLBeeper();

		protected abstract void scanner_notify(DLScannerEvent scannerEvent, DLScanner sender);

		public Saisie()
		{
			if (Parametres.bClavierAuto == true)
			{
				inputPanel1.Enabled = true;
			}
		}

		/// <summary>
		/// Names the line file and creates it empty when missing, since the screens read it at
		/// once. Called before the header is reserved, while its name still ends in .SPE.
		/// </summary>
		protected void AssumeCreation()
		{
			codes_file = _myEntete.NomEntete.Replace(".SPE", ".SPD");
			if (!File.Exists(codes_file))
			{
				File.Create(codes_file).Close();
			}
		}

		/// <summary>
		/// Shows the screen modally while the header file is reserved (.SPEX).
		/// </summary>
		public void ShowSaisie()
		{
			_myEntete.StartReservation();
			try
			{
				ShowDialog();
			}
			finally
			{
				_myEntete.EndReservation();
			}
		}

		protected void DisplayError(string message)
		{
			MessageBox.Show(message, "Erreur!");
		}

		/// <summary>
		/// True when the code is in the reference file, one code per line, compared as
		/// GFRecordEan formats them.
		/// </summary>
		public virtual bool CheckExistingEAN(string code_ean)
		{
			string ean = GFRecordEan.GetFormattedEan(code_ean);
			StreamReader sr = null;
			try
			{
				sr = new StreamReader(Parametres.ListEANFile);
				string line;
				while ((line = sr.ReadLine()) != null)
				{
					if (GFRecordEan.GetFormattedEan(line.Trim()) == ean)
						return true;
				}
			}
			finally
			{
				if (sr != null) sr.Close();
			}
			return false;
		}

		/// <summary>
		/// Only the Memor laser goes through the scanner SDK; any other laser types into the
		/// focused box.
		/// </summary>
		protected void ChooseScan()
		{
			if (Parametres.Laser == (int)Parametres.Lasers.Memor)
			{
				_CBScanner.Notify += new DLScannerNotify(scanner_notify);
				Closed += new EventHandler(Saisie_Closed);
			}
		}

		private void Saisie_Closed(object sender, EventArgs e)
		{
			_CBScanner.Notify -= new DLScannerNotify(scanner_notify);
		}
	}
}
