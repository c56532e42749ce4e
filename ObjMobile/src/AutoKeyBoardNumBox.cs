/*
 * Makes a numeric up-down select its whole value each time it gains focus. OnGotFocus starts a
 * short-lived thread that only Invokes SelectAll back onto the UI thread, so the selection runs
 * after the focus handler has returned. SelectAll and Select both end in SelectInternal, which
 * sends EM_SETSEL to the native control.
 */
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System;
using System.Threading;

namespace ObjMobile
{
    public class AutoKeyBoardNumBox : NumericUpDown
    {
        [DllImport("coredll.dll", SetLastError = true)]
        private static extern IntPtr SendMessage(
            IntPtr hWnd, int msg, int wParam, int lParam);

        private const int GETSEL = 0xB0;
        private const int SETSEL = 0xB1;

        /// <summary>
        /// True only while SelectInternal runs, so that its own Focus call does not start another
        /// selection thread.
        /// </summary>
        private bool suppressOnGotFocus = false;

        protected override void OnGotFocus(EventArgs e)
        {
            base.OnGotFocus(e);

            if (!suppressOnGotFocus)
            {
                ThreadStart go = delegate
                {
                    Invoke(new SelectAllInvoke(SelectAll));
                };
                new Thread(go).Start();
            }
        }

        private delegate void SelectAllInvoke();

        public void SelectAll()
        {
            // The range covers the characters of Value.ToString(); for example, 125 gives start 0
            // and length 3.
            SelectInternal(0, Value.ToString().Length);
        }

        public void Select(int start, int length)
        {
            SelectInternal(start, length);
        }

        private void SelectInternal(int start, int length)
        {
            suppressOnGotFocus = true;
            if (!Focused)
                Focus();
            // EM_SETSEL takes a start and an end.
            SendMessage(Handle, SETSEL, start, start + length);
            suppressOnGotFocus = false;
        }
    }
}
