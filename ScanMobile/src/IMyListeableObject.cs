/*
 * Contract for listable objects: a file identifier, a display label and initialisation from a file
 * name.
 */
using ObjMobile;

namespace ScanMobile
{
    public interface IMyListeableObject
    {
        string GetFileId();
        string GetPublicLibelle();
        void Init(string filename);
    }
}
