using System.Globalization;
using System.Windows;
using System.Xml.Linq;

namespace Common
{
    /// <summary>
    /// Stores a WPF Point as "x,y" in invariant culture, like AttrRect.
    /// </summary>
    public class AttrPoint : Attr<Point>
    {
        public AttrPoint(Elem elem, XName name, Point value)
            :
            base(elem, name, value)
        {
        }

        public override string ValueToString(Point value)
        {
            return value.X.ToString(CultureInfo.InvariantCulture) + "," + value.Y.ToString(CultureInfo.InvariantCulture);
        }

        public override Point StringToValue(string value)
        {
            double x = 0, y = 0;
            // A missing or unparsable part stays 0, as in AttrRect.
            string[] entries = value.Split(',');
            double.TryParse(entries[0], NumberStyles.Float, CultureInfo.InvariantCulture, out x);
            if (entries.Length >= 2)
                double.TryParse(entries[1], NumberStyles.Float, CultureInfo.InvariantCulture, out y);
            return new Point(x, y);
        }
    }
}
