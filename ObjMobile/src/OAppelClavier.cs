/*
 * Square 26 by 26 white-style button with no caption, showing only the icon from the embedded
 * clavier.png resource when it exists.
 */
namespace ObjMobile
{
    /// <summary>
    /// Bouton de type appel clavier
    /// </summary>
    public class OAppelClavier : OButtonVisuel
	{
        public OAppelClavier()
		{
            bWhiteStyle     =   true ;
            Text            =   "" ;
            Icone	        =	OButtonVisuel.LoadIconIfExist("ObjMobile.Ressources.clavier.png") ;
            Height          =   26 ;
            Width           =   26 ;
        }
	}
}
