/*
 * Stores a WPF Rect attribute as four comma-separated invariant-culture numbers in the order X, Y,
 * Width, Height, and parses that text back leniently.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Xml.Linq;

namespace Common
{
    public class AttrRect : Attr<Rect>
    {
        public AttrRect(Elem elem, XName name, Rect value)
            :
            base(elem, name, value)
        {
        }

        public override string ValueToString(Rect value)
        {
            // Invariant culture keeps the decimal point a dot, so the commas between values stay
            // unambiguous in any locale.
            return string.Format("{0},{1},{2},{3}", value.X.ToString(CultureInfo.InvariantCulture), value.Y.ToString(CultureInfo.InvariantCulture), value.Width.ToString(CultureInfo.InvariantCulture), value.Height.ToString(CultureInfo.InvariantCulture));
        }
        public override Rect StringToValue(string value)
        {
            double left = 0, top = 0, width = 0, height = 0;
            // Spaces and commas both separate, and runs of them collapse, so "10, 20 30,40" gives
            // the entries 10, 20, 30 and 40. Entries past the fourth are ignored.
            string[] entries = value.Split(new char[] { ' ', ',' }, StringSplitOptions.RemoveEmptyEntries);
            if (entries.Length >= 1)
                double.TryParse(entries[0], NumberStyles.Float, CultureInfo.InvariantCulture, out left);
            if (entries.Length >= 2)
                double.TryParse(entries[1], NumberStyles.Float, CultureInfo.InvariantCulture, out top);
            if (entries.Length >= 3)
                double.TryParse(entries[2], NumberStyles.Float, CultureInfo.InvariantCulture, out width);
            if (entries.Length >= 4)
                double.TryParse(entries[3], NumberStyles.Float, CultureInfo.InvariantCulture, out height);
            // Rect's constructor throws on a negative width or height, so such text fails here
            // rather than giving a Rect.
            return new Rect(left, top, width, height);
        }
    }
}
