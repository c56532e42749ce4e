// Stand-in for Microsoft.WindowsCE.Forms.InputPanel, the handheld's soft keyboard. There is no
// soft keyboard here: the panel only keeps its state.
namespace Microsoft.WindowsCE.Forms
{
    public class InputPanel
    {
        private bool _enabled = false;

        public bool Enabled
        {
            get { return _enabled; }
            set { _enabled = value; }
        }
    }
}
