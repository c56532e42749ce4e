/*
 * Builds the main menu form and holds the application entry point. Main loads parameters, stores
 * the executable's folder in ObjMobile.Parametres.ExecutingPath, then runs the menu. The
 * constructor scans that folder's XML files for a licence matching this device. Only if one
 * matches does it show the operation buttons and a logo chosen by licence name. Each operation
 * button opens a modal Liste built around its own header object, and the form disposes that Liste
 * once the dialog closes.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.Reflection;
using System.IO;

namespace ScanMobile
{
	/// <summary>
	/// Description résumée de MenuPalm.
	/// </summary>
	public class MenuPalm : ObjMobile.WhiteForm
	{
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.PictureBox pictureBoxLogo;
		private System.Windows.Forms.Panel panelLineUp;
		private System.Windows.Forms.Panel panelLineBottom;
		private ObjMobile.OButtonVisuel oButtonVisuelOpt;
		private ObjMobile.OButtonVisuel oButtonVisuelQuit;
		private System.Windows.Forms.Label labelTitreErrLicence;
		private System.Windows.Forms.Label labelErrLicence;
		private System.Windows.Forms.Label labelLicence;
		private ObjMobile.OButtonVisuel oButtonInvent;
		private ObjMobile.OButtonVisuel oButtonTransfert;
		private ObjMobile.OButtonVisuel oButtonRecep;
		private ObjMobile.OButtonVisuel oButtonChgPrix;
		private ObjMobile.OButtonVisuel oButtonVente;
		private ObjMobile.OButtonVisuel oButtonRetFourn;
		private System.Windows.Forms.PictureBox pictureBox1;

		public MenuPalm()
		{
			// Stays null unless a file's device identifier equals this device's; every display
			// decision after InitializeComponent depends on it.
			ScanMobile.Security.VLicence license = null;

			// Licence
			int nbTestedLicences = 0;	// Nombre de licences testées
			int nbUnappliedLicences = 0;	// Nombre de licences valides mais inapplicables à l'appareil courant
			int nbInvalidLicences = 0;	// Nb de licences invalides
			// Maps each rejected file path to the exception it raised, so the errors can be shown
			// on request after the scan; paths returned by GetFiles are distinct, so Add meets no
			// duplicate key.
			Hashtable invalidLicences = new Hashtable();

			try
			{
				// Reads ExecutingPath, so Main must set it before constructing the form; if
				// listing the folder fails, the outer catch is reached with no rejected files
				// recorded and no prompt is shown.
				foreach(string scinPath in Directory.GetFiles(ObjMobile.Parametres.ExecutingPath, "*.xml"))
				{
					nbTestedLicences++;

					// Chargement d'une licence
					try
					{
						ScanMobile.Security.VLicence slicence = ScanMobile.Security.VLicence.LoadFromDisk(scinPath);

						// Application de la licence
						string deviceIDProg;
						try
						{
							// Queried again for every file tried; a failure here is wrapped as
							// critical so it aborts the whole scan instead of being counted as one
							// bad licence.
							deviceIDProg = ScanMobile.Security.VLicence.GetDeviceID();
						}
						catch(Exception e)
						{
							throw new ScanMobile.Security.CriticalException("Err GetDeviceID : "+e.Message);
						}
						
						// A readable licence for another device is only counted, not recorded as
						// an error. The first match wins and ends the loop, so later files are
						// never loaded.
						if(slicence.LicenceIDDev != deviceIDProg)
							nbUnappliedLicences++;
						else
						{
							license = slicence;
							break;	// Licence appliquée !
						}
					}
					catch(ScanMobile.Security.CriticalException e)
					{	// Arrêt immédiat si erreur critique
						// Rethrown as a plain exception so it bypasses the per-file handler below
						// and lands in the outer catch, leaving license null.
						throw new Exception(e.Message);
					}
					catch(Exception e)
					{	// On différe la levée d'exception
						// Any other failure, such as one raised by LoadFromDisk, marks just this
						// file as invalid, and the loop moves on to the next file.
						nbInvalidLicences++;
						invalidLicences.Add(scinPath, e);
					}
				}

				if(license == null)
					throw new Exception(String.Format("{1}/{0} licences dont {2} ne concernent pas cet appareil !", nbTestedLicences, nbTestedLicences-nbInvalidLicences, nbUnappliedLicences));
			}
			catch(Exception)
			{	// Chiffres d'erreurs
				// Details are offered only when at least one file failed to load; a scan that
				// found only licences for other devices ends here without any message.
				if(invalidLicences.Count > 0)	// Acceptation de la proposition d'affichage d'erreurs
				{
					if(MessageBox.Show("Il existe un détail avançé d'erreurs, souhaitez-vous le voir ?", "ScanMobile", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1) == DialogResult.Yes)
						foreach(DictionaryEntry rejectedItem in invalidLicences)
						{
							// Each message box is titled with the file path and asks whether to
							// continue; answering No stops the walk through the remaining entries.
							Exception error = (Exception)rejectedItem.Value;

							// Affichage d'une erreur, suivant si l'utilisateur le souhaite
							if(MessageBox.Show(error.Message+"\nSouhaitez-vous voir l'erreur suivante ?", rejectedItem.Key.ToString(), MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1) == DialogResult.No)
								break;
						}
				}
			}

			//
			// Requis pour la prise en charge du Concepteur Windows Form
			//
			InitializeComponent();

			#region Licence
			{// Affichage de la licence
				// Runs after InitializeComponent because the labels and buttons it changes are
				// created there.
				if(license != null)	// Une licence valide existe
				{
					this.labelLicence.Text = license.LicenceName;

					this.oButtonInvent.Show();
					this.oButtonTransfert.Show();
					this.oButtonRecep.Show();
					this.oButtonRetFourn.Show();
					// The sale button stays hidden even when a valid licence is applied.
					this.oButtonVente.Hide();
					this.oButtonChgPrix.Show();
					this.labelTitreErrLicence.Hide();
					this.labelErrLicence.Hide();
			
					// Each known licence name selects its own logo stream embedded in the
					// assembly, and any other name falls back to the generic logo.
					switch(license.LicenceName)
					{
						case "Zalvaren":
							this.pictureBoxLogo.Image = new Bitmap(Assembly.GetCallingAssembly().GetManifestResourceStream("ScanMobile.Ressources.logo_zalvaren.png"));
							break;
						case "BriraRix":
							this.pictureBoxLogo.Image = new Bitmap(Assembly.GetCallingAssembly().GetManifestResourceStream("ScanMobile.Ressources.logo_brirarix.png"));
							break;
						case "DRALARA":
							this.pictureBoxLogo.Image = new Bitmap(Assembly.GetCallingAssembly().GetManifestResourceStream("ScanMobile.Ressources.logo_dralara.png"));
							break;
						default:
							this.pictureBoxLogo.Image = new Bitmap(Assembly.GetCallingAssembly().GetManifestResourceStream("ScanMobile.Ressources.logo_noID.png"));
							break;
					}
				}
				else	// Pas de licence valide !
				{
					// Without a licence every operation button is hidden, leaving only Options and
					// Quit, and both error labels are shown.
					this.labelLicence.Text = "Non identifié";

					this.oButtonInvent.Hide();
					this.oButtonTransfert.Hide();
					this.oButtonRecep.Hide();
					this.oButtonRetFourn.Hide();
					this.oButtonChgPrix.Hide();
					this.oButtonVente.Hide();
					this.labelTitreErrLicence.Show();
					this.labelErrLicence.Show();
				}
			}
			#endregion Licence
		}
		
		/// <summary>
		/// Nettoyage des ressources utilisées.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Code généré par le Concepteur Windows Form
		    /// <summary> 
        /// Méthode requise pour la prise en charge du concepteur - ne modifiez pas 
        /// le contenu de cette méthode avec l'éditeur de code.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MenuPalm));
            this.pictureBoxLogo = new System.Windows.Forms.PictureBox();
            this.panelLineUp = new System.Windows.Forms.Panel();
            this.panelLineBottom = new System.Windows.Forms.Panel();
            this.oButtonVisuelOpt = new ObjMobile.OButtonVisuel();
            this.oButtonVisuelQuit = new ObjMobile.OButtonVisuel();
            this.labelTitreErrLicence = new System.Windows.Forms.Label();
            this.labelErrLicence = new System.Windows.Forms.Label();
            this.labelLicence = new System.Windows.Forms.Label();
            this.oButtonInvent = new ObjMobile.OButtonVisuel();
            this.oButtonTransfert = new ObjMobile.OButtonVisuel();
            this.oButtonRecep = new ObjMobile.OButtonVisuel();
            this.oButtonChgPrix = new ObjMobile.OButtonVisuel();
            this.oButtonVente = new ObjMobile.OButtonVisuel();
            this.oButtonRetFourn = new ObjMobile.OButtonVisuel();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.SuspendLayout();
            // 
            // pictureBoxLogo
            // 
            this.pictureBoxLogo.Anchor = AnchorStyles.Left | AnchorStyles.Right | AnchorStyles.Top;
            this.pictureBoxLogo.Location = new System.Drawing.Point(89, 8);
            this.pictureBoxLogo.Name = "pictureBoxLogo";
            this.pictureBoxLogo.Size = new System.Drawing.Size(134, 26);
            // 
            // panelLineUp
            // 
            this.panelLineUp.BackColor = System.Drawing.Color.SteelBlue;
            this.panelLineUp.Location = new System.Drawing.Point(55, 40);
            this.panelLineUp.Name = "panelLineUp";
            this.panelLineUp.Size = new System.Drawing.Size(168, 1);
            // 
            // panelLineBottom
            // 
            this.panelLineBottom.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.panelLineBottom.BackColor = System.Drawing.Color.SteelBlue;
            this.panelLineBottom.Location = new System.Drawing.Point(16, 282);
            this.panelLineBottom.Name = "panelLineBottom";
            this.panelLineBottom.Size = new System.Drawing.Size(207, 1);
            // 
            // oButtonVisuelOpt
            // 
            this.oButtonVisuelOpt.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.oButtonVisuelOpt.Location = new System.Drawing.Point(16, 290);
            this.oButtonVisuelOpt.Name = "oButtonVisuelOpt";
            this.oButtonVisuelOpt.Size = new System.Drawing.Size(88, 20);
            this.oButtonVisuelOpt.TabIndex = 2;
            this.oButtonVisuelOpt.Text = "Options";
            this.oButtonVisuelOpt.Click += new System.EventHandler(this.oButtonVisuelOpt_Click);
            // 
            // oButtonVisuelQuit
            // 
            this.oButtonVisuelQuit.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.oButtonVisuelQuit.Location = new System.Drawing.Point(135, 290);
            this.oButtonVisuelQuit.Name = "oButtonVisuelQuit";
            this.oButtonVisuelQuit.Size = new System.Drawing.Size(88, 20);
            this.oButtonVisuelQuit.TabIndex = 3;
            this.oButtonVisuelQuit.Text = "Quitter";
            this.oButtonVisuelQuit.Click += new System.EventHandler(this.oButtonVisuelQuit_Click);
            // 
            // labelTitreErrLicence
            // 
            this.labelTitreErrLicence.Anchor = AnchorStyles.Left | AnchorStyles.Right | AnchorStyles.Top;
            this.labelTitreErrLicence.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold);
            this.labelTitreErrLicence.ForeColor = System.Drawing.Color.Firebrick;
            this.labelTitreErrLicence.Location = new System.Drawing.Point(64, 72);
            this.labelTitreErrLicence.Name = "labelTitreErrLicence";
            this.labelTitreErrLicence.Size = new System.Drawing.Size(160, 16);
            this.labelTitreErrLicence.Text = "Erreur de licence !";
            this.labelTitreErrLicence.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // labelErrLicence
            // 
            this.labelErrLicence.Anchor = AnchorStyles.Left | AnchorStyles.Right | AnchorStyles.Top;
            this.labelErrLicence.ForeColor = System.Drawing.Color.IndianRed;
            this.labelErrLicence.Location = new System.Drawing.Point(64, 104);
            this.labelErrLicence.Name = "labelErrLicence";
            this.labelErrLicence.Size = new System.Drawing.Size(160, 98);
            this.labelErrLicence.Text = "Err. licence";
            this.labelErrLicence.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // labelLicence
            // 
            this.labelLicence.Anchor = AnchorStyles.Left | AnchorStyles.Right | AnchorStyles.Top;
            this.labelLicence.ForeColor = System.Drawing.Color.SteelBlue;
            this.labelLicence.Location = new System.Drawing.Point(64, 44);
            this.labelLicence.Name = "labelLicence";
            this.labelLicence.Size = new System.Drawing.Size(160, 16);
            this.labelLicence.Text = "Non identifié";
            // 
            // oButtonInvent
            // 
            this.oButtonInvent.Anchor = AnchorStyles.Left | AnchorStyles.Right | AnchorStyles.Top;
            this.oButtonInvent.bWhiteStyle = true;
            this.oButtonInvent.Font = new System.Drawing.Font("Tahoma", 10F, System.Drawing.FontStyle.Bold);
            this.oButtonInvent.ForeColor = System.Drawing.Color.LightSteelBlue;
            this.oButtonInvent.Icone = ((System.Drawing.Bitmap)(resources.GetObject("oButtonInvent.Icone")));
            this.oButtonInvent.Location = new System.Drawing.Point(47, 70);
            this.oButtonInvent.Name = "oButtonInvent";
            this.oButtonInvent.Size = new System.Drawing.Size(176, 25);
            this.oButtonInvent.TabIndex = 8;
            this.oButtonInvent.Text = "Inventaire";
            this.oButtonInvent.Click += new System.EventHandler(this.oButtonInvent_Click);
            // 
            // oButtonTransfert
            // 
            this.oButtonTransfert.Anchor = AnchorStyles.Left | AnchorStyles.Right | AnchorStyles.Top;
            this.oButtonTransfert.bWhiteStyle = true;
            this.oButtonTransfert.Font = new System.Drawing.Font("Tahoma", 10F, System.Drawing.FontStyle.Bold);
            this.oButtonTransfert.ForeColor = System.Drawing.Color.LightSteelBlue;
            this.oButtonTransfert.Icone = ((System.Drawing.Bitmap)(resources.GetObject("oButtonTransfert.Icone")));
            this.oButtonTransfert.Location = new System.Drawing.Point(47, 96);
            this.oButtonTransfert.Name = "oButtonTransfert";
            this.oButtonTransfert.Size = new System.Drawing.Size(176, 25);
            this.oButtonTransfert.TabIndex = 9;
            this.oButtonTransfert.Text = "Transfert";
            this.oButtonTransfert.Click += new System.EventHandler(this.oButtonTransfert_Click);
            // 
            // oButtonRecep
            // 
            this.oButtonRecep.Anchor = AnchorStyles.Left | AnchorStyles.Right | AnchorStyles.Top;
            this.oButtonRecep.bWhiteStyle = true;
            this.oButtonRecep.Font = new System.Drawing.Font("Tahoma", 10F, System.Drawing.FontStyle.Bold);
            this.oButtonRecep.ForeColor = System.Drawing.Color.LightSteelBlue;
            this.oButtonRecep.Icone = ((System.Drawing.Bitmap)(resources.GetObject("oButtonRecep.Icone")));
            this.oButtonRecep.Location = new System.Drawing.Point(47, 122);
            this.oButtonRecep.Name = "oButtonRecep";
            this.oButtonRecep.Size = new System.Drawing.Size(176, 25);
            this.oButtonRecep.TabIndex = 10;
            this.oButtonRecep.Text = "Réception";
            this.oButtonRecep.Click += new System.EventHandler(this.oButtonRecep_Click);
            // 
            // oButtonChgPrix
            // 
            this.oButtonChgPrix.Anchor = AnchorStyles.Left | AnchorStyles.Right | AnchorStyles.Top;
            this.oButtonChgPrix.bWhiteStyle = true;
            this.oButtonChgPrix.Font = new System.Drawing.Font("Tahoma", 10F, System.Drawing.FontStyle.Bold);
            this.oButtonChgPrix.ForeColor = System.Drawing.Color.LightSteelBlue;
            this.oButtonChgPrix.Icone = ((System.Drawing.Bitmap)(resources.GetObject("oButtonChgPrix.Icone")));
            this.oButtonChgPrix.Location = new System.Drawing.Point(47, 174);
            this.oButtonChgPrix.Name = "oButtonChgPrix";
            this.oButtonChgPrix.Size = new System.Drawing.Size(176, 25);
            this.oButtonChgPrix.TabIndex = 13;
            this.oButtonChgPrix.Text = "Changer un prix";
            this.oButtonChgPrix.Click += new System.EventHandler(this.oButtonChgPrix_Click);
            // 
            // oButtonVente
            // 
            this.oButtonVente.Anchor = AnchorStyles.Left | AnchorStyles.Right | AnchorStyles.Top;
            this.oButtonVente.bWhiteStyle = true;
            this.oButtonVente.Font = new System.Drawing.Font("Tahoma", 10F, System.Drawing.FontStyle.Bold);
            this.oButtonVente.ForeColor = System.Drawing.Color.LightSteelBlue;
            this.oButtonVente.Icone = ((System.Drawing.Bitmap)(resources.GetObject("oButtonVente.Icone")));
            this.oButtonVente.Location = new System.Drawing.Point(47, 200);
            this.oButtonVente.Name = "oButtonVente";
            this.oButtonVente.Size = new System.Drawing.Size(176, 25);
            this.oButtonVente.TabIndex = 12;
            this.oButtonVente.Text = "Vente";
            this.oButtonVente.Click += new System.EventHandler(this.oButtonVente_Click);
            // 
            // oButtonRetFourn
            // 
            this.oButtonRetFourn.Anchor = AnchorStyles.Left | AnchorStyles.Right | AnchorStyles.Top;
            this.oButtonRetFourn.bWhiteStyle = true;
            this.oButtonRetFourn.Font = new System.Drawing.Font("Tahoma", 10F, System.Drawing.FontStyle.Bold);
            this.oButtonRetFourn.ForeColor = System.Drawing.Color.LightSteelBlue;
            this.oButtonRetFourn.Icone = ((System.Drawing.Bitmap)(resources.GetObject("oButtonRetFourn.Icone")));
            this.oButtonRetFourn.Location = new System.Drawing.Point(47, 148);
            this.oButtonRetFourn.Name = "oButtonRetFourn";
            this.oButtonRetFourn.Size = new System.Drawing.Size(176, 25);
            this.oButtonRetFourn.TabIndex = 11;
            this.oButtonRetFourn.Text = "Retour fournisseur";
            this.oButtonRetFourn.Click += new System.EventHandler(this.oButtonRetFourn_Click);
            // 
            // pictureBox1
            // 
            this.pictureBox1.Image = ((System.Drawing.Bitmap)(resources.GetObject("pictureBox1.Image")));
            this.pictureBox1.Location = new System.Drawing.Point(0, 2);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(50, 73);
            // 
            // MenuPalm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(240, 320);
            this.Controls.Add(this.pictureBox1);
            this.Controls.Add(this.oButtonChgPrix);
            this.Controls.Add(this.oButtonVente);
            this.Controls.Add(this.oButtonRetFourn);
            this.Controls.Add(this.oButtonRecep);
            this.Controls.Add(this.oButtonTransfert);
            this.Controls.Add(this.oButtonInvent);
            this.Controls.Add(this.labelLicence);
            this.Controls.Add(this.labelErrLicence);
            this.Controls.Add(this.labelTitreErrLicence);
            this.Controls.Add(this.oButtonVisuelQuit);
            this.Controls.Add(this.oButtonVisuelOpt);
            this.Controls.Add(this.panelLineBottom);
            this.Controls.Add(this.panelLineUp);
            this.Controls.Add(this.pictureBoxLogo);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Location = new System.Drawing.Point(0, 0);
            this.MinimizeBox = false;
            this.Name = "Form1";
            this.Text = "ScanMobile";
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.ResumeLayout(false);

        }
		#endregion

		/// <summary>
		/// Point d'entrée principal de l'application.
		/// </summary>
		static void Main(string[] argv) 
		{
			// Lecture des paramètres
			ObjMobile.Parametres.LoadParams();

			// Calcul du chemin applicatif, qui servira à stocker les données applicatives
			string objFind = Assembly.GetExecutingAssembly().GetModules()[0].FullyQualifiedName;
			// Splitting on both separator kinds accepts paths written with either style.
			string[] folders = objFind.Split(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar);

			// Calcul du dossier
			string folderPath = "";
			// Drops the last segment, which is the executable's file name, and skips empty
			// segments, prefixing each kept one with a separator: "\Program
			// Files\ScanMobile\ScanMobile.exe" gives "\Program Files\ScanMobile", and the trailing
			// separator is added below.
			for(int i=0; i<folders.Length-1; i++)
			{
				if(folders[i] != "")
					folderPath += Path.DirectorySeparatorChar+folders[i];
			}

			// Enregistrement
			ObjMobile.Parametres.ExecutingPath = folderPath+Path.DirectorySeparatorChar;

			// Parameters and ExecutingPath are set first because the form's constructor reads the
			// licence files from that folder.
			Application.Run(new MenuPalm());
		}

		private void oButtonInvent_Click(object sender, System.EventArgs e)
		{
			// The Liste dialog is modal and is disposed explicitly once ShowDialog returns; the
			// other operation handlers below repeat this pattern with a different header object.
			Liste p = new ScanMobile.Liste(new EnteteInvent());
			p.ShowDialog();
			p.Dispose();
		}

		private void oButtonTransfert_Click(object sender, System.EventArgs e)
		{
			Liste p = new ScanMobile.Liste(new EnteteTransfert());
			p.ShowDialog();
			p.Dispose();
		}

		private void oButtonRecep_Click(object sender, System.EventArgs e)
		{
			Liste p = new ScanMobile.Liste(new EnteteReception());
			p.ShowDialog();
			p.Dispose();
		}

		private void oButtonRetFourn_Click(object sender, System.EventArgs e)
		{
			Liste p = new ScanMobile.Liste(new EnteteRetFournisseur());
			p.ShowDialog();
			p.Dispose();
		}

		private void oButtonVente_Click(object sender, System.EventArgs e)
		{
			Liste p = new ScanMobile.Liste(new EnteteVente());
			p.ShowDialog();
			p.Dispose();
		}

		private void oButtonChgPrix_Click(object sender, System.EventArgs e)
		{
			Liste p = new ScanMobile.Liste(new EnteteChgPrix());
			p.ShowDialog();
			p.Dispose();
		}

		private void oButtonVisuelOpt_Click(object sender, System.EventArgs e)
		{
			// Follows the same modal-then-dispose pattern for the options dialog.
			Options o = new ScanMobile.Options();
			o.ShowDialog();
			o.Dispose();
		}

		private void oButtonVisuelQuit_Click(object sender, System.EventArgs e)
		{
			// Ends the message loop started by Application.Run in Main, closing the menu.
			Application.Exit();
		}
	}
}
