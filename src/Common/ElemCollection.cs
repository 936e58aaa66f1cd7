using System.Collections.ObjectModel;
using System.Xml.Linq;

namespace Common
{
    /// <summary>
    /// A list of elements of one kind, saved as one child element for each item of Elements.
    /// </summary>
    public class ElemCollection<T> : Elem where T : Elem, new()
    {
        public ObservableCollection<T> Elements;

        public ElemCollection(Elem parent, XName name)
            :
            base(parent, name)
        {
            Elements = new ObservableCollection<T>();
        }

        public T this[int index]
        {
            get { return Elements[index]; }
        }

        public void Add(Elem elem)
        {
            Elements.Add((T)elem);
        }

        public override XElement Save()
        {
            XElement element = base.Save();
            foreach (T item in Elements)
                element.Add(item.Save());
            return element;
        }

        /// <summary>
        /// Replaces the items with a new T loaded from each child element.
        /// </summary>
        public override void Load(XElement element)
        {
            base.Load(element);
            Elements.Clear();
            foreach (XElement child in element.Elements())
            {
                T item = new T();
                item.Load(child);
                Elements.Add(item);
            }
        }
    }
}
