/*
 * Supplier entry control with a free text field and a "?" button that opens a pick list of
 * supplier names. The names come from the text file at Parametres.ListFournFile, one per line, and
 * are read into _ListeFournisseurs when the control is constructed. The click handler passes that
 * list to OSelectFournisseur and, on OK, copies the chosen name into the text field.
 * LibelleFournisseur reads and writes that same text, so typed and picked values end up in one
 * place.
 */
using System;

using System.Collections.Generic;
using System.Windows.Forms;

namespace ObjMobile
{
    public class AssistSaisieFournisseur : System.Windows.Forms.UserControl
    {
        #region Creation formulaire
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Label labelDesc;
        private OButtonVisuel oButtonVisuelHelp;
        private AutoKeyBoardTextBox textBoxFourn;

        /// <summary>
        /// Nettoyage des ressources utilisées.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Child components are released only on an explicit Dispose, when disposing is true;
            // base.Dispose runs in both cases.
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Code généré par le Concepteur de composants
        /// <summary>
        /// Méthode requise pour la prise en charge du concepteur - ne modifiez pas
        /// le contenu de cette méthode avec l'éditeur de code.
        /// </summary>
        private void InitializeComponent()
        {
            this.labelDesc = new System.Windows.Forms.Label();
            this.oButtonVisuelHelp = new OButtonVisuel();
            this.textBoxFourn = new AutoKeyBoardTextBox();
            this.SuspendLayout();
            // 
            // labelDesc
            // 
            this.labelDesc.Location = new System.Drawing.Point(0, 0);
            this.labelDesc.Name = "labelDesc";
            this.labelDesc.Size = new System.Drawing.Size(100, 16);
            this.labelDesc.Text = "Fournisseur";
            // 
            // oButtonVisuelHelp
            // 
            this.oButtonVisuelHelp.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.oButtonVisuelHelp.bWhiteStyle = true;
            this.oButtonVisuelHelp.Location = new System.Drawing.Point(162, 14);
            this.oButtonVisuelHelp.Name = "oButtonVisuelHelp";
            this.oButtonVisuelHelp.Size = new System.Drawing.Size(26, 26);
            this.oButtonVisuelHelp.TabIndex = 1;
            this.oButtonVisuelHelp.Text = "?";
            this.oButtonVisuelHelp.Click += new System.EventHandler(this.oButtonVisuelHelp_Click);
            // 
            // textBoxFourn
            // 
            this.textBoxFourn.Location = new System.Drawing.Point(0, 17);
            this.textBoxFourn.Name = "textBoxFourn";
            this.textBoxFourn.Size = new System.Drawing.Size(156, 21);
            this.textBoxFourn.TabIndex = 5;
            // 
            // AssistSaisieFournisseur
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.textBoxFourn);
            this.Controls.Add(this.oButtonVisuelHelp);
            this.Controls.Add(this.labelDesc);
            this.Name = "AssistSaisieFournisseur";
            this.Size = new System.Drawing.Size(188, 40);
            this.ResumeLayout(false);

        }
        #endregion
        #endregion

        //===========================================================================================
        //  Gestion des fournisseurs
        //===========================================================================================
        List<string>    _ListeFournisseurs   =   new List<string>();
        /// <summary>
        /// Last write time of the supplier file at the last complete read. The default value never
        /// equals a time returned by the file system, so the first check always sees a change.
        /// </summary>
        DateTime        _LastFileOpening     =   new DateTime();

        //===========================================================================================
        //  Propriétés
        //===========================================================================================
        public string   LibelleFournisseur
        {
            get { return textBoxFourn.Text ; }
            set { textBoxFourn.Text = value ; }
        }

        //===========================================================================================
        //  Constructeur
        //===========================================================================================
        public AssistSaisieFournisseur()
        {
            InitializeComponent() ;
            GetListFournisseur() ;
            oButtonVisuelHelp.Icone     =   OButtonVisuel.LoadIconIfExist("ObjMobile.Ressources.look.png");
        }

        //===========================================================================================
        //  Récupération de la liste des fournisseurs
        //===========================================================================================
        void GetListFournisseur()
        {
            // The file is read again only when its last write time differs from the recorded one;
            // an unchanged file keeps the list already in memory.
            if ( System.IO.File.GetLastWriteTime(Parametres.ListFournFile) != _LastFileOpening )
            {
                System.IO.StreamReader  sr      =   null ;
                // The list is emptied before reading, so a read that fails part way keeps only the
                // lines read before the error.
                _ListeFournisseurs.Clear() ;
                try
                {
                    sr  =   new System.IO.StreamReader(Parametres.ListFournFile) ;
                    
                    string	Line	=	sr.ReadLine() ;
                    while ( Line  != null )
                    {
                        // Each line is kept as is, in file order, empty lines included.
                        _ListeFournisseurs.Add(Line);
                        Line        =   sr.ReadLine() ;
                    }
                    
                    // Mise a jour de la date d'acces
                    _LastFileOpening    =   System.IO.File.GetLastWriteTime(Parametres.ListFournFile) ;
                }
                catch ( System.Exception Err )
                {
                    // A read error is shown to the user in a message box instead of being thrown,
                    // so construction of the control still completes.
                    System.Windows.Forms.MessageBox.Show("Impossible de charger la liste des fournisseurs : " + Err.Message, "Erreur !") ;
                }
                finally
                {
                    if ( sr != null )
                        sr.Close();
                }
            }
        }

        //===========================================================================================
        //  Sélection d'un fournisseur
        //===========================================================================================
        private void oButtonVisuelHelp_Click(object sender, EventArgs e)
        {
            // The list is the one loaded at construction; it is not read again here.
            OSelectFournisseur  ListSelect  =   new OSelectFournisseur(_ListeFournisseurs) ;
            ListSelect.ShowDialog();
            // Only OK replaces the text; any other result keeps what was typed or picked before.
            if ( ListSelect.DialogResult == System.Windows.Forms.DialogResult.OK )
                textBoxFourn.Text   =   ListSelect.SelectedFournisseur ;
            // Disposed explicitly because a form shown with ShowDialog is not disposed when it
            // closes.
            ListSelect.Dispose();
        }
    }
}
