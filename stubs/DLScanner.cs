// Stand-in for the Datalogic handheld's laser scanner SDK (datalogic.pdc). There is no laser
// here: Decode hands the scanner a barcode, as a read would.
namespace datalogic.pdc
{
    /// <summary>
    /// What a read reports. The three entry screens name the same events differently.
    /// </summary>
    public enum DLScannerEvent
    {
        GoodRead = 0, read = 0, BARCODE = 0,
        BadRead = 1, error = 1, DECODER_ERROR = 1,
        Timeout = 2, timeout = 2,
        Aborted = 3,
        status = 4,
        PRESS_SOFT_TRIGGER = 5,
        RELEASE_SOFT_TRIGGER = 6
    }

    public delegate void DLScannerNotify(DLScannerEvent scannerEvent, DLScanner sender);

    public class DLScanner
    {
        private bool _enabled = false;
        private string _data = "";

        public event DLScannerNotify Notify;

        public string BarcodeDataAsText
        {
            get { return _data; }
        }

        public void scanEnable()
        {
            _enabled = true;
        }

        public void scanDisable()
        {
            _enabled = false;
        }

        public void releaseSoftTrigger()
        {
        }

        /// <summary>
        /// A decoded barcode: a good read is notified while the scanner is enabled.
        /// </summary>
        public void Decode(string barcode)
        {
            if (!_enabled)
                return;
            _data = barcode;
            if (Notify != null)
                Notify(DLScannerEvent.GoodRead, this);
        }
    }

    /// <summary>
    /// The handheld's beeper; there is none here, so the terminal bell stands for it.
    /// </summary>
    public class DLBeeper
    {
        public void Beep(int frequency, int duration)
        {
            System.Console.Write('\a');
        }
    }
}
