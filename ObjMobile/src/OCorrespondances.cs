/*
 * A modal picker that lists the pairs of an OCorrespondanceTable in a two-column ListView, one row
 * per key in its added order. The dialog result starts as Cancel. Valider or opening the list's
 * context menu sets it to OK and copies the chosen row's code and label into Code and Libelle for
 * the caller to read after closing. Valider is enabled only while a row is selected, but the
 * context-menu path calls the same handler without that check.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using GFiles;

namespace ObjMobile
{
    public class OCorrespondances : WhiteForm
    {
        private System.ComponentModel.IContainer components;
        private ListView listView;
        private OButtonVisuel buttonValid;
        private Label labelTitre;
        private OButtonVisuel buttonAnnul;
        private ColumnHeader columnHeaderCode;
        private ColumnHeader columnHeaderLib;
        private ContextMenu contextMenuValidation;
        string _Code = "";
        string _Libelle = "";

        /// <summary>
        /// Propriété retournant le code sélectionné
        /// </summary>
        public string Code
        {
            get { return _Code; }
        }
        /// <summary>
        /// Propriété retournant le libellé sélectionné
        /// </summary>
        public string Libelle
        {
            get { return _Libelle; }
        }

        // Constructeur
        public OCorrespondances(string code, string Titre, OCorrespondanceTable corresp)
        {
            this.InitializeComponent();
            DialogResult = DialogResult.Cancel;
            this.Text = Titre;
            this.labelTitre.Text = Titre;
            // Kept as Code when the dialog is validated with no row selected; Libelle then stays
            // empty.
            _Code = code;
            
            buttonValid.Enabled = false;

            listView.SelectedIndexChanged += new EventHandler(listView_SelectedIndexChanged);
            foreach (object key in corresp.Sorted)
            {
                try
                {
                    // A key whose value is null makes ToString throw, and that row is left out of
                    // the list.
                    listView.Items.Add(new ListViewItem(new string[] { key.ToString(), corresp.ByHash[key].ToString() }));
                }
                catch { }
            }
        }

        private void buttonValid_Click(object sender, EventArgs e)
        {
            if (listView.SelectedIndices.Count > 0)
            {
                // Only the code is trimmed; the label is taken as displayed.
                _Code = listView.Items[listView.SelectedIndices[0]].Text.Trim();
                _Libelle = listView.Items[listView.SelectedIndices[0]].SubItems[1].Text;
            }
            DialogResult = DialogResult.OK;
            Close();
        }

        private void buttonAnnul_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }

        private void listView_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (listView.SelectedIndices.Count > 0)
            {
                buttonValid.Enabled = true;
            }
            else
            {
                buttonValid.Enabled = false;
            }
        }

        /// <summary>
        /// Opening the context menu, for example by tap-and-hold on the list, validates at once
        /// instead of showing any items. With no row selected the initial code is returned with OK.
        /// </summary>
        private void contextMenuValidation_Popup(object sender, EventArgs e)
        {
            buttonValid_Click(this, null);
        }


        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
                components.Dispose();
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.labelTitre = new Label();
            this.listView = new ListView();
            this.columnHeaderCode = new ColumnHeader();
            this.columnHeaderLib = new ColumnHeader();
            this.contextMenuValidation = new ContextMenu();
            this.buttonValid = new OButtonVisuel();
            this.buttonAnnul = new OButtonVisuel();
            this.SuspendLayout();

            // 
            // labelTitre
            // 
            this.labelTitre.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right)));
            this.labelTitre.Font = new Font("Tahoma", 9F, FontStyle.Bold);
            this.labelTitre.Location = new Point(8, 4);
            this.labelTitre.Name = "labelTitre";
            this.labelTitre.Size = new Size(220, 16);
            this.labelTitre.Text = "Liste...";
            this.labelTitre.TextAlign = ContentAlignment.TopCenter;

            // 
            // listView
            // 
            this.listView.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right)));
            this.listView.Columns.Add(this.columnHeaderCode);
            this.listView.Columns.Add(this.columnHeaderLib);
            this.listView.ContextMenu = this.contextMenuValidation;
            this.listView.FullRowSelect = true;
            this.listView.Location = new Point(8, 28);
            this.listView.Name = "listView";
            this.listView.Size = new Size(220, 196);
            this.listView.TabIndex = 0;
            this.listView.View = View.Details;

            // 
            // columnHeaderCode
            // 
            this.columnHeaderCode.Text = "Code";
            this.columnHeaderCode.Width = 60;

            // 
            // columnHeaderLib
            // 
            this.columnHeaderLib.Text = "Libellé";
            this.columnHeaderLib.Width = 150;

            // 
            // contextMenuValidation
            // 
            this.contextMenuValidation.Popup += new EventHandler(this.contextMenuValidation_Popup);

            // 
            // buttonValid
            // 
            this.buttonValid.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Right)));
            this.buttonValid.bWhiteStyle = false;
            this.buttonValid.Icone = null;
            this.buttonValid.InfoText = "";
            this.buttonValid.Location = new Point(160, 232);
            this.buttonValid.Name = "buttonValid";
            this.buttonValid.Size = new Size(68, 20);
            this.buttonValid.TabIndex = 2;
            this.buttonValid.Text = "Valider";
            this.buttonValid.Click += new EventHandler(this.buttonValid_Click);

            // 
            // buttonAnnul
            // 
            this.buttonAnnul.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Right)));
            this.buttonAnnul.bWhiteStyle = false;
            this.buttonAnnul.Icone = null;
            this.buttonAnnul.InfoText = "";
            this.buttonAnnul.Location = new Point(88, 232);
            this.buttonAnnul.Name = "buttonAnnul";
            this.buttonAnnul.Size = new Size(68, 20);
            this.buttonAnnul.TabIndex = 3;
            this.buttonAnnul.Text = "Annuler";
            this.buttonAnnul.Click += new EventHandler(this.buttonAnnul_Click);

            // 
            // OCorrespondances
            // 
            this.AutoScaleDimensions = new SizeF(96F, 96F);
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.BackColor = Color.White;
            this.ClientSize = new Size(240, 294);
            this.Controls.Add(this.listView);
            this.Controls.Add(this.labelTitre);
            this.Controls.Add(this.buttonValid);
            this.Controls.Add(this.buttonAnnul);
            this.MinimizeBox = false;
            this.Name = "OCorrespondances";
            this.Text = "Correspondance";
            this.ResumeLayout(false);
        }
    }   // class OCorrespondances
}   // namespace ObjMobile
