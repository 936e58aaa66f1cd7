/*
 * Stores a string attribute as its own text, unchanged both ways, so a save and a load give back
 * the exact value.
 */
using System.Xml.Linq;

namespace Common
{
    public class AttrString : Attr<string>
    {
        public AttrString(Elem elem, XName name, string value)
            :
            base(elem, name, value)
        {
        }

        public override string ValueToString(string value)
        {
            return value;
        }

        public override string StringToValue(string value)
        {
            return value;
        }
    }
}
