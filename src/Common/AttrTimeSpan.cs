/*
 * Stores a TimeSpan attribute in TimeSpan's default text form, such as "01:02:03", and parses it
 * back.
 */
using System;
using System.Xml.Linq;

namespace Common
{
    public class AttrTimeSpan : Attr<TimeSpan>
    {
        public AttrTimeSpan(Elem elem, XName name, TimeSpan value)
            :
            base(elem, name, value)
        {
        }
        public override string ValueToString(TimeSpan value)
        {
            return value.ToString();
        }

        public override TimeSpan StringToValue(string value)
        {
            TimeSpan result = TimeSpan.MinValue;
            // On failure TryParse overwrites the MinValue start with TimeSpan.Zero, so unreadable
            // text reads as zero.
            TimeSpan.TryParse(value, out result);
            return result;
        }
    }
}
