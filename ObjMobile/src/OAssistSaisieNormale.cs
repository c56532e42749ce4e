/*
 * Abstract code-entry row: a subclass supplies the input control, and this class adds a title
 * label, a description label and a "?" button. ChangeLabel, raised by UpdateInfo, writes into the
 * description label. The "?" button reloads the code table and opens an OCorrespondances pick
 * list, and an OK choice is written back through Code.
 */
using System;


namespace ObjMobile
{
	abstract public class OAssistSaisieNormale : OAssistantSaisie
	{
		public string Titre
		{
			get { return labelDesc.Text ; }
			set { labelDesc.Text = value ; }
		}

		//===================================================================
		//	ELEMENTS DE VISUALISATION
		//===================================================================
		private OButtonVisuel				buttonHelp;
		private System.Windows.Forms.Label	labelAssSaisie;
		private System.Windows.Forms.Control controlSaisieBox;
		private System.Windows.Forms.Label labelDesc;

		/// <summary>
		/// Constructeur
		/// </summary>
		public OAssistSaisieNormale()
		{
			//
			// Retrait designer
			//
			InitializeComponent() ;
			
			//
			// Relation avec les parents
			//
			ChangeLabel				+=	new ChangeLabelEventHandler(OAssistSaisieNormale_ChangeLabel) ;
			buttonHelp.Icone		=	OButtonVisuel.LoadIconIfExist("ObjMobile.Ressources.look.png") ;
			buttonHelp.bWhiteStyle	=	true ;
			
			//
			// Obtention de la textbox, et ajustement
			//
			int	wbox ;
			controlSaisieBox		=	ObtenirObjetSaisie(out wbox) ;
			// The subclass width is kept unless it is zero or more than half the control width.
			// With the 188-pixel width set above, 60 is kept and 100 would become 72.
			if ( wbox == 0 || wbox > 0.5 * Width )
				wbox	=	72 ;
			
			controlSaisieBox.Location	=	new System.Drawing.Point(0, 16);
			controlSaisieBox.Size		=	new System.Drawing.Size(wbox, 20) ;
			Controls.Add(controlSaisieBox) ;

			// The handler reads controlSaisieBox, so it is subscribed only after that is set. The
			// size set earlier fired no handler, so the layout is run once here.
			Resize					+=	new System.EventHandler(OAssistSaisieNormale_Resize) ;
			buttonHelp.Click		+=	new System.EventHandler(buttonHelp_Click) ;
			OAssistSaisieNormale_Resize(this, System.EventArgs.Empty) ;
		}
		
		/// <summary>
		/// Retrait designer
		/// </summary>
		void InitializeComponent()
		{
			buttonHelp						=	new OButtonVisuel();		
			labelAssSaisie					=	new System.Windows.Forms.Label();			
            labelDesc                       =   new System.Windows.Forms.Label() ;

			// 
			// buttonHelp
			// 
			buttonHelp.Location				=	new System.Drawing.Point(204, 13);
			buttonHelp.Size					=	new System.Drawing.Size(26, 26);
			buttonHelp.Text					=	"?";			
			// 
			// labelAssSaisie
			// 
			labelAssSaisie.Location			=	new System.Drawing.Point(80, 20);
			labelAssSaisie.Size				=	new System.Drawing.Size(112, 16);
			labelAssSaisie.Text				=	"Inconnu";
			labelAssSaisie.TextAlign		=	System.Drawing.ContentAlignment.TopCenter;			
            // 
            // labelDesc
            // 
            this.labelDesc.ForeColor        =   System.Drawing.SystemColors.ControlDarkDark ;
            this.labelDesc.Size             =   new System.Drawing.Size(100, 16) ;
            this.labelDesc.Text             =   "titre";            
			// 
			// OAssistSaisieNormale
			// 
			Controls.Add(labelDesc) ;
			Controls.Add(labelAssSaisie) ;
			Controls.Add(buttonHelp) ;
			BackColor						=	System.Drawing.Color.White ;
			Size							=	new System.Drawing.Size(188, 40);
		}

		/// <summary>
		/// Lays out the row from the input box width. With width 188, box 60, margin 8 and button
		/// 26, the label starts at 68 and is 86 wide, and the button starts at 162.
		/// </summary>
		private void OAssistSaisieNormale_Resize(object sender, System.EventArgs e)
		{
		    int		HorizMargin		=	8 ;
		    
		    labelAssSaisie.Left		=	controlSaisieBox.Left + controlSaisieBox.Width + HorizMargin ;
			labelAssSaisie.Width	=	Width - HorizMargin * 2 - buttonHelp.Width - controlSaisieBox.Width ;

			// L'objet '?'
			buttonHelp.Left			=	Width - buttonHelp.Width ;
			
			// Libelle
			labelDesc.Left          =   0 ;
			labelDesc.Width         =   Width ;
		}

		private void buttonHelp_Click(object sender, System.EventArgs e)
		{
			// Reloads the table first, so the list shows the current entries.
			ReLoad() ;
			

            OCorrespondances	Liste	=	new OCorrespondances(Code, "Liste des choix possibles", Correspondance) ;			
			Liste.ShowDialog() ;
			// On OK, the Code setter calls SetValeur, which passes the code to the subclass input
			// control.
			if ( Liste.DialogResult == System.Windows.Forms.DialogResult.OK )
				Code	=	Liste.Code ;
			Liste.Dispose() ;
		}

		private void OAssistSaisieNormale_ChangeLabel(OAssistantSaisie Source, string Label)
		{
			labelAssSaisie.Text		=	Label;
		}
	}
}
