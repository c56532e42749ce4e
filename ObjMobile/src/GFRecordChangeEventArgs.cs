/*
 * Declares a callback carrying a file position plus a record before and after a change.
 */
using GFiles;
namespace ObjMobile
{
    public delegate void GFRecordChangeEventHandler(int PosFile,GFRecord OldRecord,GFRecord NewRecord);

}
