// Stand-in for the OpenNETCF library of the handheld: its colour dialog and drive list hand on
// to the desktop ones.
namespace OpenNETCF.Windows.Forms
{
    public class ColorDialog
    {
        private readonly System.Windows.Forms.ColorDialog _dialog = new System.Windows.Forms.ColorDialog();

        public bool FullOpen
        {
            get { return _dialog.FullOpen; }
            set { _dialog.FullOpen = value; }
        }

        public bool AllowFullOpen
        {
            get { return _dialog.AllowFullOpen; }
            set { _dialog.AllowFullOpen = value; }
        }

        public bool AnyColor
        {
            get { return _dialog.AnyColor; }
            set { _dialog.AnyColor = value; }
        }

        public System.Drawing.Color Color
        {
            get { return _dialog.Color; }
            set { _dialog.Color = value; }
        }

        public System.Windows.Forms.DialogResult ShowDialog()
        {
            return _dialog.ShowDialog();
        }
    }
}

namespace OpenNETCF.IO
{
    public class DriveInfo
    {
        private readonly System.IO.DriveInfo _drive;

        private DriveInfo(System.IO.DriveInfo drive)
        {
            _drive = drive;
        }

        public System.IO.DirectoryInfo RootDirectory
        {
            get { return _drive.RootDirectory; }
        }

        /// <summary>
        /// The drives other than the file system's root: that one is the main storage, and its
        /// name ends in the separator that the callers' join does not expect.
        /// </summary>
        public static DriveInfo[] GetDrives()
        {
            System.Collections.Generic.List<DriveInfo> result = new System.Collections.Generic.List<DriveInfo>();
            foreach (System.IO.DriveInfo drive in System.IO.DriveInfo.GetDrives())
                if (drive.RootDirectory.Parent != null)
                    result.Add(new DriveInfo(drive));
            return result.ToArray();
        }
    }
}
