/*
 * Declares a callback passing a file position and one record.
 */
using GFiles;
namespace ObjMobile
{
    public delegate void GFRecordEventHandler(int PosFile,GFRecord record);

}
