/*
 * Names icon kinds, with None as the zero default, and declares two delegates that take one string
 * or one object.
 */
using System.Windows.Forms;

namespace Common
{
    public enum SystemIcon
    {
        None = 0,
        Application,
        Asterisk,
        Error,
        Exclamation,
        Hand,
        Information,
        Question,
        Shield,
        Warning,
        WinLogo,
    }

    public delegate void VoidStringDelegate(string value);
    public delegate void VoidObjectDelegate(object value);

}
