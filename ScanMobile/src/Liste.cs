/*
 * Lists the saved document files of one type and lets the user create, modify or delete them. The
 * constructor sets up the columns from the object's file id. ListFiles then reads the first lines
 * of each matching file into one row, keeping FileNames in the same order as the rows. Create and
 * modify build a header form of the object's runtime type by reflection. They then open a sales,
 * price-change or EAN entry screen depending on that header's class, and call ListFiles again
 * afterwards. The buttons and the context menu share handlers, and a selected row enables modify
 * and delete.
 */
using GFiles;
using ObjMobile;
using System;
using System.Drawing;
using System.Collections;
using System.IO;
using System.Windows.Forms;
using System.ComponentModel;
using System.Globalization;

namespace ScanMobile
{
	/// <summary>
	/// Description résumée de Liste.
	/// </summary>
	public class Liste : ObjMobile.WhiteForm
	{
		/// <summary>
		/// Runtime type of the object passed to the constructor; create and modify pass it to
		/// Activator.CreateInstance.
		/// </summary>
		private System.Type TypeEntete;
		private System.ComponentModel.IContainer components;

		/// <summary>
		/// Full paths, one per list row at the same index.
		/// </summary>
		ArrayList FileNames = new ArrayList();

		private ObjMobile.OButtonVisuel buttonNew;
		private ObjMobile.OButtonVisuel buttonModifier;
		private ObjMobile.OButtonVisuel buttonSuppr;
		private ObjMobile.OButtonVisuel buttonFermer;
		private System.Windows.Forms.Label labelTitreListe;
		private System.Windows.Forms.ColumnHeader columnHeaderDate;
		private System.Windows.Forms.ColumnHeader columnHeaderLibelle;
		private System.Windows.Forms.ColumnHeader columnHeaderCol1;
		private System.Windows.Forms.ColumnHeader columnHeaderCol2;
		private System.Windows.Forms.ListView listViewListFichiers;
		private System.Windows.Forms.ContextMenu contextMenuListFichier;
		private System.Windows.Forms.MenuItem menuItemModify;
		private System.Windows.Forms.MenuItem menuItemDelete;

		/// <summary>
		/// File name prefix used to filter the directory listing, set from GetFileId in the
		/// constructor.
		/// </summary>
		string TypeId = "";

		public Liste(IMyListeableObject obj)
		{
			InitializeComponent();
			// These stay disabled until a row is selected, when
			// listViewListFichiers_SelectedIndexChanged turns them on.
			buttonModifier.Enabled = false;
			buttonSuppr.Enabled = false;

			// Sizes the title and list to 90% of the screen width, e.g. 216 px on a 240 px wide
			// screen, overriding the designer width of 220.
			labelTitreListe.Width = 90 * Screen.PrimaryScreen.Bounds.Width / 100;
			listViewListFichiers.Width = 90 * Screen.PrimaryScreen.Bounds.Width / 100;

			// Appended to the designer text "Liste fichiers : ".
			labelTitreListe.Text += obj.GetPublicLibelle(); 

			TypeEntete = obj.GetType();
			TypeId = obj.GetFileId();

			// Only RFOUR, REC and TRANSF get a fourth column. ListFiles builds four-cell rows when
			// the file has a fourth line or a header code starting with "D", so these must stay in
			// step.
			switch (obj.GetFileId())
			{
				case "RFOUR":
				case "REC":
					{
						// InitializeComponent never creates columnHeaderCol2, so it stays null for
						// every file id except these three.
						columnHeaderCol2 = new System.Windows.Forms.ColumnHeader();
						this.listViewListFichiers.Columns.Add(this.columnHeaderCol2);
						columnHeaderCol2.Text = "Fournisseur";
						columnHeaderCol2.Width = 70;
						columnHeaderCol1.Text = "Magasin";
						columnHeaderCol1.Width = 70;
					}break;
				case "TRANSF":
					{
						columnHeaderCol2 = new System.Windows.Forms.ColumnHeader();
						this.listViewListFichiers.Columns.Add(this.columnHeaderCol2);
						columnHeaderCol2.Text = "Mag. Créd.";
						columnHeaderCol2.Width = 70;
						columnHeaderCol1.Text = "Mag. Déb.";
						columnHeaderCol1.Width = 70;
					}break;
				// These ids keep three columns; any id not listed leaves the third column with its
				// designer text "ColumnHeader".
				case "INV":
				case "VENTE":
				case "CHP":
				{
					columnHeaderCol1.Text = "Magasin";
					columnHeaderCol1.Width = 70;
				}break;
			}

			ListFiles();
		}
		
		/// <summary>
		/// Rebuilds the list and FileNames together so a row index is also the index of its file
		/// path.
		/// </summary>
		protected void ListFiles()
		{
			listViewListFichiers.Items.Clear();
			FileNames.Clear();

			// Creating the folder first keeps GetFiles from throwing when no file has been saved
			// yet.
			if(!Directory.Exists(Parametres.Rep_Files)) 
			{
				Directory.CreateDirectory(Parametres.Rep_Files);
			}

			try
			{
				// Only files whose name starts with this document type's id and ends in .SPE are
				// listed.
				string[] Files = Directory.GetFiles(Parametres.Rep_Files, TypeId + "*.SPE");

				// Walks the GetFiles result backwards, so rows appear in reverse of the order it
				// returned.
				for(int i = Files.Length-1;i>=0;i--)
				{
					// Each file's first line is a date, the second a label, the third a store or
					// header code, and the optional fourth a supplier. ReadLine returns null past
					// the end, so a three-line file leaves codefou null. A file with fewer than
					// three lines leaves headercode null, which throws at StartsWith.
					StreamReader sr = new StreamReader(Files[i]);
					string date = sr.ReadLine();
					string Entete = sr.ReadLine();
					string headercode = sr.ReadLine();
					string codefou = sr.ReadLine();
					sr.Close();
					// The date is parsed with the invariant culture but shown with the device's
					// short date format.
					DateTime Date = Convert.ToDateTime(date, CultureInfo.InvariantCulture);

					ListViewItem item;
					string mag = null;
					string magcrediteur = null;

					// A "D" header code carries two three-digit store numbers, after 'D' and after
					// 'C'. Converting through Int32 drops leading zeros, e.g. "D005C012" gives
					// destination "5" and source "12".
					if (headercode.StartsWith("D"))
					{
						string magsrc = Convert.ToString(Convert.ToInt32(headercode.Substring(headercode.IndexOf('C') + 1, 3)));
						string magdest = Convert.ToString(Convert.ToInt32(headercode.Substring(headercode.IndexOf('D') + 1, 3)));
						// Store names are looked up by the number without leading zeros. A known
						// store shows as "5 : name", an unknown one as just "5".
						if (OAssistantMag.Magasins().ByHash.ContainsKey(magdest))
						{
							mag = $"{magdest} : {OAssistantMag.Magasins().ByHash[magdest]}";
						}
						else
						{
							mag = magdest;
						}
						if (OAssistantMag.Magasins().ByHash.ContainsKey(magsrc))
						{
							magcrediteur = $"{magsrc} : {OAssistantMag.Magasins().ByHash[magsrc]}";
						}
						else
						{
							magcrediteur = magsrc;
						}
					}
					else
					{
						// Otherwise the whole header code is one store number, e.g. "007" becomes
						// key "7". A non-numeric code throws and ends the listing.
						string key = Convert.ToString(Convert.ToInt32(headercode));
						if (OAssistantMag.Magasins().ByHash.ContainsKey(key))
						{
							mag = $"{key} : {OAssistantMag.Magasins().ByHash[key]}";
						}
						else
						{
							mag = key;
						}
					}
					// A fourth line replaces the source store in the last column.
					if (codefou != null)
					{
						magcrediteur = codefou;
					}
					// Three cells only when there is neither a fourth line nor a "D" code,
					// matching the three-column setup the constructor gives most ids.
					if (codefou == null && !headercode.StartsWith("D"))
					{
						item = new ListViewItem(new string[] { Date.ToShortDateString(), Entete, mag });
					}
					else
					{
						item = new ListViewItem(new string[] { Date.ToShortDateString(), Entete, mag, magcrediteur });
					}

					item.ImageIndex = 1;

					listViewListFichiers.Items.Add(item);
					// FileNames is appended in the same order as the rows; modify and delete index
					// it by row.
					FileNames.Add(Files[i]);
				}
			}
			catch(Exception ex)
			{
				// Any exception ends the loop. Rows already added stay, and FileNames still
				// matches them because both are appended together.
				MessageBox.Show("Impossible de générer la liste de fichiers : " + ex.Message, "Erreur !");
			}
		}

		private void buttonNew_Click(object sender, System.EventArgs e)
		{
			if(TypeEntete != null)
			{
				// TypeEntete must be an Entete subclass with a parameterless constructor, or this
				// line throws.
				Entete fen = (Entete)Activator.CreateInstance(TypeEntete);
				// An empty path starts a new document, while modify passes the selected file's
				// path.
				fen.Init("");
				fen.ShowDialog();
				
				// The entry screen opens only if the header dialog set a non-empty NomEntete.
				if(fen.NomEntete != "")
				{
					if(fen is EnteteVente)
					{
						// The sales and price-change screens rely only on the ListFiles call that
						// follows ShowSaisie to refresh the list.
						SaisieVentes sv = new SaisieVentes(fen);
						sv.ShowSaisie();
						ListFiles();
					}
					else if (fen is EnteteChgPrix)
					{
						SaisieChgPrix scp = new SaisieChgPrix(fen);
						scp.ShowSaisie();
						ListFiles();
					}
					else 
					{
						SaisieEAN sf = new SaisieEAN(fen);
						// Entete_Closed refreshes the list and then detaches itself from this
						// form.
						sf.Closed += new EventHandler(Entete_Closed);
						sf.ShowSaisie();
						ListFiles();
					}
				}
			}
		}

		private void menuItemModify_Click(object sender, System.EventArgs e)
		{
			if(listViewListFichiers.SelectedIndices.Count > 0 && TypeEntete != null)
			{
				Entete fen = (Entete)Activator.CreateInstance(TypeEntete);
				// The path is taken from the focused row rather than from SelectedIndices, so both
				// must point to the same row.
				fen.Init((string)FileNames[listViewListFichiers.FocusedItem.Index]);
				
				if(fen is EnteteVente)
				{
					SaisieVentes sv = new SaisieVentes(fen);
					sv.ShowSaisie();
					ListFiles();
				}
				else if (fen is EnteteChgPrix)
				{
					SaisieChgPrix scp = new SaisieChgPrix(fen);
					scp.ShowSaisie();
					ListFiles();
				}
				else 
				{
					SaisieEAN sf = new SaisieEAN(fen);
					sf.Closed +=new EventHandler(Entete_Closed);
					sf.ShowSaisie();
					ListFiles();
				}
			}
		}

		/// <summary>
		/// Missing files are skipped without error, so deleting a document that has no .SPD file
		/// still succeeds.
		/// </summary>
		private void CheckAndDelete(string Filename)
		{
			if(File.Exists(Filename))
			{
				File.Delete(Filename);
			}
		}

		private void menuItemDelete_Click(object sender, System.EventArgs e)
		{
			if(listViewListFichiers.SelectedIndices.Count > 0)
			{
				string FileName = (string)FileNames[listViewListFichiers.FocusedItem.Index];

				// The default button is No, so a stray Enter does not delete.
				if(MessageBox.Show(string.Format("Etes vous sûr de vouloir supprimer {0} ?", FileName),
					"Attention", MessageBoxButtons.YesNo, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2) == DialogResult.Yes)
				{
					try
					{
						// ArrayList.Remove drops the first entry equal to this path.
						FileNames.Remove(FileName);
						listViewListFichiers.Items.Remove(listViewListFichiers.Items[listViewListFichiers.FocusedItem.Index]);
						
						CheckAndDelete(FileName);
						// Also deletes the companion file with the same name and a .SPD extension,
						// e.g. X.SPE and X.SPD.
						string DFileName = Path.GetFileName(FileName).Replace(".SPE", ".SPD");

						CheckAndDelete(Path.GetDirectoryName(FileName) + "\\" + DFileName);
						// Reading the directory again after the deletes makes the rows and
						// FileNames match the files now on disk.
						ListFiles();

					}
					catch(Exception ex)
					{
						MessageBox.Show("Erreur survenue lors de la suppression : " + ex.Message, "Erreur !");
					}
				}
			}
		}

		/// <summary>
		/// Modify and Delete in the menu are enabled only while a row is selected, matching the
		/// button state.
		/// </summary>
		private void contextMenuListFichier_Popup(object sender, System.EventArgs e)
		{
			if(listViewListFichiers.SelectedIndices.Count > 0)
			{
				menuItemModify.Enabled = true;
				menuItemDelete.Enabled = true;
			}
			else
			{
				menuItemDelete.Enabled = false;
				menuItemModify.Enabled = false;
			}
		}

		private void Entete_Closed(object sender, EventArgs e)
		{
			ListFiles();

			// Unsubscribing keeps the handler from running again for this form.
			Form se = (Form)sender;
			// A new delegate for the same target and method compares equal, so this removes the
			// handler added in buttonNew_Click or menuItemModify_Click.
			se.Closed -= new EventHandler(Entete_Closed);
		}

		private void buttonModifier_Click(object sender, System.EventArgs e)
		{
			// The null arguments are unused by the handler.
			this.menuItemModify_Click(this, null);
		}

		private void buttonSuppr_Click(object sender, System.EventArgs e)
		{
			// As with modify, the handler ignores its arguments and acts on the focused row.
			this.menuItemDelete_Click(this, null);
		}

		private void buttonFermer_Click(object sender, System.EventArgs e)
		{
			this.Close();
		}

		private void listViewListFichiers_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if(listViewListFichiers.SelectedIndices.Count > 0)
			{
				buttonSuppr.Enabled = true;
				buttonModifier.Enabled = true;
			}
			else
			{
				buttonSuppr.Enabled = false;
				buttonModifier.Enabled = false;
			}
		}

		/// <summary>
		/// Disposes the designer container when it exists, then lets the base form release the
		/// controls.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if(disposing)
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Designer layout for a 240 by 320 client area with three list columns; the constructor
		/// later resizes the title and list to the screen width and may add a fourth column.
		/// </summary>
		private void InitializeComponent()
		{
			this.buttonNew = new ObjMobile.OButtonVisuel();
			this.buttonModifier = new ObjMobile.OButtonVisuel();
			this.buttonSuppr = new ObjMobile.OButtonVisuel();
			this.buttonFermer = new ObjMobile.OButtonVisuel();
			this.labelTitreListe = new System.Windows.Forms.Label();
			this.listViewListFichiers = new System.Windows.Forms.ListView();
			this.columnHeaderDate = new System.Windows.Forms.ColumnHeader();
			this.columnHeaderLibelle = new System.Windows.Forms.ColumnHeader();
			this.columnHeaderCol1 = new System.Windows.Forms.ColumnHeader();
			this.contextMenuListFichier = new System.Windows.Forms.ContextMenu();
			this.menuItemModify = new System.Windows.Forms.MenuItem();
			this.menuItemDelete = new System.Windows.Forms.MenuItem();
			this.SuspendLayout();
			// 
			// buttonNew
			// 
			this.buttonNew.Location = new System.Drawing.Point(8, 196);
			this.buttonNew.Name = "buttonNew";
			this.buttonNew.Size = new System.Drawing.Size(68, 20);
			this.buttonNew.TabIndex = 5;
			this.buttonNew.Text = "Créer";
			this.buttonNew.Click += new System.EventHandler(this.buttonNew_Click);
			// 
			// buttonModifier
			// 
			this.buttonModifier.Location = new System.Drawing.Point(84, 196);
			this.buttonModifier.Name = "buttonModifier";
			this.buttonModifier.Size = new System.Drawing.Size(68, 20);
			this.buttonModifier.TabIndex = 2;
			this.buttonModifier.Text = "Modifier";
			this.buttonModifier.Click += new System.EventHandler(this.buttonModifier_Click);
			// 
			// buttonSuppr
			// 
			this.buttonSuppr.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.buttonSuppr.Location = new System.Drawing.Point(160, 196);
			this.buttonSuppr.Name = "buttonSuppr";
			this.buttonSuppr.Size = new System.Drawing.Size(68, 20);
			this.buttonSuppr.TabIndex = 1;
			this.buttonSuppr.Text = "Supprimer";
			this.buttonSuppr.Click += new System.EventHandler(this.buttonSuppr_Click);
			// 
			// buttonFermer
			// 
			this.buttonFermer.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.buttonFermer.Location = new System.Drawing.Point(160, 224);
			this.buttonFermer.Name = "buttonFermer";
			this.buttonFermer.Size = new System.Drawing.Size(68, 20);
			this.buttonFermer.TabIndex = 0;
			this.buttonFermer.Text = "Fermer";
			this.buttonFermer.Click += new System.EventHandler(this.buttonFermer_Click);
			// 
			// labelTitreListe
			// 
			this.labelTitreListe.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.labelTitreListe.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold);
			this.labelTitreListe.Location = new System.Drawing.Point(8, 4);
			this.labelTitreListe.Name = "labelTitreListe";
			this.labelTitreListe.Size = new System.Drawing.Size(220, 33);
			this.labelTitreListe.Text = "Liste fichiers : ";
			this.labelTitreListe.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			// 
			// listViewListFichiers
			// 
			this.listViewListFichiers.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.listViewListFichiers.Columns.Add(this.columnHeaderDate);
			this.listViewListFichiers.Columns.Add(this.columnHeaderLibelle);
			this.listViewListFichiers.Columns.Add(this.columnHeaderCol1);
			this.listViewListFichiers.ContextMenu = this.contextMenuListFichier;
			this.listViewListFichiers.FullRowSelect = true;
			this.listViewListFichiers.Location = new System.Drawing.Point(8, 39);
			this.listViewListFichiers.Name = "listViewListFichiers";
			this.listViewListFichiers.Size = new System.Drawing.Size(220, 151);
			this.listViewListFichiers.TabIndex = 3;
			this.listViewListFichiers.View = System.Windows.Forms.View.Details;
			this.listViewListFichiers.SelectedIndexChanged += new System.EventHandler(this.listViewListFichiers_SelectedIndexChanged);
			// 
			// columnHeaderDate
			// 
			this.columnHeaderDate.Text = "Date";
			this.columnHeaderDate.Width = 80;
			// 
			// columnHeaderLibelle
			// 
			this.columnHeaderLibelle.Text = "Libellé";
			this.columnHeaderLibelle.Width = 120;
			// 
			// columnHeaderCol1
			// 
			this.columnHeaderCol1.Text = "ColumnHeader";
			this.columnHeaderCol1.Width = 94;
			// 
			// contextMenuListFichier
			// 
			this.contextMenuListFichier.MenuItems.Add(this.menuItemModify);
			this.contextMenuListFichier.MenuItems.Add(this.menuItemDelete);
			this.contextMenuListFichier.Popup += new System.EventHandler(this.contextMenuListFichier_Popup);
			// 
			// menuItemModify
			// 
			this.menuItemModify.Text = "Modifier";
			this.menuItemModify.Click += new System.EventHandler(this.menuItemModify_Click);
			// 
			// menuItemDelete
			// 
			this.menuItemDelete.Text = "Supprimer";
			this.menuItemDelete.Click += new System.EventHandler(this.menuItemDelete_Click);
			// 
			// Liste
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.BackColor = System.Drawing.Color.White;
			this.ClientSize = new System.Drawing.Size(240, 320);
			this.Controls.Add(this.buttonFermer);
			this.Controls.Add(this.buttonSuppr);
			this.Controls.Add(this.buttonModifier);
			this.Controls.Add(this.listViewListFichiers);
			this.Controls.Add(this.labelTitreListe);
			this.Controls.Add(this.buttonNew);
			this.Location = new System.Drawing.Point(0, 0);
			this.MinimizeBox = false;
			this.Name = "Liste";
			this.Text = "Liste des fichiers";
			this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
			this.ResumeLayout(false);

		}
	}
}
