using System.Xml.Linq;

namespace Common
{
    /// <summary>
    /// Stores a bool as "True" or "False"; any other text gives false.
    /// </summary>
    public class AttrBool : Attr<bool>
    {
        public AttrBool(Elem elem, XName name, bool value)
            :
            base(elem, name, value)
        {
        }

        public override string ValueToString(bool value)
        {
            return value.ToString();
        }

        public override bool StringToValue(string value)
        {
            bool result;
            bool.TryParse(value, out result);
            return result;
        }
    }
}
