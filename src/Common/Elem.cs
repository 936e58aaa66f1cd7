using System.Collections.Generic;
using System.Xml.Linq;

namespace Common
{
    /// <summary>
    /// One XML element of the settings: its Attrs are the element's attributes, its Elems its child
    /// elements. An attribute or element missing from the file leaves the default.
    /// </summary>
    public class Elem
    {
        public XName Name;
        public List<Attr> Attrs;
        public List<Elem> Elems;

        /// <summary>
        /// Registers with parent, which then saves and loads this element; null makes a free
        /// element, such as a Folder before it joins a collection.
        /// </summary>
        public Elem(Elem parent, XName name)
        {
            Name = name;
            Attrs = new List<Attr>();
            Elems = new List<Elem>();
            if (parent != null)
                parent.Elems.Add(this);
        }

        public virtual XElement Save()
        {
            XElement element = new XElement(Name);
            foreach (Attr attr in Attrs)
                element.Add(new XAttribute(attr.Name, attr.Value));
            foreach (Elem elem in Elems)
                element.Add(elem.Save());
            return element;
        }

        public virtual void Load(XElement element)
        {
            foreach (Attr attr in Attrs)
            {
                XAttribute attribute = element.Attribute(attr.Name);
                if (attribute != null)
                    attr.Value = attribute.Value;
            }
            foreach (Elem elem in Elems)
            {
                XElement child = element.Element(elem.Name);
                if (child != null)
                    elem.Load(child);
            }
        }
    }
}
