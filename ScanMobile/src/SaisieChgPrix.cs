/*
 * A form for entering price changes, where each barcode, typed or scanned, is paired with a new
 * unit price in a list. The list is loaded from codes_file when the form is built and rewritten
 * when it closes, as one quoted "code";"price" line per row. AddElement checks the input and
 * appends a row, and ReInit clears the boxes afterwards. When _modif_on is set, AddElement first
 * drops the focused row, so an edit replaces that row. In automatic price mode the price box is
 * locked and its value is reused for each code.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using datalogic.pdc;
using GFiles;
using ObjMobile;

namespace ScanMobile
{
	public class SaisieChgPrix : Saisie
    {
		private System.Windows.Forms.Label labelPVU;
		private System.Windows.Forms.Label labelTitre;
		private System.Windows.Forms.Label labelCodeBarres;
		private System.Windows.Forms.ListView listViewChgPrix;
		private System.Windows.Forms.ColumnHeader columnHeaderCB;
		private System.Windows.Forms.ColumnHeader columnHeaderPVU;
		private System.Windows.Forms.ContextMenu contextMenuCodes;
		private System.Windows.Forms.MenuItem menuItemModify;
		private System.Windows.Forms.MenuItem menuItemDelete;
		private System.Windows.Forms.MenuItem menuItemModifE;
		private System.Windows.Forms.MenuItem menuItemSep1;
		private System.Windows.Forms.CheckBox checkBoxPrixAuto;
		private AutoKeyBoardTextBox AutoKeyBoardTextBoxCArt;
		private ObjMobile.AutoKeyBoardTextBox textBoxPVU;
		private ObjMobile.OButtonVisuel buttonAjouter;
		private ObjMobile.OButtonVisuel buttonOptions;
		private ObjMobile.OButtonVisuel buttonFermer;
		private ObjMobile.OAppelClavier OButtonVisuelClavier;

		private System.ComponentModel.IContainer components;

		/// <summary>
		/// Set by menuItemModify_Click and read by AddElement to replace the focused row rather
		/// than add a duplicate; ReInit clears it.
		/// </summary>
		bool _modif_on = false;

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Code généré par le Concepteur Windows Form
		private void InitializeComponent()
		{
            this.contextMenuCodes = new System.Windows.Forms.ContextMenu();
            this.menuItemModify = new System.Windows.Forms.MenuItem();
            this.menuItemDelete = new System.Windows.Forms.MenuItem();
            this.menuItemSep1 = new System.Windows.Forms.MenuItem();
            this.menuItemModifE = new System.Windows.Forms.MenuItem();
            this.labelCodeBarres = new System.Windows.Forms.Label();
            this.labelPVU = new System.Windows.Forms.Label();
            this.labelTitre = new System.Windows.Forms.Label();
            this.listViewChgPrix = new System.Windows.Forms.ListView();
            this.columnHeaderCB = new System.Windows.Forms.ColumnHeader();
            this.columnHeaderPVU = new System.Windows.Forms.ColumnHeader();
            this.buttonOptions = new ObjMobile.OButtonVisuel();
            this.buttonFermer = new ObjMobile.OButtonVisuel();
            this.buttonAjouter = new ObjMobile.OButtonVisuel();
            this.OButtonVisuelClavier = new ObjMobile.OAppelClavier();
            this.AutoKeyBoardTextBoxCArt = new AutoKeyBoardTextBox();
            this.textBoxPVU = new ObjMobile.AutoKeyBoardTextBox();
            this.checkBoxPrixAuto = new System.Windows.Forms.CheckBox();
            this.SuspendLayout();
            // 
            // contextMenuCodes
            // 
            this.contextMenuCodes.MenuItems.Add(this.menuItemModify);
            this.contextMenuCodes.MenuItems.Add(this.menuItemDelete);
            this.contextMenuCodes.MenuItems.Add(this.menuItemSep1);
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
            // menuItemModifE
            // 
            this.menuItemModifE.Text = "Modif. Entête";
            this.menuItemModifE.Click += new System.EventHandler(this.menuItemModifE_Click);
            // 
            // labelCodeBarres
            // 
            this.labelCodeBarres.Location = new System.Drawing.Point(8, 35);
            this.labelCodeBarres.Name = "labelCodeBarres";
            this.labelCodeBarres.Size = new System.Drawing.Size(84, 16);
            this.labelCodeBarres.Text = "Code barres";
            // 
            // labelPVU
            // 
            this.labelPVU.Location = new System.Drawing.Point(8, 59);
            this.labelPVU.Name = "labelPVU";
            this.labelPVU.Size = new System.Drawing.Size(94, 16);
            this.labelPVU.Text = "Nv prix de vente";
            // 
            // labelTitre
            // 
            this.labelTitre.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.labelTitre.Font = new System.Drawing.Font("Tahoma", 10F, System.Drawing.FontStyle.Bold);
            this.labelTitre.Location = new System.Drawing.Point(8, 8);
            this.labelTitre.Name = "labelTitre";
            this.labelTitre.Size = new System.Drawing.Size(220, 16);
            this.labelTitre.Text = "Changement de prix";
            this.labelTitre.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // listViewChgPrix
            // 
            this.listViewChgPrix.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.listViewChgPrix.Columns.Add(this.columnHeaderCB);
            this.listViewChgPrix.Columns.Add(this.columnHeaderPVU);
            this.listViewChgPrix.FullRowSelect = true;
            this.listViewChgPrix.Location = new System.Drawing.Point(8, 112);
            this.listViewChgPrix.Name = "listViewChgPrix";
            this.listViewChgPrix.Size = new System.Drawing.Size(216, 80);
            this.listViewChgPrix.TabIndex = 2;
            this.listViewChgPrix.View = System.Windows.Forms.View.Details;
            // 
            // columnHeaderCB
            // 
            this.columnHeaderCB.Text = "Code barres";
            this.columnHeaderCB.Width = 120;
            // 
            // columnHeaderPVU
            // 
            this.columnHeaderPVU.Text = "Nv PVU";
            this.columnHeaderPVU.Width = 70;
            // 
            // buttonOptions
            // 
            this.buttonOptions.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonOptions.Location = new System.Drawing.Point(80, 200);
            this.buttonOptions.Name = "buttonOptions";
            this.buttonOptions.Size = new System.Drawing.Size(68, 20);
            this.buttonOptions.TabIndex = 1;
            this.buttonOptions.Text = "Options";
            this.buttonOptions.Click += new System.EventHandler(this.buttonOptions_Click);
            // 
            // buttonFermer
            // 
            this.buttonFermer.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonFermer.Location = new System.Drawing.Point(156, 200);
            this.buttonFermer.Name = "buttonFermer";
            this.buttonFermer.Size = new System.Drawing.Size(68, 20);
            this.buttonFermer.TabIndex = 0;
            this.buttonFermer.Text = "Fermer";
            this.buttonFermer.Click += new System.EventHandler(this.buttonFermer_Click);
            // 
            // buttonAjouter
            // 
            this.buttonAjouter.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonAjouter.Location = new System.Drawing.Point(156, 84);
            this.buttonAjouter.Name = "buttonAjouter";
            this.buttonAjouter.Size = new System.Drawing.Size(68, 20);
            this.buttonAjouter.TabIndex = 4;
            this.buttonAjouter.Text = "Ajouter";
            this.buttonAjouter.Click += new System.EventHandler(this.buttonAjouter_Click);
            // 
            // OButtonVisuelClavier
            // 
            this.OButtonVisuelClavier.Location = new System.Drawing.Point(8, 200);
            this.OButtonVisuelClavier.Name = "OButtonVisuelClavier";
            this.OButtonVisuelClavier.Size = new System.Drawing.Size(26, 20);
            this.OButtonVisuelClavier.TabIndex = 10;
            this.OButtonVisuelClavier.Click += new System.EventHandler(this.OButtonVisuelClavier_Click);
            // 
            // AutoKeyBoardTextBoxCArt
            // 
            this.AutoKeyBoardTextBoxCArt.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.AutoKeyBoardTextBoxCArt.Location = new System.Drawing.Point(108, 33);
            this.AutoKeyBoardTextBoxCArt.Name = "AutoKeyBoardTextBoxCArt";
            this.AutoKeyBoardTextBoxCArt.Size = new System.Drawing.Size(116, 20);
            this.AutoKeyBoardTextBoxCArt.TabIndex = 9;
            // 
            // textBoxPVU
            // 
            this.textBoxPVU.Location = new System.Drawing.Point(108, 57);
            this.textBoxPVU.Name = "textBoxPVU";
            this.textBoxPVU.Size = new System.Drawing.Size(52, 20);
            this.textBoxPVU.TabIndex = 8;
            // 
            // checkBoxPrixAuto
            // 
            this.checkBoxPrixAuto.Location = new System.Drawing.Point(8, 83);
            this.checkBoxPrixAuto.Text = "Prix auto.";
            this.checkBoxPrixAuto.CheckStateChanged += new System.EventHandler(this.checkBoxPrixAuto_CheckStateChanged);
            // 
            // SaisieChgPrix
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(240, 320);
            this.Controls.Add(this.buttonFermer);
            this.Controls.Add(this.buttonOptions);
            this.Controls.Add(this.listViewChgPrix);
            this.Controls.Add(this.labelTitre);
            this.Controls.Add(this.buttonAjouter);
            this.Controls.Add(this.labelPVU);
            this.Controls.Add(this.labelCodeBarres);
            this.Controls.Add(this.textBoxPVU);
            this.Controls.Add(this.AutoKeyBoardTextBoxCArt);
            this.Controls.Add(this.OButtonVisuelClavier);
            this.Controls.Add(this.checkBoxPrixAuto);
            this.Location = new System.Drawing.Point(0, 0);
            this.MinimizeBox = false;
            this.Name = "SaisieChgPrix";
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.ResumeLayout(false);
        }

		#endregion


		/// <summary>
		/// Throws if the header is null or has an empty NomEntete. _myEntete must be set before the
		/// title is built from GetPublicLibelle. InitializeComponent must run before ReInit and
		/// LoadFile, because both use the controls.
		/// </summary>
		public SaisieChgPrix( Entete myEntete )
		{
			if( myEntete == null )
			{
				throw new Exception( "Err. Param : Entete ne peut pas être nul!" );
			}

			if( myEntete.NomEntete == "" )
			{
				throw new Exception( "Err. Param : Entete n'a pas été créé!" );
			}
			_myEntete = myEntete;

			InitializeComponent();
			AssumeCreation();

            labelTitre.Text = string.Format("Saisie des {0}", _myEntete.GetPublicLibelle());

            ReInit();
            this.Text = "Changements de prix";
            LoadFile();
            ActiveControl = AutoKeyBoardTextBoxCArt;
            AutoKeyBoardTextBoxCArt.KeyPress += new KeyPressEventHandler(AutoKeyBoardTextBoxCArt_KeyPress);
            AutoKeyBoardTextBoxCArt.GotFocus += new EventHandler(AutoKeyBoardTextBoxCArt_GotFocus);
            AutoKeyBoardTextBoxCArt.LostFocus += new EventHandler(AutoKeyBoardTextBoxCArt_LostFocus);
            textBoxPVU.KeyPress += new KeyPressEventHandler(TextBoxPVU_KeyPress);
            this.Closing += new CancelEventHandler(SaisieChgPrix_Closing);

            ChooseScan();
		}


        /// <summary>
        /// Strips every double quote, splits the line on ';' and keeps the first two fields, so
        /// "\"3012345678901\";\"12,50\"" becomes the row 3012345678901 / 12,50. Lines with fewer
        /// than two fields are skipped. On an error, a message is shown and the rows read so far
        /// stay in the list.
        /// </summary>
        void LoadFile()
        {
            try
            {
                System.IO.StreamReader sr = new System.IO.StreamReader(codes_file);
                string lineOfText;

                while ((lineOfText = sr.ReadLine()) != null)
                {
                    string[] tab = lineOfText.Replace("\"", "").Split(';');
                    if (tab.Length > 1)
                        listViewChgPrix.Items.Add(new ListViewItem(new string[2] {tab[0], tab[1]}));
                }
                sr.Close();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Erreur rencontrée lors du chargement du fichier !");
            }
        }

 
        /// <summary>
        /// Overwrites codes_file with every row in list order, quoting both fields so that LoadFile
        /// can read them back.
        /// </summary>
        void SaveFile()
        {
            try
            {
                System.IO.StreamWriter sw = new System.IO.StreamWriter(codes_file);
                foreach (ListViewItem item in listViewChgPrix.Items)
                {
                    sw.WriteLine("\"" + item.SubItems[0].Text + "\";\"" + item.SubItems[1].Text + "\"");
                }
                sw.Close();

            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Erreur rencontrée lors de la sauvegarde des ventes dans le fichier !");
            }
        }

        public override bool CheckExistingEAN(string code_ean)
        {
            return base.CheckExistingEAN(code_ean);
        }

        /// <summary>
        /// Does nothing when the code box is empty. The price is only checked to be numeric when
        /// automatic mode is off, because in that mode the disabled box keeps a price that was
        /// already entered.
        /// </summary>
        void AddElement()
        {
            if (AutoKeyBoardTextBoxCArt.TextLength > 0)
            {
                // A code longer than 13 characters is rejected at once. The check-key test runs
                // only when bKeyCheck is set, and || skips it for codes that are too long.
                if (AutoKeyBoardTextBoxCArt.TextLength > 13 ||
                    (Parametres.bKeyCheck && !GFRecordEan.CheckKey(AutoKeyBoardTextBoxCArt.Text)))
                {
                    DisplayError("Le code EAN n'est pas valide !");
                    AutoKeyBoardTextBoxCArt.Focus();
                    AutoKeyBoardTextBoxCArt.SelectAll();
                    return;
                }
                if (Parametres.bCheckExistEAN)
                {
                    if (System.IO.File.Exists(Parametres.ListEANFile))
                    {
                        // A code missing from the EAN list only beeps, using _ErrorBeep if
                        // Sound.Beep throws. The method goes on, so the code is still added.
                        if (!CheckExistingEAN(AutoKeyBoardTextBoxCArt.Text))
                        {
                            try
                            {
                                Sound.Beep();
                            }
                            catch
                            {
                                _ErrorBeep.Beep(500, 4000);
                            }
                            AutoKeyBoardTextBoxCArt.Focus();
                        }
                    }
                }
                if (!checkBoxPrixAuto.Checked)
                {
                    if (!Parametres.IsNumeric(textBoxPVU.Text))
                    {
                        DisplayError("Le prix saisi n'est pas un nombre !");
                        textBoxPVU.Focus();
                        textBoxPVU.SelectAll();
                        return;
                    }
                }

                GFRecordEan record = new GFRecordEan();
                record.Ean = AutoKeyBoardTextBoxCArt.Text;
                // The focused row is removed first, and the edited row is then appended at the end
                // of the list instead of staying in its old place.
                if (_modif_on)
                {
                    listViewChgPrix.Items.Remove(listViewChgPrix.Items[listViewChgPrix.FocusedItem.Index]);
                }

                // In automatic price mode the price box is disabled but keeps its last value, so
                // the fixed price is reused for each code. '.' and ',' are both read as the decimal
                // separator, as IsNumeric accepts them. F2 always gives two decimals: 12.5 becomes
                // "12.50", with the current culture's decimal separator.
                string ch_prix = string.Format("{0:F2}", Convert.ToDecimal(textBoxPVU.Text.Replace(',', '.'), System.Globalization.CultureInfo.InvariantCulture));
                // The list stores record.EanFormatted rather than the raw text that was typed or
                // scanned.
                listViewChgPrix.Items.Add(
                    new ListViewItem(new string[2] { record.EanFormatted, ch_prix }));
                ReInit();
            }
        }

        /// <summary>
        /// Keeps the price while automatic mode is on, so the next code reuses it.
        /// </summary>
        void ReInit()
        {
            _modif_on = false;
            AutoKeyBoardTextBoxCArt.Text = "";
            AutoKeyBoardTextBoxCArt.Focus();

            if (!checkBoxPrixAuto.Checked)
                textBoxPVU.Text = "";
        }


		private void buttonAjouter_Click(object sender, System.EventArgs e)
		{
            AddElement();
		}

		/// <summary>
		/// Modify and Delete are enabled only when a row is selected. The menu opens at a quarter
		/// of the width and a third of the height, so at 240x320 it opens at (60, 106).
		/// </summary>
		private void buttonOptions_Click(object sender, System.EventArgs e)
		{
			if( listViewChgPrix.SelectedIndices.Count>0 )
			{
				menuItemDelete.Enabled = true;
				menuItemModify.Enabled = true;
			}
			else
			{
				menuItemDelete.Enabled = false;
				menuItemModify.Enabled = false;
			}

			contextMenuCodes.Show(this, new Point( this.Width/4, this.Height/3 ));
		}

		private void buttonFermer_Click(object sender, System.EventArgs e)
		{
			this.Close();
		}

		/// <summary>
		/// Copies the focused row into both boxes and sets _modif_on, so the next add replaces that
		/// row.
		/// </summary>
		private void menuItemModify_Click(object sender, System.EventArgs e)
		{
            if (listViewChgPrix.SelectedIndices.Count > 0)
			{
				_modif_on = true;
                AutoKeyBoardTextBoxCArt.Text = listViewChgPrix.Items[listViewChgPrix.FocusedItem.Index].SubItems[0].Text;
                textBoxPVU.Text = listViewChgPrix.Items[listViewChgPrix.FocusedItem.Index].SubItems[1].Text;
				AutoKeyBoardTextBoxCArt.Focus();
				AutoKeyBoardTextBoxCArt.SelectAll();
			}
		}

		private void menuItemDelete_Click(object sender, System.EventArgs e)
		{
            if (listViewChgPrix.SelectedIndices.Count > 0)
			{
				listViewChgPrix.Items.Remove( listViewChgPrix.Items[listViewChgPrix.FocusedItem.Index] );
			}

			// Also runs when nothing is selected, which cancels a pending modify and clears the
			// boxes.
			ReInit();
		}

		private void menuItemModifE_Click(object sender, System.EventArgs e)
		{
			_myEntete.ShowDialog();
		}

		/// <summary>
		/// On Enter (char 13), automatic mode adds the row at once; otherwise focus moves to the
		/// price box.
		/// </summary>
		private void AutoKeyBoardTextBoxCArt_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
		{
			if( e.KeyChar == (char)13 )
			{
                if (checkBoxPrixAuto.Checked)
                    AddElement();
                else
				    textBoxPVU.Focus();
			}
		}

		private void TextBoxPVU_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
		{
            if (e.KeyChar == (char)13)
            {
                AddElement();
            }
		}

		private void SaisieChgPrix_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			SaveFile();
		}

		private void OButtonVisuelClavier_Click(object sender, System.EventArgs e)
		{
			// Turns the on-screen keyboard panel on or off.
			if( !inputPanel1.Enabled )
			{
				inputPanel1.Enabled = true;
			}
			else
			{
				inputPanel1.Enabled = false;
			}
		}

		private void checkBoxPrixAuto_CheckStateChanged(object sender, System.EventArgs e)
		{
			// Checking the box with an empty price unchecks it again, so there is always a price to
			// reuse in automatic mode.
			if( checkBoxPrixAuto.Checked && textBoxPVU.Text.Trim() == "")
			{
				DisplayError("Veuillez d'abord saisir un prix !");
				checkBoxPrixAuto.CheckState = CheckState.Unchecked;
				textBoxPVU.Focus();
				return;
			}

			// Unchecking enables the price box again, and ReInit then clears it so a new price
			// must be typed.
			if( checkBoxPrixAuto.Checked )
			{
				textBoxPVU.Enabled = false;
			}
			else
			{
				textBoxPVU.Enabled = true;
				ReInit();
			}
		}

		/// <summary>
		/// A read puts the barcode in the code box and moves focus to the price box, and the row is
		/// added only on Enter or Ajouter. Status and timeout events release the soft trigger, and
		/// an error clears the code box.
		/// </summary>
		protected override void scanner_notify( DLScannerEvent scannerEvent, DLScanner sender )
		{
			switch( scannerEvent )
			{
				case DLScannerEvent.read :
					AutoKeyBoardTextBoxCArt.Text = sender.BarcodeDataAsText;
					textBoxPVU.Focus();
					break;

				case DLScannerEvent.error :
					AutoKeyBoardTextBoxCArt.Text = "";
					break;

				case DLScannerEvent.status :
					sender.releaseSoftTrigger();
					break;

				case DLScannerEvent.timeout :
					sender.releaseSoftTrigger();
					break;

				default :
					break;
			}
		}

		/// <summary>
		/// The scanner is on only while the code box has focus, so scans always fill that box.
		/// </summary>
		private void AutoKeyBoardTextBoxCArt_GotFocus(object sender, EventArgs e)
		{
		    WhiteForm.EnableScanner();
		}

		private void AutoKeyBoardTextBoxCArt_LostFocus(object sender, EventArgs e)
		{
            WhiteForm.DisableScanner();
		}
	}
}
