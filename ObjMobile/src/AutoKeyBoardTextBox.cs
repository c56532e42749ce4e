/*
 * Declares a TextBox subclass with no members of its own.
 */
using System.Windows.Forms;

namespace ObjMobile
{
    public class AutoKeyBoardTextBox : TextBox
    {
    }
}
