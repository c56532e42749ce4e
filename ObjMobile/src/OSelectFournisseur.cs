/*
 * A modal list from which the user picks one supplier name. The constructor fills a single-column
 * ListView with the given strings and presets Cancel. Selecting a row enables Valider, which
 * copies the first selected row's text into SelectedFournisseur and closes with OK. Annuler closes
 * with Cancel. Callers should read SelectedFournisseur only after ShowDialog has returned and
 * DialogResult is OK.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace ObjMobile
{
	/// <summary>
	/// Sélection d'un fournisseur dans une liste
	/// </summary>
	public class OSelectFournisseur : ObjMobile.WhiteForm
	{
		/// <summary>
		/// Read-only for callers. Only buttonValid_Click sets it.
		/// </summary>
		public string	SelectedFournisseur
		{
			get { return _SelectedFournisseur ; }
		}
		
        /// <summary>
        /// Stays empty after Cancel, and after OK with no row selected, so an empty string does not
        /// tell the two apart.
        /// </summary>
        private string	_SelectedFournisseur  =   "" ;

		#region code généré par Win Form
		private System.ComponentModel.IContainer components;			
		private System.Windows.Forms.ListView listView1;
		private ObjMobile.OButtonVisuel buttonValid;
		private ObjMobile.OButtonVisuel buttonAnnul;
		private System.Windows.Forms.Label labelTitre;
		private System.Windows.Forms.ColumnHeader columnHeader1;
		private System.Windows.Forms.ContextMenu contextMenuValidation;

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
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
			
		#region Code généré du Concepteur Windows Form
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.listView1 = new System.Windows.Forms.ListView();
            this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
            this.buttonValid = new ObjMobile.OButtonVisuel();
            this.buttonAnnul = new ObjMobile.OButtonVisuel();
            this.labelTitre = new System.Windows.Forms.Label();
            this.contextMenuValidation = new System.Windows.Forms.ContextMenu();
            this.SuspendLayout();
            // 
            // listView1
            // 
            this.listView1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.listView1.Columns.Add(this.columnHeader1);
            this.listView1.ContextMenu = this.contextMenuValidation;
            this.listView1.FullRowSelect = true;
            this.listView1.Location = new System.Drawing.Point(8, 28);
            this.listView1.Name = "listView1";
            this.listView1.Size = new System.Drawing.Size(220, 196);
            this.listView1.TabIndex = 0;
            this.listView1.View = System.Windows.Forms.View.Details;
            this.listView1.SelectedIndexChanged += new System.EventHandler(this.listView1_SelectedIndexChanged);
            // 
            // columnHeader1
            // 
            this.columnHeader1.Text = "Fournisseurs";
            this.columnHeader1.Width = 180;
            // 
            // buttonValid
            // 
            this.buttonValid.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonValid.bWhiteStyle = false;
            this.buttonValid.Enabled = false;
            this.buttonValid.InfoText = "";
            this.buttonValid.Location = new System.Drawing.Point(160, 232);
            this.buttonValid.Name = "buttonValid";
            this.buttonValid.Size = new System.Drawing.Size(68, 20);
            this.buttonValid.TabIndex = 4;
            this.buttonValid.Text = "Valider";
            this.buttonValid.Click += new System.EventHandler(this.buttonValid_Click);
            // 
            // buttonAnnul
            // 
            this.buttonAnnul.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonAnnul.bWhiteStyle = false;
            this.buttonAnnul.InfoText = "";
            this.buttonAnnul.Location = new System.Drawing.Point(88, 232);
            this.buttonAnnul.Name = "buttonAnnul";
            this.buttonAnnul.Size = new System.Drawing.Size(68, 20);
            this.buttonAnnul.TabIndex = 5;
            this.buttonAnnul.Text = "Annuler";
            this.buttonAnnul.Click += new System.EventHandler(this.buttonAnnul_Click);
            // 
            // labelTitre
            // 
            this.labelTitre.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.labelTitre.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold);
            this.labelTitre.Location = new System.Drawing.Point(8, 4);
            this.labelTitre.Name = "labelTitre";
            this.labelTitre.Size = new System.Drawing.Size(220, 16);
            this.labelTitre.Text = "Liste des fournisseurs";
            this.labelTitre.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // contextMenuValidation
            // 
            this.contextMenuValidation.Popup += new System.EventHandler(this.contextMenuValidation_Popup);
            // 
            // OSelectFournisseur
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(240, 294);
            this.Controls.Add(this.labelTitre);
            this.Controls.Add(this.buttonValid);
            this.Controls.Add(this.buttonAnnul);
            this.Controls.Add(this.listView1);
            this.Name = "OSelectFournisseur";
            this.Text = "Liste fournisseurs";
            this.ResumeLayout(false);

		}
		#endregion
		#endregion

		/// <summary>
		/// Reports Cancel unless Valider or the context menu closes it. A null list or a failing
		/// item is swallowed, leaving the list empty or partly filled.
		/// </summary>
		public OSelectFournisseur(System.Collections.Generic.List<string>    Fournisseurs)
		{
			//
			// Process de retrait du designer
			//
			InitializeComponent() ;
			
			//
			// valeurs par defaut
			//
			DialogResult		=	DialogResult.Cancel ;

            //
            // Remplissage du listview...
            //
            try
            {
                // Each string becomes one row in list order. Duplicates and blank names are kept
                // as separate rows.
                foreach ( string Fourn in Fournisseurs )
                    this.listView1.Items.Add(new ListViewItem((new string[]{Fourn})));
            }
            catch
            {
            }
		}
		
		/// <summary>
		/// Valider starts disabled in InitializeComponent, so it stays unusable until this handler
		/// sees a selection.
		/// </summary>
		private void listView1_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// Valider is enabled only while a row is selected.
			if ( listView1.SelectedIndices.Count > 0 )
				buttonValid.Enabled	=	true ;
			else
				buttonValid.Enabled	=	false ;
		}

		/// <summary>
		/// Annulation
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void buttonAnnul_Click(object sender, System.EventArgs e)
		{
			DialogResult	=	DialogResult.Cancel;
			Close();
		}
		
		/// <summary>
		/// Validation
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void buttonValid_Click(object sender, System.EventArgs e)
		{
			// The context menu reaches this method with Valider still disabled, so the selection
			// must be checked again here.
			if ( listView1.SelectedIndices.Count > 0 )
			{
				// Only the first selected row counts.
				_SelectedFournisseur    =	listView1.Items[listView1.SelectedIndices[0]].SubItems[0].Text ;
			}
			// OK is returned even with no selection, and the name then stays empty.
			DialogResult	=	DialogResult.OK ;
			// Closing ends ShowDialog in the caller, which then reads DialogResult and
			// SelectedFournisseur.
			Close() ;
		}

		private void contextMenuValidation_Popup(object sender, System.EventArgs e)
		{
			// Opening the context menu validates at once, whether or not Valider is enabled.
			buttonValid_Click(this, null) ;
		}
	}
}
