/*
 * Declares a callback that receives a session quantity and a total quantity.
 */
namespace ObjMobile
{
	public delegate void StatsEventHandler(int qteSession, int qteTotale);
}
