/*
 * Declares a callback for drawing one OListe record, answering through the ref Ownerdraw flag.
 */
using System.Drawing;
using GFiles;
namespace ObjMobile
{
    public delegate void OListePaintRecordEventHandler(OListe source,GFRecord record,int IndexRecord,bool IsSelected, Graphics g,Rectangle Bounds,ref bool Ownerdraw);

}
