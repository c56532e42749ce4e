/*
 * Abstract compact code-entry row on a single 20-pixel line: a 30-pixel input control from the
 * subclass, a description label and a "?" button. ChangeLabel writes into the description label.
 * The "?" button opens an OCorrespondances pick list over the current table, and an OK choice is
 * written back through Code.
 */
using System;


namespace ObjMobile
{
	abstract public class OAssistSaisieVente : OAssistantSaisie
	{
		//===================================================================
		//	ELEMENTS DE VISUALISATION
		//===================================================================
		private OButtonVisuel				buttonHelp;
		private System.Windows.Forms.Label	labelNom;
		
		/// <summary>
		/// Constructeur
		/// </summary>
		public OAssistSaisieVente()
		{
			//
			// Retrait designer
			//
			InitializeComponent() ;
			
			//
			// Relation avec les parents
			//
			ChangeLabel				+=	new ChangeLabelEventHandler(OAssistSaisieVente_ChangeLabel) ;
			buttonHelp.Icone		=	OButtonVisuel.LoadIconIfExist("ObjMobile.Ressources.look.png") ;
			buttonHelp.bWhiteStyle	=	true ;
			
			//
			// Obtention de la textbox, et ajustement
			//
			int	wbox ;
			// The input control is always sized 30 by 20 here, whatever width the subclass
			// reports.
			controlSaisieBox		=	ObtenirObjetSaisie(out wbox) ;
			controlSaisieBox.Location	=	new System.Drawing.Point(0, 0);
			controlSaisieBox.Size		=	new System.Drawing.Size(30, 20) ;
			Controls.Add(controlSaisieBox) ;

			Resize					+=	new System.EventHandler(OAssistSaisieVente_Resize) ;
			buttonHelp.Click		+=	new System.EventHandler(buttonHelp_Click) ;
		}
		
		/// <summary>
		/// Objet de saisie fourni par la classe fille
		/// </summary>
		System.Windows.Forms.Control controlSaisieBox ;

		/// <summary>
		/// Retrait designer
		/// </summary>
		void InitializeComponent()
		{
			buttonHelp				=	new OButtonVisuel();		
			labelNom				=	new System.Windows.Forms.Label();			
			// 
			// buttonHelp
			// 
			buttonHelp.Location		=	new System.Drawing.Point(128, 0);
			buttonHelp.Size			=	new System.Drawing.Size(20, 20);
			buttonHelp.Text			=	"?";			
			// 
			// labelNom
			// 
			labelNom.Location		=	new System.Drawing.Point(36, 0);
			labelNom.Size			=	new System.Drawing.Size(84, 20);
			labelNom.Text			=	"Inconnu";
			labelNom.TextAlign		=	System.Drawing.ContentAlignment.TopCenter;			
			// 
			// OAssistSaisieVente
			// 
			Controls.Add(labelNom) ;
			Controls.Add(buttonHelp) ;
			BackColor				=	System.Drawing.Color.White ;
			Size					=	new System.Drawing.Size(148, 20);
		}

		/// <summary>
		/// With width 148, box 30, margin 8 and button 20, the label starts at 38 and is 82 wide,
		/// and the button starts at 128.
		/// </summary>
		private void OAssistSaisieVente_Resize(object sender, System.EventArgs e)
		{
			int		wmarge			=	8;
			
			labelNom.Left			=	controlSaisieBox.Left + controlSaisieBox.Width + wmarge ;
			labelNom.Width			=	Width - 2 * wmarge - buttonHelp.Width - controlSaisieBox.Width ;

			buttonHelp.Left			=	Width - buttonHelp.Width ;
		}

		private void buttonHelp_Click(object sender, System.EventArgs e)
		{
			// No ReLoad is done first, so the list shows the table as it currently stands.
			OCorrespondances	Liste	=	new OCorrespondances(Code, "Liste des choix possibles", Correspondance) ;			
			Liste.ShowDialog() ;
			
			if ( Liste.DialogResult == System.Windows.Forms.DialogResult.OK )
				Code	=	Liste.Code ;
			Liste.Dispose() ;
		}

		private void OAssistSaisieVente_ChangeLabel(OAssistantSaisie Source, string Label)
		{
			labelNom.Text		=	Label;
		}
	}
}
