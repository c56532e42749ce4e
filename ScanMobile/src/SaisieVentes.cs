/*
 * A sales-entry form for a handheld scanner. Each sale line has a barcode or an RFS code, a
 * quantity, a clearance flag and a discount, which becomes a sale price in RFS mode. Lines are
 * kept as seven-column rows in listViewDebits. The rows are read from codes_file when the form is
 * built and the whole list is written back when it closes. The _checkEAN flag sets the mode and
 * decides which checks AddElement runs, which row marker it writes and which widgets are shown.
 * Editing a row works in two steps: menuItemModify_Click sets _modif_on, and the next AddElement
 * removes the focused row before adding the edited one.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using datalogic.pdc;
using GFiles;
using ObjMobile;
using System.IO;

namespace ScanMobile
{
	public class SaisieVentes : Saisie
	{
		private System.ComponentModel.IContainer components;
		private OButtonVisuel buttonFermer;
		private System.Windows.Forms.ColumnHeader columnHeaderCB;
		private System.Windows.Forms.ColumnHeader columnHeaderQte;
		private ObjMobile.AutoKeyBoardTextBox AutoKeyBoardTextBoxCArt;
		private ObjMobile.AutoKeyBoardNumBox numericUpDownQte;
		private ObjMobile.AutoKeyBoardTextBox textBoxRemise;
		private System.Windows.Forms.ColumnHeader columnHeaderSolde;
		private System.Windows.Forms.ColumnHeader columnHeaderRemise;
		private ObjMobile.OButtonVisuel buttonAjouter;
		private System.Windows.Forms.ListView listViewDebits;
		private ObjMobile.OButtonVisuel buttonOptions;
		private System.Windows.Forms.Label labelQte;
		private System.Windows.Forms.Label labelRemise;
        private System.Windows.Forms.CheckBox CheckSolde;
		private ObjMobile.OButtonVisuel buttonAnnuler;
		private System.Windows.Forms.Label labelTitre;
		private System.Windows.Forms.ContextMenu contextMenuCodes;
		private System.Windows.Forms.MenuItem menuItemModify;
		private System.Windows.Forms.MenuItem menuItemDelete;
		private System.Windows.Forms.MenuItem menuItemModifE;
        private System.Windows.Forms.ColumnHeader columnHeaderRFS;
        private System.Windows.Forms.ColumnHeader columnHeaderPVU;
        private System.Windows.Forms.ColumnHeader columnHeaderPVT;
        private ObjMobile.OButtonVisuel buttonCBtoRFS;
        private OAssistantRFS AssistRFS = new OAssistantRFS();
        private OAppelClavier OButtonVisuelClavier;
        private MenuItem menuItemSep1;
        private MenuItem menuItemQteAuto;
        private MenuItem menuItemSep2;

		/// <summary>
		/// True in barcode mode and false in RFS mode; ToCB and ToRFS are the only code that
		/// changes it.
		/// </summary>
		private bool _checkEAN = true;
        /// <summary>
        /// Set by the Modify menu item so that the next AddElement replaces the focused row instead
        /// of appending; ReInit clears it, so Cancel leaves the row untouched.
        /// </summary>
        private bool _modif_on = false;
        /// <summary>
        /// When set, ReInit stops resetting the quantity to 1 and the quantity box stays disabled,
        /// so every line added reuses the same quantity.
        /// </summary>
        private bool _qteAuto = false;

		/// <summary>
		/// Passes null, so the check in the main constructor makes this overload always throw.
		/// </summary>
		public SaisieVentes() 
            : this(null)
		{
		}

		public SaisieVentes(Entete myEntete)
		{
			if(myEntete == null)
			{
				throw new Exception("Err. Param : Entete ne peut pas être nul!");
			}
			
			if(myEntete.NomEntete == "")
			{
				throw new Exception("Err. Param : Entete n'a pas été créé!");
			}
            AssistRFS = new OAssistantRFS();
            this._myEntete = myEntete;
			InitializeComponent();
            AssumeCreation();

            // The entry must be an EnteteVente; any other Entete subtype makes this cast throw.
            this.labelTitre.Text = string.Format("Saisie des {0} du magasin {1}", this._myEntete.GetPublicLibelle(), ((EnteteVente)myEntete).Num_Mag);
			
			// ReInit runs while _checkEAN is still true, so the form opens in barcode mode with
			// the discount box disabled and a quantity of 1.
			this.ReInit();

            this.Text = "Ventes du " + myEntete.CreaDate;

            // The assistant sits at the same location as the code box, so only one of the two may
            // be visible at a time.
            AssistRFS.Hide();
	
			LoadFile();

			// Set cursor as the text in the text box.
			this.ActiveControl = this.AutoKeyBoardTextBoxCArt;

			this.AutoKeyBoardTextBoxCArt.KeyPress += new KeyPressEventHandler(textBoxCodeBarres_KeyPress);
            this.AutoKeyBoardTextBoxCArt.GotFocus += new EventHandler(AutoKeyBoardTextBoxCArt_GotFocus);
            this.AutoKeyBoardTextBoxCArt.LostFocus += new EventHandler(AutoKeyBoardTextBoxCArt_LostFocus);
			this.numericUpDownQte.KeyPress += new KeyPressEventHandler(numericUpDownQte_KeyPress);
			this.textBoxRemise.KeyPress += new KeyPressEventHandler(textBoxRemise_KeyPress);
            // Control 2 of the assistant is the code entry whose Enter key moves focus to the
            // quantity, in the same way as the barcode box.
            this.AssistRFS.Controls[2].KeyPress += new KeyPressEventHandler(AssistRFS_KeyPress);
			this.Closing += new System.ComponentModel.CancelEventHandler(SaisieVentes_Closing);

            this.ChooseScan();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// The Solde, PVU, Total and RFS columns have width 0. They stay hidden but still hold the
		/// values that SaveFile writes and that Modify reads back.
		/// </summary>
		private void InitializeComponent()
		{
			this.contextMenuCodes = new System.Windows.Forms.ContextMenu();
			this.menuItemModify = new System.Windows.Forms.MenuItem();
			this.menuItemDelete = new System.Windows.Forms.MenuItem();
			this.menuItemSep1 = new System.Windows.Forms.MenuItem();
			this.menuItemQteAuto = new System.Windows.Forms.MenuItem();
			this.menuItemSep2 = new System.Windows.Forms.MenuItem();
			this.menuItemModifE = new System.Windows.Forms.MenuItem();
			this.listViewDebits = new System.Windows.Forms.ListView();
			this.columnHeaderCB = new System.Windows.Forms.ColumnHeader();
			this.columnHeaderQte = new System.Windows.Forms.ColumnHeader();
			this.columnHeaderSolde = new System.Windows.Forms.ColumnHeader();
			this.columnHeaderRemise = new System.Windows.Forms.ColumnHeader();
			this.columnHeaderPVU = new System.Windows.Forms.ColumnHeader();
			this.columnHeaderPVT = new System.Windows.Forms.ColumnHeader();
			this.columnHeaderRFS = new System.Windows.Forms.ColumnHeader();
			this.labelQte = new System.Windows.Forms.Label();
			this.labelRemise = new System.Windows.Forms.Label();
			this.labelTitre = new System.Windows.Forms.Label();
			this.CheckSolde = new System.Windows.Forms.CheckBox();
			this.AutoKeyBoardTextBoxCArt = new ObjMobile.AutoKeyBoardTextBox();
			this.textBoxRemise = new ObjMobile.AutoKeyBoardTextBox();
			this.numericUpDownQte = new ObjMobile.AutoKeyBoardNumBox();
			this.buttonFermer = new ObjMobile.OButtonVisuel();
			this.buttonAjouter = new ObjMobile.OButtonVisuel();
			this.buttonOptions = new ObjMobile.OButtonVisuel();
			this.buttonAnnuler = new ObjMobile.OButtonVisuel();
			this.buttonCBtoRFS = new ObjMobile.OButtonVisuel();
			this.OButtonVisuelClavier = new ObjMobile.OAppelClavier();
			this.AssistRFS = new ObjMobile.OAssistantRFS();
			this.SuspendLayout();
			// 
			// contextMenuCodes
			// 
			this.contextMenuCodes.MenuItems.Add(this.menuItemModify);
			this.contextMenuCodes.MenuItems.Add(this.menuItemDelete);
			this.contextMenuCodes.MenuItems.Add(this.menuItemSep1);
			this.contextMenuCodes.MenuItems.Add(this.menuItemQteAuto);
			this.contextMenuCodes.MenuItems.Add(this.menuItemSep2);
			this.contextMenuCodes.MenuItems.Add(this.menuItemModifE);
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
			// menuItemSep1
			// 
			this.menuItemSep1.Text = "-";
			// 
			// menuItemQteAuto
			// 
			this.menuItemQteAuto.Text = "Qté. verrouillée";
			this.menuItemQteAuto.Click += new System.EventHandler(this.menuItemQteAuto_Click);
			// 
			// menuItemSep2
			// 
			this.menuItemSep2.Text = "-";
			// 
			// menuItemModifE
			// 
			this.menuItemModifE.Text = "Modif. Entête";
			this.menuItemModifE.Click += new System.EventHandler(this.menuItemModifE_Click);
			// 
			// listViewDebits
			// 
			this.listViewDebits.Columns.Add(this.columnHeaderCB);
			this.listViewDebits.Columns.Add(this.columnHeaderQte);
			this.listViewDebits.Columns.Add(this.columnHeaderSolde);
			this.listViewDebits.Columns.Add(this.columnHeaderRemise);
			this.listViewDebits.Columns.Add(this.columnHeaderPVU);
			this.listViewDebits.Columns.Add(this.columnHeaderPVT);
			this.listViewDebits.Columns.Add(this.columnHeaderRFS);
			this.listViewDebits.FullRowSelect = true;
			this.listViewDebits.Location = new System.Drawing.Point(8, 102);
			this.listViewDebits.Name = "listViewDebits";
			this.listViewDebits.Size = new System.Drawing.Size(216, 108);
			this.listViewDebits.TabIndex = 12;
			this.listViewDebits.View = System.Windows.Forms.View.Details;
			// 
			// columnHeaderCB
			// 
			this.columnHeaderCB.Text = "Code barres";
			this.columnHeaderCB.Width = 100;
			// 
			// columnHeaderQte
			// 
			this.columnHeaderQte.Text = "Qté";
			this.columnHeaderQte.Width = 40;
			// 
			// columnHeaderSolde
			// 
			this.columnHeaderSolde.Text = "Solde ?";
			this.columnHeaderSolde.Width = 0;
			// 
			// columnHeaderRemise
			// 
			this.columnHeaderRemise.Text = "Remise";
			this.columnHeaderRemise.Width = 60;
			// 
			// columnHeaderPVU
			// 
			this.columnHeaderPVU.Text = "PVU.";
			this.columnHeaderPVU.Width = 0;
			// 
			// columnHeaderPVT
			// 
			this.columnHeaderPVT.Text = "Total";
			this.columnHeaderPVT.Width = 0;
			// 
			// columnHeaderRFS
			// 
			this.columnHeaderRFS.Text = "RFS ?";
			this.columnHeaderRFS.Width = 0;
			// 
			// labelQte
			// 
			this.labelQte.Location = new System.Drawing.Point(8, 54);
			this.labelQte.Name = "labelQte";
			this.labelQte.Size = new System.Drawing.Size(32, 16);
			this.labelQte.Text = "Qté";
			// 
			// labelRemise
			// 
			this.labelRemise.Location = new System.Drawing.Point(8, 78);
			this.labelRemise.Name = "labelRemise";
			this.labelRemise.Size = new System.Drawing.Size(60, 16);
			this.labelRemise.Text = "% Remise";
			// 
			// labelTitre
			// 
			this.labelTitre.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold);
			this.labelTitre.Location = new System.Drawing.Point(8, 6);
			this.labelTitre.Name = "labelTitre";
			this.labelTitre.Size = new System.Drawing.Size(224, 15);
			this.labelTitre.Text = "Saisie des ventes du magasin";
			this.labelTitre.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// CheckSolde
			// 
			this.CheckSolde.Location = new System.Drawing.Point(136, 50);
			this.CheckSolde.Name = "CheckSolde";
			this.CheckSolde.Size = new System.Drawing.Size(95, 20);
			this.CheckSolde.TabIndex = 0;
			this.CheckSolde.Text = "Vente solde";
			this.CheckSolde.CheckStateChanged += new System.EventHandler(this.CheckSolde_CheckStateChanged);
			// 
			// AutoKeyBoardTextBoxCArt
			// 
			this.AutoKeyBoardTextBoxCArt.Location = new System.Drawing.Point(84, 24);
			this.AutoKeyBoardTextBoxCArt.Name = "AutoKeyBoardTextBoxCArt";
			this.AutoKeyBoardTextBoxCArt.Size = new System.Drawing.Size(140, 20);
			this.AutoKeyBoardTextBoxCArt.TabIndex = 10;
			// 
			// textBoxRemise
			// 
			this.textBoxRemise.Location = new System.Drawing.Point(76, 74);
			this.textBoxRemise.Name = "textBoxRemise";
			this.textBoxRemise.Size = new System.Drawing.Size(52, 20);
			this.textBoxRemise.TabIndex = 6;
			// 
			// numericUpDownQte
			// 
			this.numericUpDownQte.Location = new System.Drawing.Point(76, 50);
			this.numericUpDownQte.Maximum = new decimal(new int[] {
			32767,
			0,
			0,
			0});
			this.numericUpDownQte.Minimum = new decimal(new int[] {
			32767,
			0,
			0,
			-2147483648});
			this.numericUpDownQte.Name = "numericUpDownQte";
			this.numericUpDownQte.Size = new System.Drawing.Size(52, 20);
			this.numericUpDownQte.TabIndex = 8;
			this.numericUpDownQte.Value = new decimal(new int[] {
			1,
			0,
			0,
			0});
			// 
			// buttonFermer
			// 
			this.buttonFermer.Location = new System.Drawing.Point(156, 214);
			this.buttonFermer.Name = "buttonFermer";
			this.buttonFermer.Size = new System.Drawing.Size(68, 20);
			this.buttonFermer.TabIndex = 4;
			this.buttonFermer.Text = "Fermer";
			this.buttonFermer.Click += new System.EventHandler(this.buttonFermer_Click);
			// 
			// buttonAjouter
			// 
			this.buttonAjouter.Location = new System.Drawing.Point(168, 74);
			this.buttonAjouter.Name = "buttonAjouter";
			this.buttonAjouter.Size = new System.Drawing.Size(56, 20);
			this.buttonAjouter.TabIndex = 3;
			this.buttonAjouter.Text = "Ajouter";
			this.buttonAjouter.Click += new System.EventHandler(this.buttonAjouter_Click);
			// 
			// buttonOptions
			// 
			this.buttonOptions.Location = new System.Drawing.Point(82, 214);
			this.buttonOptions.Name = "buttonOptions";
			this.buttonOptions.Size = new System.Drawing.Size(68, 20);
			this.buttonOptions.TabIndex = 1;
			this.buttonOptions.Text = "Options";
			this.buttonOptions.Click += new System.EventHandler(this.buttonOptions_Click);
			// 
			// buttonAnnuler
			// 
			this.buttonAnnuler.Location = new System.Drawing.Point(137, 74);
			this.buttonAnnuler.Name = "buttonAnnuler";
			this.buttonAnnuler.Size = new System.Drawing.Size(20, 20);
			this.buttonAnnuler.TabIndex = 5;
			this.buttonAnnuler.Text = "Ø";
			this.buttonAnnuler.Click += new System.EventHandler(this.buttonAnnuler_Click);
			// 
			// buttonCBtoRFS
			// 
			this.buttonCBtoRFS.Location = new System.Drawing.Point(8, 24);
			this.buttonCBtoRFS.Name = "buttonCBtoRFS";
			this.buttonCBtoRFS.Size = new System.Drawing.Size(71, 20);
			this.buttonCBtoRFS.TabIndex = 11;
			this.buttonCBtoRFS.Text = "Code barres";
			this.buttonCBtoRFS.Click += new System.EventHandler(this.buttonCBtoRFS_Click);
			// 
			// OButtonVisuelClavier
			// 
			this.OButtonVisuelClavier.Location = new System.Drawing.Point(8, 212);
			this.OButtonVisuelClavier.Name = "OButtonVisuelClavier";
			this.OButtonVisuelClavier.Size = new System.Drawing.Size(26, 20);
			this.OButtonVisuelClavier.TabIndex = 14;
			this.OButtonVisuelClavier.Click += new System.EventHandler(this.OButtonVisuelClavier_Click);
			// 
			// AssistRFS
			// 
			this.AssistRFS.Location = new System.Drawing.Point(84, 24);
			this.AssistRFS.Name = "AssistRFS";
			this.AssistRFS.Size = new System.Drawing.Size(140, 23);
			this.AssistRFS.TabIndex = 13;
			// 
			// SaisieVentes
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.BackColor = System.Drawing.Color.White;
			this.ClientSize = new System.Drawing.Size(240, 320);
			this.Controls.Add(this.CheckSolde);
			this.Controls.Add(this.buttonOptions);
			this.Controls.Add(this.labelTitre);
			this.Controls.Add(this.buttonAjouter);
			this.Controls.Add(this.buttonFermer);
			this.Controls.Add(this.buttonAnnuler);
			this.Controls.Add(this.textBoxRemise);
			this.Controls.Add(this.labelRemise);
			this.Controls.Add(this.numericUpDownQte);
			this.Controls.Add(this.labelQte);
			this.Controls.Add(this.AutoKeyBoardTextBoxCArt);
			this.Controls.Add(this.buttonCBtoRFS);
			this.Controls.Add(this.listViewDebits);
			this.Controls.Add(this.AssistRFS);
			this.Controls.Add(this.OButtonVisuelClavier);
			this.Location = new System.Drawing.Point(0, 0);
			this.MinimizeBox = false;
			this.Name = "SaisieVentes";
			this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
			this.ResumeLayout(false);
		}
		#endregion

		#region Fonctions local
		/// <summary>
		/// A missing or unreadable file only shows a message, and the list keeps whatever rows were
		/// added before the failure.
		/// </summary>
		private void LoadFile()
		{

			StreamReader myFile = null;
			try
			{
				myFile = new StreamReader(codes_file);
				string myLine;
				while ((myLine = myFile.ReadLine()) != null)
				{
					// Every double quote is removed before splitting, which undoes the quoting
					// that SaveFile adds. A field therefore cannot keep a quote or a ';' of its
					// own.
					myLine = myLine.Replace(@"""", "");
					// Char array with a single delimiter.
					char[] delimiterChars = {';'};
					string[] subLine = myLine.Split(delimiterChars);
					// Lines with three fields or fewer are skipped. Array.Resize also cuts lines
					// with more than seven fields down to the first seven.
					if (subLine.Length > 3)
					{
                        // A line needs at least four fields; the missing ones of a line with four
                        // to six are read as empty.
                        Array.Resize(ref subLine, 7);
                        this.listViewDebits.Items.Add(new ListViewItem(new string[] {
							subLine[0], // Code barre
							subLine[1], // Quantité
							subLine[2], // Solde
							subLine[3], // Remise
                            subLine[4], // PVU
                            subLine[5], // PVT
                            subLine[6] // RFS
                        }));
					}
				}
			}
			catch(Exception err)
			{
				System.Windows.Forms.MessageBox.Show(err.Message, "Erreur rencontrée lors du chargement du fichier !");
			}
			finally
			{
				if (myFile != null)
					myFile.Close();
			}

		}

		/// <summary>
		/// Each row becomes one line of seven quoted fields separated by ';'. For example, a row
		/// 3760001234567, 2, False, 0,00, "", "", NO is written as
		/// "3760001234567";"2";"False";"0,00";"";"";"NO".
		/// </summary>
		private void SaveFile()
		{
			try
			{
				StreamWriter myFile = new StreamWriter(codes_file);
				foreach (ListViewItem myLine in this.listViewDebits.Items)
				{
					myFile.WriteLine(@"""" + myLine.SubItems[0].Text + @""";""" + myLine.SubItems[1].Text + @""";""" + myLine.SubItems[2].Text + @""";""" + myLine.SubItems[3].Text + @""";""" + myLine.SubItems[4].Text + @""";""" + myLine.SubItems[5].Text + @""";""" + myLine.SubItems[6].Text + @"""");
				}
				myFile.Close();
			}
			catch(Exception err)
			{
				System.Windows.Forms.MessageBox.Show(err.Message, "Erreur rencontrée lors de la sauvegarde des ventes dans le fichier !");
			}
		}
		#endregion
        
        public override bool CheckExistingEAN(string code_ean)
        {
            return base.CheckExistingEAN(code_ean);
        }


        #region Fonctions de saisie
		/// <summary>
		/// Returns without doing anything when both the code box and the assistant code are empty.
		/// In either mode a failed check shows an error, focuses the field at fault and returns
		/// before any row changes.
		/// </summary>
		private void AddElement()
		{
			if (this.AutoKeyBoardTextBoxCArt.TextLength > 0 || AssistRFS.Code.Length > 0)
			{
				// In barcode mode the code is rejected if it is longer than 13 characters, or if
				// its check key fails while key checking is on.
				if (this._checkEAN)
				{
					//Checker si le code EAN est proprement écrit
					if (this.AutoKeyBoardTextBoxCArt.TextLength > 13 || (Parametres.bKeyCheck && !GFRecordEan.CheckKey(this.AutoKeyBoardTextBoxCArt.Text)))
                    {
                        DisplayError("Le code EAN n'est pas valide !");
                        this.AutoKeyBoardTextBoxCArt.Focus();
                        AutoKeyBoardTextBoxCArt.SelectAll();
                        return;
					}

                #region CheckEAN100

                    // A code that is missing from the EAN list file only beeps and refocuses the
                    // box; the line is still added.
                    if (Parametres.bCheckExistEAN && File.Exists(Parametres.ListEANFile) && !CheckExistingEAN(this.AutoKeyBoardTextBoxCArt.Text))
                    {
                        try
                        {
                            Sound.Beep();
                        }
                        catch
                        {
                            _ErrorBeep.Beep(500, 4000);
                        }

                                this.AutoKeyBoardTextBoxCArt.Focus();
                    }
                #endregion
 
					// The discount box is validated even while disabled, so it must hold a numeric
					// value; ReInit puts 0,00 in it.
					if (!Parametres.IsNumeric(this.textBoxRemise.Text))
					{
						DisplayError("La remise saisie n'est pas un nombre !");
						this.textBoxRemise.Focus();
						this.textBoxRemise.SelectAll();
						return;
					}
				}
				else //Code RFS
				{
					//Checker si le code RFS existe
                    if (AssistRFS.Controls[0].Text == "Inconnu")
					{
                        DisplayError("Le code RFS n'est pas valide ! Il ne fait pas partie de la liste !");
                        AssistRFS.Controls[2].Focus();
						return;
					}
					else
					{

                        // Besides the "Inconnu" label check, the code length is tested. With
                        // bRFSCheck off the code must be exactly 3 characters, so "AB" is
                        // rejected. With bRFSCheck on, up to 3 are allowed, so "AB" passes and
                        // "ABCD" fails. An empty code passes both tests.
                        if (AssistRFS.Controls[2].Text.Length != 3 && !Parametres.bRFSCheck && AssistRFS.Controls[2].Text != "")
						{
                            DisplayError("Le code RFS n'est pas valide ! Il faut 3 caractères !");
                            AssistRFS.Controls[2].Focus();

                            return;
						}

                        if (AssistRFS.Controls[2].Text.Length > 3 && Parametres.bRFSCheck && AssistRFS.Controls[2].Text != "")
						{
                            DisplayError("Le code RFS n'est pas valide ! Il faut au plus 3 caractères !");
                            AssistRFS.Controls[2].Focus();

                            return;
						}
					}

                        
					if (!Parametres.IsNumeric(this.textBoxRemise.Text))
					{
						DisplayError("La remise saisie n'est pas un nombre !");
						this.textBoxRemise.Focus();
						this.textBoxRemise.SelectAll();
						return;
					}
				}

				GFRecordEan myLine = new GFRecordEan();
				// The box runs from -32767 to 32767, so the quantity fits in a short.
				myLine.Qte = (short)this.numericUpDownQte.Value;
			    myLine.Ean = this.AutoKeyBoardTextBoxCArt.Text;

				if (this.textBoxRemise.Text == "")
					this.textBoxRemise.Text = "0,00";
					

                // The old row is removed only after every check has passed, so a rejected edit
                // keeps the original row. The edited row is then appended, which moves it to the
                // end of the list.
                if (_modif_on)
                {
                    this.listViewDebits.Items.Remove(listViewDebits.Items[listViewDebits.FocusedItem.Index]);
                }

				string sCode = string.Empty;
				string sRFS = string.Empty;

                // The NO and YES markers in the seventh column are what menuItemModify_Click uses
                // to choose the mode for editing the row again.
                if (_checkEAN)
                {
                    sCode = myLine.EanFormatted;
                    sRFS = "NO";
                }
                else
                {
                    sCode = AssistRFS.Code;
                    sRFS = "YES";
                }


                // The clearance flag is stored as the text of a bool, "True" or "False", which
                // Convert.ToBoolean reads back when the row is modified. PVU and Total are left
                // empty.
                this.listViewDebits.Items.Add(
					new ListViewItem(new string[]{
						sCode,
						this.numericUpDownQte.Value.ToString(),
						this.CheckSolde.Checked.ToString(),
						this.textBoxRemise.Text,
                        "",
                        "",
						sRFS
                    }
					)
				);

				ReInit();
			}
			else
			{
				return;
			}
		}
		#endregion

		#region Boutons

		private void buttonAjouter_Click(object sender, System.EventArgs e)
		{
			AddElement();
		}

		private void buttonAnnuler_Click(object sender, System.EventArgs e)
		{
			ReInit();
		}

		#endregion
        
        #region Functions

		/// <summary>
		/// Clears both code inputs, cancels any pending modify and restores the discount and
		/// clearance defaults. It then puts focus on the code input of the current mode.
		/// </summary>
		private void ReInit()
		{
			this.AutoKeyBoardTextBoxCArt.Text = "";
			AssistRFS.Code = "";
			
			if (this._checkEAN)
			{
				this.textBoxRemise.Enabled = false;
				this.AutoKeyBoardTextBoxCArt.Focus();
			}
			else
			{
				this.textBoxRemise.Enabled = true;
                AssistRFS.Controls[2].Focus();
			}

            this._modif_on = false;
			this.textBoxRemise.Text = "0,00";
			this.CheckSolde.Checked = false;
            // A locked quantity keeps its last value between lines.
            if (!_qteAuto)
            {
                this.numericUpDownQte.Value = 1;
            }
		}

        #endregion

        /// <summary>
        /// A decoded barcode fills the code box and moves focus to the quantity. A decoder error
        /// clears the box. Both soft-trigger events release the trigger.
        /// </summary>
        protected override void scanner_notify(datalogic.pdc.DLScannerEvent scannerEvent, datalogic.pdc.DLScanner sender)
        {
            switch(scannerEvent)
            {
                case DLScannerEvent.BARCODE:
                    this.AutoKeyBoardTextBoxCArt.Text = sender.BarcodeDataAsText;

                    // Moving focus off the code box fires its LostFocus handler, which turns the
                    // scanner off until the box gets focus again.
                    this.numericUpDownQte.Focus();

                    break;

                case DLScannerEvent.DECODER_ERROR:
                    this.AutoKeyBoardTextBoxCArt.Text = "";
                    break;
                
                case DLScannerEvent.PRESS_SOFT_TRIGGER:
                    // Do some thing when key is pressed.                                     
                    sender.releaseSoftTrigger();

                    break;
                
                case DLScannerEvent.RELEASE_SOFT_TRIGGER:
                    // Do some thing when key is released.
                    sender.releaseSoftTrigger();

                    break;
            }
        }

		#region Gestion des évenements
		private void textBoxCodeBarres_KeyPress(object sender, KeyPressEventArgs e)
		{
			if(e.KeyChar == '\r')
			{
				this.numericUpDownQte.Focus();
			}
		}

        private void AssistRFS_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar == '\r')
            {
                this.numericUpDownQte.Focus();
            }
        }

		/// <summary>
		/// Enter from the quantity goes to the discount only when the clearance box is checked;
		/// otherwise it adds the line at once. In RFS mode the box is always unchecked, so Enter
		/// adds without visiting the price field.
		/// </summary>
		private void numericUpDownQte_KeyPress(object sender, KeyPressEventArgs e)
		{
			if(e.KeyChar == '\r')
			{
				if (CheckSolde.Checked)
				{
					this.textBoxRemise.Focus();
				}
				else
					AddElement();
			}
		}
		
		private void textBoxRemise_KeyPress(object sender, KeyPressEventArgs e)
		{
			if(e.KeyChar == '\r')
			{
				AddElement();
			}
		}

		/// <summary>
		/// Writes the whole list over codes_file on every close, whichever way the form is closed.
		/// </summary>
		private void SaisieVentes_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			SaveFile();
		}

		private void buttonFermer_Click(object sender, System.EventArgs e)
		{
            this.Close();
        }
        #endregion

		/// <summary>
		/// Nothing happens unless a row is selected. The row read is the focused one.
		/// </summary>
		private void menuItemModify_Click(object sender, System.EventArgs e)
		{
			if(this.listViewDebits.SelectedIndices.Count > 0)
			{
				this.ReInit();
                // The flag is set after ReInit because ReInit clears it.
                _modif_on = true;
                switch (this.listViewDebits.Items[this.listViewDebits.FocusedItem.Index].SubItems[6].Text)
                {
                    case "NO" :
                        // ToCB unchecks the clearance box, so the saved flag has to be restored
                        // after it. Checking the box then enables the discount box through its
                        // change handler.
                        this.ToCB();
			            this.AutoKeyBoardTextBoxCArt.Text = this.listViewDebits.Items[this.listViewDebits.FocusedItem.Index].SubItems[0].Text;
			            this.numericUpDownQte.Value = Convert.ToInt32(this.listViewDebits.Items[this.listViewDebits.FocusedItem.Index].SubItems[1].Text);
			            this.CheckSolde.CheckState = Convert.ToBoolean(this.listViewDebits.Items[this.listViewDebits.FocusedItem.Index].SubItems[2].Text) ? CheckState.Checked : CheckState.Unchecked;
			            this.textBoxRemise.Text = this.listViewDebits.Items[this.listViewDebits.FocusedItem.Index].SubItems[3].Text;
			            this.AutoKeyBoardTextBoxCArt.Focus();
                        AutoKeyBoardTextBoxCArt.SelectAll();

                        break;

                    case "YES" :
                        // The cast to TextBox below expects control 2 of the assistant to be a
                        // TextBox.
                        this.ToRFS();
                        this.AssistRFS.Controls[2].Text = this.listViewDebits.Items[this.listViewDebits.FocusedItem.Index].SubItems[0].Text;
                        this.numericUpDownQte.Value = Convert.ToInt32(this.listViewDebits.Items[this.listViewDebits.FocusedItem.Index].SubItems[1].Text);
                        this.textBoxRemise.Text = this.listViewDebits.Items[this.listViewDebits.FocusedItem.Index].SubItems[3].Text;
                        this.AssistRFS.Controls[2].Focus();
                        ((TextBox)AssistRFS.Controls[2]).SelectAll();

                        break;
                }
			}

		}

		private void menuItemDelete_Click(object sender, System.EventArgs e)
		{
			if(this.listViewDebits.SelectedIndices.Count > 0)
			{
				this.listViewDebits.Items.Remove(listViewDebits.Items[this.listViewDebits.FocusedItem.Index]);
			}
            // ReInit runs even when nothing was deleted, which also cancels any pending modify.
            ReInit();	
		}

		private void menuItemModifE_Click(object sender, System.EventArgs e)
		{
			_myEntete.ShowDialog();
		}

		/// <summary>
		/// Modify and Delete are enabled only while a row is selected. The menu opens at a quarter
		/// of the width and a third of the height, so a 240 by 320 form puts it at (60, 106).
		/// </summary>
		private void buttonOptions_Click(object sender, System.EventArgs e)
		{
			if(this.listViewDebits.SelectedIndices.Count > 0)
			{
				this.menuItemDelete.Enabled = true;
				this.menuItemModify.Enabled = true;
			}
			else
			{
				this.menuItemDelete.Enabled = false;
				this.menuItemModify.Enabled = false;
			}
			this.contextMenuCodes.Show(this,new Point(this.Width/4,this.Height/3));
		}

		/// <summary>
		/// Checking the box enables the discount box and focuses it; unchecking disables the
		/// discount box and sends focus back to the code box.
		/// </summary>
		private void CheckSolde_CheckStateChanged(object sender, System.EventArgs e)
		{
			if (this.CheckSolde.Checked)
			{
				this.textBoxRemise.Enabled = true;
				this.textBoxRemise.Focus();
			}
			else
			{
				this.textBoxRemise.Enabled = false;
				this.AutoKeyBoardTextBoxCArt.Focus();
			}
		}

        /// <summary>
        /// The menu item acts as a toggle between a locked quantity and a free one.
        /// </summary>
        private void menuItemQteAuto_Click(object sender, EventArgs e)
        {
            if (_qteAuto == false)
            {
                _qteAuto = true;
                this.numericUpDownQte.Enabled = false;
            }
            else
            {
                _qteAuto = false;
                this.numericUpDownQte.Enabled = true;
            }

        }

        /// <summary>
        /// The button caption doubles as the mode indicator: "Code barres" means barcode mode, so a
        /// click switches to RFS mode, and any other caption switches back.
        /// </summary>
        private void buttonCBtoRFS_Click(object sender, EventArgs e)
        {
            if (buttonCBtoRFS.Text == "Code barres")
            {
                ToRFS();
            }
            else
            {
                ToCB();
            }
        }

        /// <summary>
        /// RFS mode turns the discount box into a sale price entry, which is always enabled, and
        /// clears and hides the clearance box.
        /// </summary>
        private void ToRFS()
        {
            // Unchecking can run CheckSolde_CheckStateChanged, which disables the discount box.
            // The box is enabled again a few steps later, so that step must stay after this one.
            this.CheckSolde.Checked = false;
            AssistRFS.Controls[2].Focus();
            this.buttonCBtoRFS.Text = "RFS";
            this.buttonCBtoRFS.Invalidate();
            this._checkEAN = false;
            this.labelRemise.Text = "Prix vente";
            this.textBoxRemise.Enabled = true;
            CheckSolde.Hide();
            AutoKeyBoardTextBoxCArt.Hide();
            AssistRFS.Show();
        }

        /// <summary>
        /// Barcode mode disables the discount box until the clearance box is checked. It shows the
        /// code box and clearance box again and hides the assistant.
        /// </summary>
        private void ToCB()
        {
            this.AutoKeyBoardTextBoxCArt.Focus();
            this.buttonCBtoRFS.Text = "Code barres";
            this.buttonCBtoRFS.Invalidate();
            this._checkEAN = true;
            this.labelRemise.Text = "% Remise";
            this.CheckSolde.Checked = false;
            this.textBoxRemise.Enabled = false;
            this.CheckSolde.Show();
            this.AutoKeyBoardTextBoxCArt.Show();

            AssistRFS.Hide();
        }

        #region Evenements

        /// <summary>
        /// The scanner is on only while the barcode box has focus, so scans cannot land in the
        /// quantity or discount boxes.
        /// </summary>
        private void AutoKeyBoardTextBoxCArt_GotFocus(object sender, EventArgs e)
        {
            WhiteForm.EnableScanner();
        }

        private void AutoKeyBoardTextBoxCArt_LostFocus(object sender, EventArgs e)
        {
            WhiteForm.DisableScanner();
        }
        #endregion

        /// <summary>
        /// Each click switches the input panel from enabled to disabled or back.
        /// </summary>
        private void OButtonVisuelClavier_Click(object sender, EventArgs e)
        {
            if (this.inputPanel1.Enabled == false)
            {
                this.inputPanel1.Enabled = true;
            }
            else
            {
                this.inputPanel1.Enabled = false;
            }
        }
    }
}
