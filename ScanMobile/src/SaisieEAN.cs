/*
 * Runs a data-entry form for article barcodes on a Windows CE terminal with a Datalogic scanner.
 * Codes arrive from the scanner or the keyboard, are checked, and are stored as GFRecordEan rows
 * in an OListe that is built over codes_file and sits where the hidden panelListe is placed. An
 * optional pre-count mode hands the same list to a Precomptage object, which counts new entries
 * against a target and colours them. For transfer headers, a store-pair record is added whenever
 * the header reports a change. The quantity field is either fixed at 1 (auto mode) or typed by
 * hand before Enter or Ajouter commits the entry.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.IO;
using System.Runtime.InteropServices;
using datalogic.pdc;

namespace ScanMobile {
	public class SaisieEAN : Saisie {
		/// <summary>
		/// Full scale of one channel for the waveOut volume calls below, where each channel of the
		/// volume value takes 16 bits.
		/// </summary>
		public const int VolumeMax = 65535;
		private System.ComponentModel.IContainer components;

		private ObjMobile.OListe ListePanel;
		private ObjMobile.OButtonVisuel OButtonVisuelAjout;
		private ObjMobile.OButtonVisuel OButtonVisuelPopUp;
		private ObjMobile.OButtonVisuel OButtonVisuelFermer;
		private ObjMobile.OAppelClavier OButtonVisuelClavier;
		private ObjMobile.AutoKeyBoardTextBox AutoKeyBoardTextBoxCArt;
		private ObjMobile.AutoKeyBoardNumBox numericUpDownQte;
		private System.Windows.Forms.Label labelQteSaisie;
		private System.Windows.Forms.Label labelCArt;
		private System.Windows.Forms.Label labelQte;
		private System.Windows.Forms.CheckBox checkBoxQteAuto;

		private System.Windows.Forms.CheckBox checkBoxPrecomptage;
		private System.Windows.Forms.Label labelPrecomptage;
		private System.Windows.Forms.Panel panelSepar;
		private System.Windows.Forms.Label labelSLash;
		private System.Windows.Forms.Panel panelSep2;
		private System.Windows.Forms.Panel panelListe;
		private System.Windows.Forms.NumericUpDown nUP_MaxPrecomptage;
		private Precomptage Precompteur;

		[System.Runtime.InteropServices.DllImport("coredll.dll")]
		public static extern int waveOutGetVolume( IntPtr hwo, out uint dwVolume) ;
		[System.Runtime.InteropServices.DllImport("coredll.dll")]
		public static extern int waveOutSetVolume( IntPtr hwo, uint dwVolume) ;

		/// <summary>
		/// Disposes the designer container only on an explicit dispose, then lets the base form
		/// release its own resources.
		/// </summary>
		protected override void Dispose( bool disposing ) {
			if( disposing ) {
				if(components != null) {
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		/// <summary>
		/// Lays out a 240x320 screen; panelListe only reserves the list area and stays hidden, and
		/// the pre-count counter, slash and target field stay hidden until pre-count starts.
		/// </summary>
		private void InitializeComponent()
		{
			this.OButtonVisuelAjout = new ObjMobile.OButtonVisuel();
			this.OButtonVisuelPopUp = new ObjMobile.OButtonVisuel();
			this.OButtonVisuelFermer = new ObjMobile.OButtonVisuel();
			this.OButtonVisuelClavier = new ObjMobile.OAppelClavier();
			this.AutoKeyBoardTextBoxCArt = new ObjMobile.AutoKeyBoardTextBox();
			this.labelQteSaisie = new System.Windows.Forms.Label();
			this.labelCArt = new System.Windows.Forms.Label();
			this.labelQte = new System.Windows.Forms.Label();
			this.checkBoxQteAuto = new System.Windows.Forms.CheckBox();
			this.numericUpDownQte = new ObjMobile.AutoKeyBoardNumBox();
			this.checkBoxPrecomptage = new System.Windows.Forms.CheckBox();
			this.labelPrecomptage = new System.Windows.Forms.Label();
			this.panelSepar = new System.Windows.Forms.Panel();
			this.panelSep2 = new System.Windows.Forms.Panel();
			this.nUP_MaxPrecomptage = new System.Windows.Forms.NumericUpDown();
			this.labelSLash = new System.Windows.Forms.Label();
			this.panelListe = new System.Windows.Forms.Panel();
			this.SuspendLayout();
			// 
			// OButtonVisuelAjout
			// 
			this.OButtonVisuelAjout.Location = new System.Drawing.Point(156, 191);
			this.OButtonVisuelAjout.Name = "OButtonVisuelAjout";
			this.OButtonVisuelAjout.Size = new System.Drawing.Size(68, 20);
			this.OButtonVisuelAjout.TabIndex = 10;
			this.OButtonVisuelAjout.Text = "Ajouter";
			this.OButtonVisuelAjout.Click += new System.EventHandler(this.OButtonVisuelAjout_Click);
			// 
			// OButtonVisuelPopUp
			// 
			this.OButtonVisuelPopUp.Location = new System.Drawing.Point(93, 191);
			this.OButtonVisuelPopUp.Name = "OButtonVisuelPopUp";
			this.OButtonVisuelPopUp.Size = new System.Drawing.Size(59, 20);
			this.OButtonVisuelPopUp.TabIndex = 1;
			this.OButtonVisuelPopUp.Text = "Options";
			this.OButtonVisuelPopUp.Click += new System.EventHandler(this.OButtonVisuelPopUp_Click);
			// 
			// OButtonVisuelFermer
			// 
			this.OButtonVisuelFermer.Location = new System.Drawing.Point(156, 219);
			this.OButtonVisuelFermer.Name = "OButtonVisuelFermer";
			this.OButtonVisuelFermer.Size = new System.Drawing.Size(68, 20);
			this.OButtonVisuelFermer.TabIndex = 0;
			this.OButtonVisuelFermer.Text = "Fermer";
			this.OButtonVisuelFermer.Click += new System.EventHandler(this.OButtonVisuelFermer_Click);
			// 
			// OButtonVisuelClavier
			// 
			this.OButtonVisuelClavier.Location = new System.Drawing.Point(8, 219);
			this.OButtonVisuelClavier.Name = "OButtonVisuelClavier";
			this.OButtonVisuelClavier.Size = new System.Drawing.Size(26, 20);
			this.OButtonVisuelClavier.TabIndex = 2;
			this.OButtonVisuelClavier.Click += new System.EventHandler(this.OButtonVisuelClavier_Click);
			// 
			// AutoKeyBoardTextBoxCArt
			// 
			this.AutoKeyBoardTextBoxCArt.Location = new System.Drawing.Point(8, 164);
			this.AutoKeyBoardTextBoxCArt.Name = "AutoKeyBoardTextBoxCArt";
			this.AutoKeyBoardTextBoxCArt.Size = new System.Drawing.Size(144, 20);
			this.AutoKeyBoardTextBoxCArt.TabIndex = 13;
			// 
			// labelQteSaisie
			// 
			this.labelQteSaisie.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			this.labelQteSaisie.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold);
			this.labelQteSaisie.Location = new System.Drawing.Point(8, 6);
			this.labelQteSaisie.Name = "labelQteSaisie";
			this.labelQteSaisie.Size = new System.Drawing.Size(222, 16);
			this.labelQteSaisie.Text = "Saisie des codes articles";
			this.labelQteSaisie.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			// 
			// labelCArt
			// 
			this.labelCArt.Location = new System.Drawing.Point(8, 148);
			this.labelCArt.Name = "labelCArt";
			this.labelCArt.Size = new System.Drawing.Size(72, 16);
			this.labelCArt.Text = "Code article";
			// 
			// labelQte
			// 
			this.labelQte.Location = new System.Drawing.Point(156, 148);
			this.labelQte.Name = "labelQte";
			this.labelQte.Size = new System.Drawing.Size(64, 16);
			this.labelQte.Text = "Quantité";
			// 
			// checkBoxQteAuto
			// 
			this.checkBoxQteAuto.Checked = true;
			this.checkBoxQteAuto.CheckState = System.Windows.Forms.CheckState.Checked;
			this.checkBoxQteAuto.Location = new System.Drawing.Point(8, 189);
			this.checkBoxQteAuto.Name = "checkBoxQteAuto";
			this.checkBoxQteAuto.Size = new System.Drawing.Size(82, 24);
			this.checkBoxQteAuto.TabIndex = 11;
			this.checkBoxQteAuto.Text = "Qté. Auto.";
			this.checkBoxQteAuto.CheckStateChanged += new System.EventHandler(this.checkBoxQteAuto_CheckStateChanged);
			// 
			// numericUpDownQte
			// 
			this.numericUpDownQte.Location = new System.Drawing.Point(156, 164);
			this.numericUpDownQte.Maximum = new decimal(new int[] {999, 0, 0, 0});
			this.numericUpDownQte.Name = "numericUpDownQte";
			this.numericUpDownQte.Size = new System.Drawing.Size(68, 20);
			this.numericUpDownQte.TabIndex = 9;
			this.numericUpDownQte.Value = new decimal(new int[] {1, 0, 0, 0});
			// 
			// checkBoxPrecomptage
			// 
			this.checkBoxPrecomptage.Location = new System.Drawing.Point(8, 30);
			this.checkBoxPrecomptage.Name = "checkBoxPrecomptage";
			this.checkBoxPrecomptage.Size = new System.Drawing.Size(104, 16);
			this.checkBoxPrecomptage.TabIndex = 8;
			this.checkBoxPrecomptage.Text = "Précomptage : ";
			this.checkBoxPrecomptage.CheckStateChanged += new System.EventHandler(this.checkBoxPrecomptage_CheckStateChanged);
			// 
			// labelPrecomptage
			// 
			this.labelPrecomptage.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold);
			this.labelPrecomptage.ForeColor = System.Drawing.Color.RoyalBlue;
			this.labelPrecomptage.Location = new System.Drawing.Point(112, 31);
			this.labelPrecomptage.Name = "labelPrecomptage";
			this.labelPrecomptage.Size = new System.Drawing.Size(40, 16);
			this.labelPrecomptage.Text = "###";
			this.labelPrecomptage.TextAlign = System.Drawing.ContentAlignment.TopRight;
			this.labelPrecomptage.Visible = false;
			// 
			// panelSepar
			// 
			this.panelSepar.BackColor = System.Drawing.SystemColors.ControlDarkDark;
			this.panelSepar.Location = new System.Drawing.Point(8, 24);
			this.panelSepar.Name = "panelSepar";
			this.panelSepar.Size = new System.Drawing.Size(216, 1);
			// 
			// panelSep2
			// 
			this.panelSep2.BackColor = System.Drawing.SystemColors.ControlDarkDark;
			this.panelSep2.Location = new System.Drawing.Point(8, 50);
			this.panelSep2.Name = "panelSep2";
			this.panelSep2.Size = new System.Drawing.Size(216, 1);
			// 
			// nUP_MaxPrecomptage
			// 
			this.nUP_MaxPrecomptage.Location = new System.Drawing.Point(168, 28);
			this.nUP_MaxPrecomptage.Maximum = new decimal(new int[] {999, 0, 0, 0});
			this.nUP_MaxPrecomptage.Name = "nUP_MaxPrecomptage";
			this.nUP_MaxPrecomptage.Size = new System.Drawing.Size(56, 22);
			this.nUP_MaxPrecomptage.TabIndex = 5;
			this.nUP_MaxPrecomptage.Visible = false;
			this.nUP_MaxPrecomptage.LostFocus += new System.EventHandler(this.nUP_MaxPrecomptage_LostFocus);
			this.nUP_MaxPrecomptage.ValueChanged += new System.EventHandler(this.nUP_MaxPrecomptage_ValueChanged);
			// 
			// labelSLash
			// 
			this.labelSLash.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold);
			this.labelSLash.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
			this.labelSLash.Location = new System.Drawing.Point(152, 31);
			this.labelSLash.Name = "labelSLash";
			this.labelSLash.Size = new System.Drawing.Size(8, 16);
			this.labelSLash.Text = "/";
			this.labelSLash.Visible = false;
			// 
			// panelListe
			// 
			this.panelListe.BackColor = System.Drawing.Color.WhiteSmoke;
			this.panelListe.Location = new System.Drawing.Point(8, 54);
			this.panelListe.Name = "panelListe";
			this.panelListe.Size = new System.Drawing.Size(216, 94);
			this.panelListe.Visible = false;
			// 
			// testsaisie
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.ClientSize = new System.Drawing.Size(240, 320);
			this.Controls.Add(this.OButtonVisuelFermer);
			this.Controls.Add(this.OButtonVisuelPopUp);
			this.Controls.Add(this.OButtonVisuelClavier);
			this.Controls.Add(this.panelListe);
			this.Controls.Add(this.labelSLash);
			this.Controls.Add(this.nUP_MaxPrecomptage);
			this.Controls.Add(this.panelSepar);
			this.Controls.Add(this.labelPrecomptage);
			this.Controls.Add(this.checkBoxPrecomptage);
			this.Controls.Add(this.numericUpDownQte);
			this.Controls.Add(this.OButtonVisuelAjout);
			this.Controls.Add(this.checkBoxQteAuto);
			this.Controls.Add(this.labelQte);
			this.Controls.Add(this.AutoKeyBoardTextBoxCArt);
			this.Controls.Add(this.labelCArt);
			this.Controls.Add(this.labelQteSaisie);
			this.Controls.Add(this.panelSep2);
			this.Location = new System.Drawing.Point(0, 0);
			this.MinimizeBox = false;
			this.Name = "testsaisie";
			this.Text = "Saisie des codes barres";
			this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
			this.ResumeLayout(false);

		}

		/// <summary>
		/// Builds the form for a given header and throws if the header is null or its NomEntete is
		/// empty.
		/// </summary>
		public SaisieEAN(Entete myEntete) {
			if (myEntete == null)
				throw new Exception("Err. Param : Entete ne peut pas être nul!");

			if (myEntete.NomEntete == "")
				throw new Exception("Err. Param : Entete n'a pas été créé!");
			
			_myEntete = myEntete;
			// The controls exist only after this call, so EnableQte, ActiveControl and the event
			// hookups must follow it.
			InitializeComponent();

			EnableQte(false);
			ActiveControl = AutoKeyBoardTextBoxCArt;
			AssumeCreation();

			AutoKeyBoardTextBoxCArt.KeyPress+=new KeyPressEventHandler(this.Saisie_KeyPress);
			AutoKeyBoardTextBoxCArt.GotFocus+=new EventHandler(this.AutoKeyBoardTextBoxCArt_GotFocus);
			AutoKeyBoardTextBoxCArt.LostFocus+=new EventHandler(this.AutoKeyBoardTextBoxCArt_LostFocus);
			numericUpDownQte.KeyPress+=new KeyPressEventHandler(this.numericUpDownQte_KeyPress);
			checkBoxQteAuto.KeyPress+=new KeyPressEventHandler(this.checkBoxQteAuto_KeyPress);

			// The list takes the size and position of the placeholder panel and reads and writes
			// codes_file; it must exist before UpdateCoupleTransfert, which adds records to it.
			ListePanel = new ObjMobile.OListe(panelListe.Bounds.Width, panelListe.Bounds.Height, codes_file);
			this.ListePanel.Bounds = panelListe.Bounds;
			this.ListePanel.BeforeModify+=new ObjMobile.GFRecordEventHandler(this.ListePanel_EvModif);
			ListePanel.ShowStats+=new ObjMobile.StatsEventHandler(ListePanel_EvStats);
			ListePanel.PaintElement +=new ObjMobile.OListePaintRecordEventHandler(ListePanel_PaintElement);
			ListePanel.ModifEntete+=new ObjMobile.ModifEnteteEventHandler(ListePanel_ModifEntete);
			this.Controls.Add(this.ListePanel);

			labelQteSaisie.Text = String.Format("Saisie des {0}", _myEntete.GetPublicLibelle());
			// When bDesactivePrecomptage is set, pre-count cannot be started from this screen.
			if (ObjMobile.Parametres.bDesactivePrecomptage) {
				checkBoxPrecomptage.Enabled = false;
			}
			UpdateCoupleTransfert();
			ChooseScan();

		}

		/// <summary>
		///  Gestion des Mags
		/// </summary>
		protected void UpdateCoupleTransfert() {
			// Only transfer headers get a store-pair row, and only when bModified is set; clearing
			// the flag afterwards means a later call, such as after the header is edited, adds a
			// row only if the header changed again.
			if (_myEntete is EnteteTransfert) {
				try {
					EnteteTransfert myCurrentEntete = (EnteteTransfert) _myEntete;
					// on ajoute le couple de mag
					if (myCurrentEntete.bModified) {
						GFiles.GFRecordCoupleMag myRecord = new GFiles.GFRecordCoupleMag();
						myRecord.MagDeb = myCurrentEntete.MagDeb;
						myRecord.MagCred = myCurrentEntete.MagCred;
						ListePanel.Add(myRecord);
						myCurrentEntete.bModified = false;
					}
				} catch (Exception ex) {
					// Any failure is rethrown with a prefix, keeping the first exception as the
					// inner one.
					throw new Exception("Err. MaJ Mag/Transfert : " + ex.Message, ex);
				}
			}
		}

		/// <summary>
		/// Opens a modal editor that matches the record type; records of any other type are
		/// ignored.
		/// </summary>
		private void ListePanel_EvModif(int PosFile, GFiles.GFRecord record) {
			Form myFormModify = null;
			if (record is GFiles.GFRecordEan) {
				myFormModify = new ModifEan((GFiles.GFRecordEan)record); 
			} else if (record is GFiles.GFRecordCoupleMag) {
				myFormModify = new ModifCoupleMag((GFiles.GFRecordCoupleMag)record);
			}
			if (myFormModify!=null) {
				myFormModify.ShowDialog();
			}
		}

		private void ListePanel_EvStats(int qteSession, int qteTotale) {
			Stats myStats = new Stats(qteSession, qteTotale);
			myStats.ShowDialog();
		}
		
		private void OButtonVisuelPopUp_Click(object sender, System.EventArgs e) {
			ListePanel.DeclencheMenu();
		}

		private void checkBoxPrecomptage_CheckStateChanged(object sender, System.EventArgs e) {
			if (checkBoxPrecomptage.Checked) {
				// precomptage
				if (Precompteur == null) {
					// le bouton passe à vrai donc on debute
					nUP_MaxPrecomptage.Value = 1;
					// The target is set to 1 before the counter exists, so that ValueChanged does
					// nothing; the counter gets its target later from the field's ValueChanged or
					// LostFocus.
					Precompteur = new Precomptage(ListePanel);
					Precompteur.EvUpdateQte+=new EvUpdateQteEventHandler(this.Precompteur_EvUpdateQte);
					Precompteur.Commencer();
					nUP_MaxPrecomptage.Show();
					labelPrecomptage.Show();
					labelSLash.Show();
					nUP_MaxPrecomptage.Focus();
				}
			} else {
				// fin du précomptage
				if (Precompteur!=null) {
					// verif q°
					string prblm = "";
					// For example, 5 entered against 6 expected gives the message "Vous avez saisi
					// 5 articles au lieu de 6 attendus..."; with equal counts the dialog gets no
					// message.
					if (Precompteur.Qte != Precompteur.QteAttendue) {
						prblm = String.Format("Vous avez saisi {0} articles au lieu de {1} attendus...", Precompteur.Qte, Precompteur.QteAttendue);
					}
					// Quitter ? reprendre ?
					PrecomptageQueFaire QueFaire = new PrecomptageQueFaire(prblm);
					DialogResult myresponse = QueFaire.ShowDialog();
					// No re-checks the box, which re-enters this handler with the counter still
					// set, so counting simply goes on. Cancel erases the pre-counted records
					// first, and any other answer keeps them; in both cases the counter is stopped
					// and its controls are hidden.
					if (myresponse == DialogResult.No) {
						checkBoxPrecomptage.Checked = true;
					} else {
						if (myresponse == DialogResult.Cancel) {
							// on efface les enregistrements du précomptage !
							Precompteur.AnnulePrecompte();
						}
						Precompteur.Arreter();
						Precompteur=null;
						nUP_MaxPrecomptage.Hide();
						labelPrecomptage.Hide();
						labelSLash.Hide();
					}
				}
			}
			// Redraws the list so that rows leave or take on the pre-count colours.
			ListePanel.Refresh();
		}

		/// <summary>
		/// Colours the counter green when it matches the target, red when above it and blue when
		/// below it.
		/// </summary>
		private void Precompteur_EvUpdateQte(int OldQte, int NewQte, Precomptage Source) {
			if (Source.Qte == Source.QteAttendue) {
				labelPrecomptage.ForeColor = System.Drawing.Color.Green;
			} else if (Source.Qte > Source.QteAttendue) {
				labelPrecomptage.ForeColor = System.Drawing.Color.IndianRed;
			} else if (Source.Qte < Source.QteAttendue) {
				labelPrecomptage.ForeColor = System.Drawing.Color.RoyalBlue;
			}
			labelPrecomptage.Text = Source.Qte.ToString();
			// stoper le précomptage
			// Set through CheckState, which raises CheckStateChanged on every runtime.
			if ((Source.Qte >= Source.QteAttendue) && (OldQte < Source.QteAttendue)) {
				checkBoxPrecomptage.CheckState = CheckState.Unchecked;
			}
		}
		
		/// <summary>
		/// Sends each new target to the running counter; nothing happens when pre-count is off.
		/// </summary>
		private void nUP_MaxPrecomptage_ValueChanged(object sender, System.EventArgs e) {
			if (Precompteur!=null) {
				// on paramètre le précomptage
				Precompteur.SetComptageAttendu((int)nUP_MaxPrecomptage.Value);
			}
		}

		/// <summary>
		/// Draws EAN and store-pair rows itself and sets Ownerdraw to tell the list; for other
		/// record types Ownerdraw is left as passed in.
		/// </summary>
		private void ListePanel_PaintElement(ObjMobile.OListe source, GFiles.GFRecord record, int IndexRecord, bool IsSelected, System.Drawing.Graphics g, System.Drawing.Rectangle Bounds, ref bool Ownerdraw) {
			if (record is GFiles.GFRecordEan) {
				System.Drawing.Font f = new System.Drawing.Font("Arial", 8, System.Drawing.FontStyle.Regular);
				GFiles.GFRecordEan ean = (GFiles.GFRecordEan)record;
				// Splits the row at 65% of its width: with a width of 216 the divider is at x=140
				// and the quantity text starts at about 148.
				float largTotal = 0.65F;
				
				System.Drawing.Brush brushText = null;
				if (IsSelected) {
					// sélection
					g.FillRectangle(System.Drawing.SystemBrushes.Highlight, Bounds);
					// Rows that belong to the running pre-count use the configured pre-count
					// colours instead of the system text colours.
					if ((Precompteur !=null) && (Precompteur.AppartientAuPrecomptage(IndexRecord))) {
						brushText=new System.Drawing.SolidBrush(ObjMobile.Parametres.CouleurPrecompteHighlight);
					} else {
						brushText=new System.Drawing.SolidBrush(System.Drawing.SystemColors.HighlightText);
					}
				} else {
					// normal
					g.FillRectangle(System.Drawing.SystemBrushes.Window, Bounds);
					if ((Precompteur !=null) && (Precompteur.AppartientAuPrecomptage(IndexRecord))) {
						brushText=new System.Drawing.SolidBrush(ObjMobile.Parametres.CouleurPrecompte);
					} else {
						brushText=new System.Drawing.SolidBrush(System.Drawing.SystemColors.WindowText);
					}
				}

				g.DrawLine(System.Drawing.Pens.Gray, (int)(Bounds.Width*largTotal), Bounds.Y, (int)(Bounds.Width*largTotal), Bounds.Bottom-1);
				g.DrawString(ean.EanFormatted, f, brushText, Bounds.X + 32, Bounds.Y);
				g.DrawString(String.Format("Qté: {0}", ean.Qte), f, brushText, Bounds.Width*largTotal + 8, Bounds.Y);
				f.Dispose();
				brushText.Dispose();
				
				Ownerdraw = true;
			} else if (record is GFiles.GFRecordCoupleMag) {
				GFiles.GFRecordCoupleMag coupleMag = (GFiles.GFRecordCoupleMag)record;
				System.Drawing.Font f = new System.Drawing.Font("Arial", 8, System.Drawing.FontStyle.Bold);
				
				System.Drawing.Brush brushText = null;
				if (IsSelected) {
					// sélection
					g.FillRectangle(System.Drawing.SystemBrushes.Highlight, Bounds);
					brushText=new System.Drawing.SolidBrush(System.Drawing.SystemColors.HighlightText);
				} else {
					// normal
					g.FillRectangle(System.Drawing.SystemBrushes.Window, Bounds);
					brushText=new System.Drawing.SolidBrush(ObjMobile.Parametres.CouleurCoupleMag);
				}

				// The format places argument {1} (MagDeb) first and {0} (MagCred) second, so the
				// debit store is shown before the credit store.
				g.DrawString(String.Format("Mag. Déb : {1}, Mag. Créd. : {0}", coupleMag.MagCred, coupleMag.MagDeb), f, brushText, Bounds.X + 4, Bounds.Y);
				f.Dispose();
				brushText.Dispose();
				
				Ownerdraw = true;
			}
		}
		
		/// <summary>
		/// Enter in the code box adds the entry at once in auto mode; in manual mode it selects the
		/// quantity so it can be typed, and a second Enter there adds the entry.
		/// </summary>
		private void Saisie_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
		{
			if (e.KeyChar == 13) { // touche entrée
				if (checkBoxQteAuto.CheckState == CheckState.Unchecked) {
					numericUpDownQte.SelectAll();
				} else {
					AddElement();
				}
			}
		}
		
		private void numericUpDownQte_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
		{
			if (e.KeyChar == 13) { // touche entrée
				AddElement();
			}
		}
		
		private void checkBoxQteAuto_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
		{
			if (e.KeyChar == 13) { // touche entrée
				AddElement();
			}
		}
		
		private void ListePanel_ModifEntete(ObjMobile.OListe Source) {
			_myEntete.Init(_myEntete.NomEntete);
			_myEntete.ShowDialog();
			UpdateCoupleTransfert();
		}
		
		public override bool CheckExistingEAN(string code_ean) {
			return base.CheckExistingEAN(code_ean);
		}
		
		/// <summary>
		/// Does nothing when the code box is empty; otherwise it validates the code, stores a
		/// record with the current quantity, and resets the box and the quantity to 1 for the next
		/// entry.
		/// </summary>
		private void AddElement() {
			AutoKeyBoardTextBoxCArt.Focus();
			if (AutoKeyBoardTextBoxCArt.TextLength>0) {
				// verif du code Art
				if ((AutoKeyBoardTextBoxCArt.TextLength > 13) ||
					((ObjMobile.Parametres.bKeyCheck==true) && (!GFiles.GFRecordEan.CheckKey(AutoKeyBoardTextBoxCArt.Text)))) {
					DisplayError("Le code EAN n'est pas valide !");
					AutoKeyBoardTextBoxCArt.Focus();
					AutoKeyBoardTextBoxCArt.SelectAll();
					return;
				}
				if (ObjMobile.Parametres.bCheckExistEAN == true) {
					if (File.Exists(ObjMobile.Parametres.ListEANFile)) {
						// An unknown code only causes a beep, with _ErrorBeep as a fallback if the
						// Sound call throws; the entry is still added afterwards.
						if (!CheckExistingEAN(AutoKeyBoardTextBoxCArt.Text)) {
							// beep d'erreur
							try {
								ObjMobile.Sound.Beep();
							} catch {
								_ErrorBeep.Beep(500, 4000);
							}
							AutoKeyBoardTextBoxCArt.Focus();
						}
					}
				}
				// on ajoute E puis Q
				GFiles.GFRecordEan myRecord = new GFiles.GFRecordEan();
				// The quantity is at most 999, so it fits in the record's short field.
				myRecord.Qte = (short) numericUpDownQte.Value;
				myRecord.Ean = AutoKeyBoardTextBoxCArt.Text;
				ListePanel.Add(myRecord);
				AutoKeyBoardTextBoxCArt.Text = "";
				AutoKeyBoardTextBoxCArt.Focus();
				numericUpDownQte.Value = 1;
			}
		}

		private void OButtonVisuelAjout_Click(object sender, System.EventArgs e) {
			AddElement();
		}

		/// <summary>
		/// Auto mode locks the quantity at 1. Manual mode first checks the key of any code already
		/// typed; if that check fails, the error is shown and the quantity field stays disabled
		/// even though the box is unchecked.
		/// </summary>
		private void checkBoxQteAuto_CheckStateChanged(object sender, System.EventArgs e) {
			if (checkBoxQteAuto.CheckState == CheckState.Checked) {
				EnableQte(false);
				if (numericUpDownQte.Value != 1) {
					numericUpDownQte.Value = 1;
				}
			} else
				if (checkBoxQteAuto.CheckState == CheckState.Unchecked) {
				try {
					if (AutoKeyBoardTextBoxCArt.TextLength>0) {
						if ((ObjMobile.Parametres.bKeyCheck==true) && (! GFiles.GFRecordEan.CheckKey(AutoKeyBoardTextBoxCArt.Text))) {
							throw new Exception("Clé incorrecte");
						}
					} else {
						AutoKeyBoardTextBoxCArt.Focus();
					}
					EnableQte(true);
				} catch ( Exception e1 ) {
					MessageBox.Show(e1.Message, "Erreur!");
				}
			}
		}

		private void EnableCodeArt(bool actif) {
			AutoKeyBoardTextBoxCArt.Enabled = actif;
			labelCArt.Enabled = actif;
		}

		private void EnableQte(bool actif) {
			// When bForceQteUn is set, the quantity is locked to automatic whatever is asked.
			// Checking the box here fires CheckStateChanged again, which calls this method again;
			// the call is guarded by the Checked test.
			if (!ObjMobile.Parametres.bForceQteUn) {
				labelQte.Enabled = actif;
				numericUpDownQte.Enabled = actif;
			} else {
				// on passe en lecture seule et on met les valeurs à celles qui s'impose
				labelQte.Enabled = false;
				numericUpDownQte.Enabled = false;
				checkBoxQteAuto.Enabled = false;
				if(!checkBoxQteAuto.Checked) {
					checkBoxQteAuto.Checked = true;
				}
			}
		}

		/// <summary>
		/// Sends the target again when the field loses focus, in the same way as ValueChanged.
		/// </summary>
		private void nUP_MaxPrecomptage_LostFocus(object sender, System.EventArgs e) {
			if (Precompteur!=null) {
				Precompteur.SetComptageAttendu((int)nUP_MaxPrecomptage.Value);
			}
		}

		/// <summary>
		/// Switches inputPanel1 on or off.
		/// </summary>
		private void OButtonVisuelClavier_Click(object sender, System.EventArgs e) {
			if (!inputPanel1.Enabled) {
				inputPanel1.Enabled = true;
			} else {
				inputPanel1.Enabled = false;
			}
		}

		private void OButtonVisuelFermer_Click(object sender, System.EventArgs e) {
			this.Close();
		}

		/// <summary>
		/// A good read fills the code box and, in auto mode, adds the entry at once; in manual mode
		/// it waits for Enter or Ajouter. A bad read clears the box, and a timeout or an abort
		/// releases the soft trigger.
		/// </summary>
		protected override void scanner_notify(DLScannerEvent scannerEvent, DLScanner sender) {
			switch (scannerEvent) {
				case DLScannerEvent.GoodRead:
					AutoKeyBoardTextBoxCArt.Text = sender.BarcodeDataAsText;
					if (checkBoxQteAuto.Checked) {
						AddElement();
					}
					break;
				case DLScannerEvent.BadRead:
					AutoKeyBoardTextBoxCArt.Text = "";
					break;
				case DLScannerEvent.Timeout:
					sender.releaseSoftTrigger();
					break;
				case DLScannerEvent.Aborted:
					sender.releaseSoftTrigger();
					break;
			}
		}

		/// <summary>
		/// The scanner is enabled only while the code box has focus, so scans cannot land in the
		/// quantity field or other controls.
		/// </summary>
		private void AutoKeyBoardTextBoxCArt_GotFocus(object sender, System.EventArgs e) {
			ObjMobile.WhiteForm.EnableScanner();
		}

		private void AutoKeyBoardTextBoxCArt_LostFocus(object sender, System.EventArgs e) {
			ObjMobile.WhiteForm.DisableScanner();
		}
		
	}
}
