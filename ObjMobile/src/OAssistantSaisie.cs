namespace ObjMobile
{
	/// <summary>
	/// Assistant de saisie d'un code avec affichage de son libellé
	/// </summary>
	abstract public class OAssistantSaisie : System.Windows.Forms.Control
	{
		/// <summary>
		/// Raised by UpdateInfo with the label matching the current code, or "Inconnu" when the
		/// code is not in the table.
		/// </summary>
		public event ChangeLabelEventHandler ChangeLabel ;
		protected	OCorrespondanceTable Correspondance ;

        /// <summary>
        /// Recupère l'objet de saisie (abstrait)
        /// </summary>
        /// <param name="Width">Width réellement obtenue</param>
        /// <returns>L'objet de saisie</returns>
		abstract protected System.Windows.Forms.Control ObtenirObjetSaisie(out int Width) ;
		
		/// <summary>
		/// Pour changer la valeur au changement de zone
		/// </summary>
		abstract protected void SetValeur(string Code) ;
		
		/// <summary>
		/// Pour remonter la valeur à l'intéreur
		/// </summary>
		abstract protected string GetValeur() ;
		
		/// <summary>
		/// Obtention de la table de correspondance des codes
		/// </summary>
		abstract protected OCorrespondanceTable GetCorrespondances() ;

		public string Code
		{
			get { return GetValeur() ; }
			set { SetValeur(value) ; }
		}
		
		/// <summary>
		/// Constructeur
		/// </summary>
		public OAssistantSaisie()
		{
			// This runs from the base constructor, before any derived constructor body, so
			// overrides can rely only on static data or field initializers.
			Correspondance = GetCorrespondances() ;
			// A null table is replaced by an empty one, so lookups never hit null.
			if ( Correspondance == null )
				Correspondance = new OCorrespondanceTable() ;
		}
		
		abstract protected void ReLoad() ;
			
		public void	UpdateInfo()
		{
			string	Cle	=	Code ;
			
			if ( ChangeLabel != null )
			{
				string	sInfo	=	"" ;
				if ( Correspondance.ByHash.ContainsKey(Cle) )
					sInfo	=	Correspondance.ByHash[Cle].ToString() ;
				else
					sInfo	=	"Inconnu" ;

				ChangeLabel(this, sInfo) ;
			}
		}
	}
}
