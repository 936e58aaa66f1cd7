/*
 * Stores a DateTime attribute as text in one fixed invariant-culture pattern and parses it back.
 * Text that does not match that pattern exactly reads as DateTime.MinValue.
 */
using System;
using System.Globalization;
using System.Xml.Linq;

namespace Common
{
    public class AttrDateTime : Attr<DateTime>
    {
        public AttrDateTime(Elem elem, XName name, DateTime value)
            : 
            base(elem, name, value)
        {
        }

        public static string DateTimeFormat()
        { 
            // The F digits drop trailing zeros, so the text keeps all seven tick digits when they
            // are needed and is shorter when they are not.
            return "yyyy-MM-dd HH:mm:ss.FFFFFFF"; // Example: "2013-03-05 00:02:07.1480729"
        }

        public override string ValueToString(DateTime value)
        {
            return value.ToString(DateTimeFormat(), CultureInfo.InvariantCulture);
        }

        public override DateTime StringToValue(string value)
        {
            DateTime result = DateTime.MinValue;
            // ParseExact throws on null or mismatched text, and the empty catch then leaves
            // MinValue as the result.
            try
            {
                result = DateTime.ParseExact(value, DateTimeFormat(), CultureInfo.InvariantCulture);
            }
            catch { }
            return result;
        }
    }
}
