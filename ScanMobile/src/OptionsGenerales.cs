/*
 * Loads the stored settings from Parametres into the form's controls when it is built, lets the
 * user change them, and writes them all back when the form closes. The constructor fills the
 * colour panels and check boxes, then builds the storage list from a default entry plus one entry
 * per drive. The Closing handler copies each control back into Parametres and then saves. The
 * Fermer button only closes the form, which runs that same save.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using OpenNETCF.Windows.Forms;
using ObjMobile;

namespace ScanMobile
{
	/// <summary>
	/// Description résumée de OptionsGenerales.
	/// </summary>
	public class OptionsGenerales : ObjMobile.WhiteForm
	{
		/// <summary> 
		/// Variable nécessaire au concepteur.
		/// </summary>
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Label labelRepFichiers;
		private System.Windows.Forms.Label labelCoulCoupleMag;
		private System.Windows.Forms.Label labelCoulPrecomptage;
		/// <summary>
		/// The background of each of these three panels is the colour value itself: it is set from
		/// Parametres on load, changed by the colour picker, and read back on close.
		/// </summary>
		private System.Windows.Forms.Panel panelCoulCouplMag;
		private System.Windows.Forms.Panel panelCoulPrecompt;
		private System.Windows.Forms.Panel panelCoulPrecomptHighlight;
		private System.Windows.Forms.CheckBox checkBoxClavierAuto;
		private ObjMobile.OButtonVisuel boutonFermer;
		/// <summary>
		/// Holds only DirItem objects, which the Closing handler relies on when it casts the
		/// selection.
		/// </summary>
		private System.Windows.Forms.ComboBox comboBoxStock;
		private System.Windows.Forms.Label labelTitre;
		private System.Windows.Forms.CheckBox checkBoxDesactivePrecomptage;
		private System.Windows.Forms.CheckBox checkBoxForceQteUn;

		public OptionsGenerales()
		{
			// This must run first, because the lines below set properties on the controls it
			// creates.
			InitializeComponent();

			// These override the designer's black so the panels show the stored colours.
			this.panelCoulCouplMag.BackColor = Parametres.CouleurCoupleMag;
			this.panelCoulPrecompt.BackColor = Parametres.CouleurPrecompte;
			this.panelCoulPrecomptHighlight.BackColor = Parametres.CouleurPrecompteHighlight;
			this.checkBoxClavierAuto.Checked = Parametres.bClavierAuto;
			this.checkBoxDesactivePrecomptage.Checked = Parametres.bDesactivePrecomptage;
			this.checkBoxForceQteUn.Checked = Parametres.bForceQteUn;

			// Settings are saved on every close, including from the title bar, and closing is
			// never cancelled.
			this.Closing += new System.ComponentModel.CancelEventHandler(OptionsGenerales_Closing);
			// The default entry is added first and stays selected unless a drive's path matches
			// Rep_Files exactly. If several drives match, the last one wins.
			DirItem def = new DirItem("Stockage principal", Parametres.Rep_Files_Def);
			comboBoxStock.Items.Add(def);
			foreach ( OpenNETCF.IO.DriveInfo drive in OpenNETCF.IO.DriveInfo.GetDrives())
			{
				// The root name and Rep_Files_Name are joined as they are, with no separator added
				// between them.
				DirItem dir = new DirItem( drive.RootDirectory.Name, drive.RootDirectory.FullName+Parametres.Rep_Files_Name );
				comboBoxStock.Items.Add(dir);
				if (dir.Repertoire == Parametres.Rep_Files)
					def = dir;
			}
			// def is always one of the added items, so the list opens on either the default entry
			// or the last matching drive.
			comboBoxStock.SelectedItem = def;
		}

		/// <summary>
		/// All three colour panels share this handler, so sender is always the clicked Panel.
		/// Cancelling the dialog keeps the current colour.
		/// </summary>
		private void ChangeColorHandler( object sender, System.EventArgs e)
		{
			// A new dialog is created on each click, and its Color is not set from the panel
			// before it is shown.
			OpenNETCF.Windows.Forms.ColorDialog colorDialog = new OpenNETCF.Windows.Forms.ColorDialog();
			colorDialog.FullOpen = true;
			colorDialog.AllowFullOpen = true;
			colorDialog.AnyColor = true;
			if (colorDialog.ShowDialog() == DialogResult.OK)
			{
				((Panel)sender).BackColor = colorDialog.Color;
			}
		}
		
		private void OptionsGenerales_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// With nothing selected (index -1), the stored directory is left unchanged.
			if (comboBoxStock.SelectedIndex >= 0 )
			{
				DirItem dir = (DirItem) comboBoxStock.SelectedItem;
				Parametres.Rep_Files = dir.Repertoire;
			}
			// The values are read from the panel backgrounds, so a colour that was never changed
			// is written back exactly as it was loaded.
			Parametres.CouleurCoupleMag = this.panelCoulCouplMag.BackColor;
			Parametres.CouleurPrecompte = this.panelCoulPrecompt.BackColor;
			Parametres.CouleurPrecompteHighlight = this.panelCoulPrecomptHighlight.BackColor;
			if (this.checkBoxClavierAuto.Checked == true)
				Parametres.bClavierAuto = true;
			else 
				Parametres.bClavierAuto = false;
			Parametres.bDesactivePrecomptage = this.checkBoxDesactivePrecomptage.Checked;
			Parametres.bForceQteUn = this.checkBoxForceQteUn.Checked;
			// This runs last, so all the values above are written together.
			Parametres.SaveParams();
		}

		/// <summary>
		/// Closing here raises Closing, so the settings are saved on this path as well.
		/// </summary>
		private void boutonFermer_Click(object sender, System.EventArgs e)
		{
			this.Close();
		}

		/// <summary> 
		/// Nettoyage des ressources utilisées.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose (disposing);
		}


		#region Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.labelTitre = new System.Windows.Forms.Label();
			this.labelRepFichiers = new System.Windows.Forms.Label();
			this.labelCoulCoupleMag = new System.Windows.Forms.Label();
			this.labelCoulPrecomptage = new System.Windows.Forms.Label();
			this.panelCoulCouplMag = new System.Windows.Forms.Panel();
			this.panelCoulPrecompt = new System.Windows.Forms.Panel();
			this.panelCoulPrecomptHighlight = new System.Windows.Forms.Panel();
			this.checkBoxClavierAuto = new System.Windows.Forms.CheckBox();
			this.comboBoxStock = new System.Windows.Forms.ComboBox();
			this.boutonFermer = new ObjMobile.OButtonVisuel();
			this.checkBoxDesactivePrecomptage = new System.Windows.Forms.CheckBox();
			this.checkBoxForceQteUn = new System.Windows.Forms.CheckBox();
			this.SuspendLayout();
			// 
			// labelTitre
			// 
			this.labelTitre.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold);
			this.labelTitre.Location = new System.Drawing.Point(8, 8);
			this.labelTitre.Name = "labelTitre";
			this.labelTitre.Size = new System.Drawing.Size(224, 16);
			this.labelTitre.Text = "Paramètres généraux";
			this.labelTitre.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			// 
			// labelRepFichiers
			// 
			this.labelRepFichiers.Location = new System.Drawing.Point(12, 44);
			this.labelRepFichiers.Name = "labelRepFichiers";
			this.labelRepFichiers.Size = new System.Drawing.Size(204, 16);
			this.labelRepFichiers.Text = "Supports de stockage des fichiers";
			// 
			// labelCoulCoupleMag
			// 
			this.labelCoulCoupleMag.Location = new System.Drawing.Point(12, 92);
			this.labelCoulCoupleMag.Name = "labelCoulCoupleMag";
			this.labelCoulCoupleMag.Size = new System.Drawing.Size(208, 16);
			this.labelCoulCoupleMag.Text = "Couleur des magasins dans la liste";
			//
			// labelCoulPrecomptage
			//
			this.labelCoulPrecomptage.Location = new System.Drawing.Point(12, 132);
			this.labelCoulPrecomptage.Name = "labelCoulPrecomptage";
			this.labelCoulPrecomptage.Size = new System.Drawing.Size(208, 16);
			this.labelCoulPrecomptage.Text = "Couleur des articles précomptés";
			//
			// panelCoulCouplMag
			// 
			this.panelCoulCouplMag.BackColor = System.Drawing.Color.Black;
			this.panelCoulCouplMag.Location = new System.Drawing.Point(32, 108);
			this.panelCoulCouplMag.Name = "panelCoulCouplMag";
			this.panelCoulCouplMag.Size = new System.Drawing.Size(60, 20);
			this.panelCoulCouplMag.Click+=new EventHandler(this.ChangeColorHandler);
			//
			// panelCoulPrecompt
			//
			this.panelCoulPrecompt.BackColor = System.Drawing.Color.Black;
			this.panelCoulPrecompt.Location = new System.Drawing.Point(32, 148);
			this.panelCoulPrecompt.Name = "panelCoulPrecompt";
			this.panelCoulPrecompt.Size = new System.Drawing.Size(60, 20);
			this.panelCoulPrecompt.Click+=new EventHandler(this.ChangeColorHandler);
			//
			// panelCoulPrecomptHighlight
			//
			this.panelCoulPrecomptHighlight.BackColor = System.Drawing.Color.Black;
			this.panelCoulPrecomptHighlight.Location = new System.Drawing.Point(124, 148);
			this.panelCoulPrecomptHighlight.Name = "panelCoulPrecomptHighlight";
			this.panelCoulPrecomptHighlight.Size = new System.Drawing.Size(60, 20);
			this.panelCoulPrecomptHighlight.Click+=new EventHandler(this.ChangeColorHandler);
			//
			// checkBoxClavierAuto
			//
			this.checkBoxClavierAuto.Location = new System.Drawing.Point(12, 192);
			this.checkBoxClavierAuto.Name = "checkBoxClavierAuto";
			this.checkBoxClavierAuto.Size = new System.Drawing.Size(216, 16);
			this.checkBoxClavierAuto.TabIndex = 1;
			this.checkBoxClavierAuto.Text = "Clavier automatique";
			// 
			// comboBoxStock
			// 
			this.comboBoxStock.Location = new System.Drawing.Point(12, 60);
			this.comboBoxStock.Name = "comboBoxStock";
			this.comboBoxStock.Size = new System.Drawing.Size(208, 22);
			this.comboBoxStock.TabIndex = 0;
			// 
			// boutonFermer
			// 
			this.boutonFermer.Location = new System.Drawing.Point(156, 279);
			this.boutonFermer.Name = "boutonFermer";
			this.boutonFermer.Size = new System.Drawing.Size(64, 20);
			this.boutonFermer.TabIndex = 9;
			this.boutonFermer.Text = "Fermer";
			this.boutonFermer.Click += new System.EventHandler(this.boutonFermer_Click);
			//
			// checkBoxDesactivePrecomptage
			//
			this.checkBoxDesactivePrecomptage.Location = new System.Drawing.Point(12, 214);
			this.checkBoxDesactivePrecomptage.Name = "checkBoxDesactivePrecomptage";
			this.checkBoxDesactivePrecomptage.Size = new System.Drawing.Size(216, 16);
			this.checkBoxDesactivePrecomptage.TabIndex = 10;
			this.checkBoxDesactivePrecomptage.Text = "Désativer le précomtage";
			//
			// checkBoxForceQteUn
			//
			this.checkBoxForceQteUn.Location = new System.Drawing.Point(12, 236);
			this.checkBoxForceQteUn.Name = "checkBoxForceQteUn";
			this.checkBoxForceQteUn.Size = new System.Drawing.Size(216, 16);
			this.checkBoxForceQteUn.TabIndex = 11;
			this.checkBoxForceQteUn.Text = "Forcer la quantité à UN";
			//
			// OptionsGenerales
			//
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.BackColor = System.Drawing.Color.White;
			this.ClientSize = new System.Drawing.Size(240, 320);
			this.Controls.Add(checkBoxForceQteUn);
			this.Controls.Add(checkBoxDesactivePrecomptage);
			this.Controls.Add(comboBoxStock);
			this.Controls.Add(checkBoxClavierAuto);
			this.Controls.Add(panelCoulPrecomptHighlight);
			this.Controls.Add(panelCoulPrecompt);
			this.Controls.Add(panelCoulCouplMag);
			this.Controls.Add(labelCoulPrecomptage);
			this.Controls.Add(labelCoulCoupleMag);
			this.Controls.Add(labelRepFichiers);
			this.Controls.Add(labelTitre);
			this.Controls.Add(boutonFermer);
			this.Location = new System.Drawing.Point(0, 0);
			this.MinimizeBox = false;
			this.Name = "OptionsGenerales";
			this.Text = "Options générales";
			this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
			this.ResumeLayout(false);
		}
		#endregion

	}

	/// <summary>
	/// Pairs a label shown in the storage list with the directory it stands for.
	/// </summary>
	public class DirItem 
	{
		/// <summary>
		/// Both fields start as empty strings rather than null, so an item made with the
		/// parameterless constructor has no label text and no path.
		/// </summary>
		private string _nom="";
		public string Nom { get { return _nom; } set { _nom = value;} }
		private string _rep="";
		public string Repertoire { get { return _rep; } set { _rep = value;} }

		public DirItem ()
		{
		}

		/// <summary>
		/// Both values are stored exactly as given, with no check for null.
		/// </summary>
		public DirItem ( string nom, string rep)
		{
			_nom = nom;
			_rep = rep;
		}
		/// <summary>
		/// The combo box shows this text, so only Nom is visible to the user.
		/// </summary>
		public override string ToString()
		{
			return _nom;
		}
	}
}
