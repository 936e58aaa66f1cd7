using System.Globalization;
using System.Xml.Linq;

namespace Common
{
    /// <summary>
    /// An int kept from Min to Max when set from text: a number outside goes to the nearer bound,
    /// and text that is no number leaves Val as it was.
    /// </summary>
    public class AttrIntRange : Attr<int>
    {
        public int Min;
        public int Max;

        public AttrIntRange(Elem elem, XName name, int value, int min, int max)
            :
            base(elem, name, value)
        {
            Min = min;
            Max = max;
        }

        public override string ValueToString(int value)
        {
            return value.ToString(CultureInfo.InvariantCulture);
        }

        public override int StringToValue(string value)
        {
            int result;
            if (!int.TryParse(value, NumberStyles.Integer, CultureInfo.InvariantCulture, out result))
                return Val;
            return result < Min ? Min : (result > Max ? Max : result);
        }

        /// <summary>
        /// The text that Value would hold after being set to value; Val stays unchanged.
        /// </summary>
        public string ValidateString(string value)
        {
            return ValueToString(StringToValue(value));
        }
    }
}
