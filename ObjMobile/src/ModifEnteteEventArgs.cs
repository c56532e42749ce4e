/*
 * Declares a callback that receives the OListe instance raising it.
 */
namespace ObjMobile
{
	public delegate void ModifEnteteEventHandler(OListe Source);

	
	
}
