using System;
using System.Globalization;
using System.Windows.Controls;
using System.Xml.Linq;

namespace Common
{
    /// <summary>
    /// Keeps the column widths of a GridView, as one attribute of widths in invariant culture.
    /// </summary>
    public class GridViewColumns : Elem
    {
        public GridView View;
        public AttrString Widths;

        public GridViewColumns(Elem parent, XName name, GridView view)
            :
            base(parent, name)
        {
            View = view;
            Widths = new AttrString(this, "Widths", "");
        }

        /// <summary>
        /// Gives the columns their saved widths; with none saved the widths stay.
        /// </summary>
        public void SetColumns()
        {
            string[] widths = Widths.Val.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
            for (int i = 0; i < widths.Length && i < View.Columns.Count; i++)
            {
                double width;
                if (double.TryParse(widths[i], NumberStyles.Float, CultureInfo.InvariantCulture, out width))
                    View.Columns[i].Width = width;
            }
        }

        public void GetColumns()
        {
            string[] widths = new string[View.Columns.Count];
            for (int i = 0; i < widths.Length; i++)
                widths[i] = View.Columns[i].ActualWidth.ToString(CultureInfo.InvariantCulture);
            Widths.Val = string.Join(",", widths);
        }
    }
}
