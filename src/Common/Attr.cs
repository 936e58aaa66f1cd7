using System.Xml.Linq;

namespace Common
{
    /// <summary>
    /// One attribute of an Elem, saved and loaded by its Elem through its text Value.
    /// </summary>
    public abstract class Attr
    {
        public XName Name;

        public Attr(Elem elem, XName name)
        {
            Name = name;
            elem.Attrs.Add(this);
        }

        public abstract string Value { get; set; }
    }

    /// <summary>
    /// An attribute holding a value of type T in Val; subclasses turn it into text and back.
    /// </summary>
    public abstract class Attr<T> : Attr
    {
        public T Val;

        public Attr(Elem elem, XName name, T value)
            :
            base(elem, name)
        {
            Val = value;
        }

        public abstract string ValueToString(T value);

        public abstract T StringToValue(string value);

        public override string Value
        {
            get { return ValueToString(Val); }
            set { Val = StringToValue(value); }
        }
    }
}
