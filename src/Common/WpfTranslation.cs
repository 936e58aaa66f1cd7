/*
 * Walks a WPF element tree, finds text values that start with '#', and records each one as a
 * TransString subclass that remembers where the text came from. The constructor runs CheckElement
 * on the root, which recurses through resources, tooltips, context menus, headers, content, items,
 * decorator and panel children, read-only text boxes, GridView headers and TextBlock runs,
 * appending each find to List. Each recorded object strips the leading '#' to get its default
 * text. On Update it writes its current Translation back to the same property, dictionary key or
 * item slot. Update on the whole object pushes every entry in List, and RemoveTranslation passes
 * each entry to Translation.Remove.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;

namespace Common
{
    public class WpfTranslation
    {
        /// <summary>
        /// Base for every recorded target: the value is cast to string and its first character, the
        /// '#' marker, is cut off, so "#Save" becomes the default text "Save". The cast would throw
        /// for a non-string and Substring(1) for an empty string, so CheckElement builds these only
        /// after IsTransString has passed.
        /// </summary>
        public class MarkedString : TransString
        {
            public MarkedString(object def) :
                base(((string)def).Substring(1), false)
            {
            }
        }

        public class Resource_String : MarkedString
        {
            /// <summary>
            /// Dictionary and Key are kept so Update can store the translated text under the same
            /// key it was read from.
            /// </summary>
            public ResourceDictionary Dictionary;
            public string Key;

            public Resource_String(ResourceDictionary dictionary, string key) :
                base(dictionary[key])
            {
                Dictionary = dictionary;
                Key = key;
            }

            public override void Update()
            {
                Dictionary[Key] = Translation;
            }
        }

        /// <summary>
        /// This class and the ones below it follow the same pattern: the constructor reads the
        /// marked value from one property and keeps its owner, and Update assigns Translation back
        /// to that same property.
        /// </summary>
        public class Window_Title : MarkedString
        {
            public Window Element;

            public Window_Title(Window element) :
                base(element.Title)
            {
                Element = element;
            }

            public override void Update()
            {
                Element.Title = Translation;
            }
        }

        public class FrameworkElement_ToolTip : MarkedString
        {
            public FrameworkElement Element;

            public FrameworkElement_ToolTip(FrameworkElement element) :
                base(element.ToolTip)
            {
                Element = element;
            }

            public override void Update()
            {
                Element.ToolTip = Translation;
            }
        }

        public class ContentControl_Content : MarkedString
        {
            public ContentControl Element;

            public ContentControl_Content(ContentControl element) :
                base(element.Content)
            {
                Element = element;
            }

            public override void Update()
            {
                Element.Content = Translation;
            }
        }

        public class HeaderedContentControl_Header : MarkedString
        {
            public HeaderedContentControl Element;

            public HeaderedContentControl_Header(HeaderedContentControl element) :
                base(element.Header)
            {
                Element = element;
            }

            public override void Update()
            {
                Element.Header = Translation;
            }
        }

        public class ItemsControl_Item : MarkedString
        {
            public ItemsControl Element;
            /// <summary>
            /// Index is fixed when the item is found, and Update writes to whatever position Index
            /// names at that time, so the entry depends on Items keeping its order and length after
            /// the scan.
            /// </summary>
            public int Index;

            public ItemsControl_Item(ItemsControl element, int index) :
                base(element.Items[index])
            {
                Element = element;
                Index = index;
            }

            public override void Update()
            {
                Element.Items[Index] = Translation;
            }
        }

        public class HeaderedItemsControl_Header : MarkedString
        {
            public HeaderedItemsControl Element;

            public HeaderedItemsControl_Header(HeaderedItemsControl element) :
                base(element.Header)
            {
                Element = element;
            }

            public override void Update()
            {
                Element.Header = Translation;
            }
        }

        public class TextBox_Text : MarkedString
        {
            public TextBox Element;

            public TextBox_Text(TextBox element) :
                base(element.Text)
            {
                Element = element;
            }

            public override void Update()
            {
                Element.Text = Translation;
            }
        }

        public class GridView_ColumnHeaderToolTip : MarkedString
        {
            public GridView Element;

            public GridView_ColumnHeaderToolTip(GridView element) :
                base(element.ColumnHeaderToolTip)
            {
                Element = element;
            }

            public override void Update()
            {
                Element.ColumnHeaderToolTip = Translation;
            }
        }

        public class GridViewColumn_Header : MarkedString
        {
            public GridViewColumn Element;

            public GridViewColumn_Header(GridViewColumn element) :
                base(element.Header)
            {
                Element = element;
            }

            public override void Update()
            {
                Element.Header = Translation;
            }
        }

        public class Run_Text : MarkedString
        {
            public Run Element;

            public Run_Text(Run element) :
                base(element.Text)
            {
                Element = element;
            }

            public override void Update()
            {
                Element.Text = Translation;
            }
        }

        /// <summary>
        /// Holds every marked target found so far, in the order CheckElement met them; CheckElement
        /// only appends, so scanning the same tree twice records each target twice.
        /// </summary>
        public List<TransString> List;

        public WpfTranslation(FrameworkElement element)
        {
            List = new List<TransString>();
            CheckElement(element);
        }

        /// <summary>
        /// True only when the property's base value was set directly on the object, as with a XAML
        /// attribute, and is not animated, coerced or an expression such as a binding. Values
        /// coming from styles, templates or bindings are never recorded, so only values the element
        /// holds locally are later overwritten.
        /// </summary>
        bool IsLocal(DependencyObject obj, DependencyProperty property)
        {
            var source = DependencyPropertyHelper.GetValueSource(obj, property);
            return source.BaseValueSource == BaseValueSource.Local &&
                !source.IsAnimated && !source.IsCoerced && !source.IsExpression;
        }

        /// <summary>
        /// A candidate must be a non-empty string whose first character is '#'; null and non-string
        /// values give false, which lets callers pass "as string" results straight in.
        /// </summary>
        bool IsTransString(object obj)
        {
            return obj is string && ((string)obj).Length > 0 && ((string)obj)[0] == '#';
        }

        /// <summary>
        /// Each type test below is a separate if, not an else-if, so an element that matches
        /// several types goes through every matching branch; a ListView, for example, is also an
        /// ItemsControl. Values that are not marked strings are passed back in as FrameworkElement,
        /// and the null check ends the recursion for anything else.
        /// </summary>
        public void CheckElement(FrameworkElement element)
        {
            if (element == null) { return; }

            // Entries with a non-empty string key are recorded when their value is a marked string
            // and scanned when it is a FrameworkElement; entries with non-string keys are skipped
            // entirely.
            foreach (System.Collections.DictionaryEntry e in element.Resources)
            {
                string name = e.Key as string;
                if (name != null && name.Length > 0)
                {
                    if (IsTransString(e.Value as string))
                    {
                        List.Add(new Resource_String(element.Resources, name));
                    }
                    else
                    {
                        CheckElement(e.Value as FrameworkElement);
                    }
                }
            }

            // A Window is also a ContentControl, so its Content is reached in the ContentControl
            // branch further down.
            if (element is Window)
            {
                var control = element as Window;
                if (IsLocal(control, Window.TitleProperty) && IsTransString(control.Title))
                {
                    List.Add(new Window_Title(control));
                }
            }

            // The tooltip and the later header and content checks share one shape: a marked string
            // is recorded, and otherwise the value is scanned in case it is an element holding
            // marked text, such as a TextBlock used as a tooltip.
            if (IsLocal(element, FrameworkElement.ToolTipProperty) && element.ToolTip != null)
            {
                if (IsTransString(element.ToolTip))
                {
                    List.Add(new FrameworkElement_ToolTip(element));
                }
                else
                {
                    CheckElement(element.ToolTip as FrameworkElement);
                }
            }

            // ContextMenu is an ItemsControl, so recursing on it reaches its MenuItem headers
            // through the ItemsControl branch.
            if (IsLocal(element, FrameworkElement.ContextMenuProperty) && element.ContextMenu != null)
            {
                CheckElement(element.ContextMenu);
            }

            // HeaderedContentControl derives from ContentControl, so its Header is handled inside
            // this branch, and Content is checked for both.
            if (element is ContentControl)
            {
                var headered = element as HeaderedContentControl;
                if (headered != null && IsLocal(headered, HeaderedContentControl.HeaderProperty) && headered.Header != null)
                {
                    if (IsTransString(headered.Header))
                    {
                        List.Add(new HeaderedContentControl_Header(headered));
                    }
                    else
                    {
                        CheckElement(headered.Header as FrameworkElement);
                    }
                }

                var control = element as ContentControl;
                if (IsLocal(control, ContentControl.ContentProperty) && control.Content != null)
                {
                    if (IsTransString(control.Content))
                    {
                        List.Add(new ContentControl_Content(control));
                    }
                    else
                    {
                        CheckElement(control.Content as FrameworkElement);
                    }
                }
            }

            if (element is ItemsControl)
            {
                var headered = element as HeaderedItemsControl;
                if (headered != null && IsLocal(headered, HeaderedItemsControl.HeaderProperty) && headered.Header != null)
                {
                    if (IsTransString(headered.Header))
                    {
                        List.Add(new HeaderedItemsControl_Header(headered));
                    }
                    else
                    {
                        CheckElement(headered.Header as FrameworkElement);
                    }
                }

                var control = element as ItemsControl;
                for (int i = 0; i < control.Items.Count; i++)
                {
                    // Items from an ItemsSource are read-only, so they are not taken.
                    if (control.ItemsSource == null && IsTransString(control.Items[i]))
                    {
                        List.Add(new ItemsControl_Item(control, i));
                    }
                    else
                    {
                        // Items that are not recorded, including every item while ItemsSource is
                        // set, are still scanned when they are FrameworkElements, for example
                        // MenuItems declared in XAML.
                        CheckElement(control.Items[i] as FrameworkElement);
                    }
                }
            }

            // Decorator covers single-child containers such as Border, and Panel covers Grid or
            // StackPanel; children that are not FrameworkElements become null and are skipped.
            if (element is Decorator)
            {
                var control = element as Decorator;
                CheckElement(control.Child as FrameworkElement);
            }

            if (element is Panel)
            {
                var control = element as Panel;
                foreach (UIElement uie in control.Children)
                {
                    CheckElement(uie as FrameworkElement);
                }
            }

            if (element is TextBox)
            {
                var control = element as TextBox;
                // Editable text boxes are never recorded; the text must also be set locally and
                // start with '#'.
                if (control.IsReadOnly && IsLocal(control, TextBox.TextProperty) && IsTransString(control.Text))
                {
                    List.Add(new TextBox_Text(control));
                }
            }

            if (element is ListView)
            {
                var listView = element as ListView;
                // Only a GridView view is examined. Its column header tooltip and each column's
                // Header follow the record-or-scan pattern, and IsLocal filters out bound or
                // styled headers.
                if (listView.View is GridView)
                {
                    var gridView = listView.View as GridView;
                    if (IsLocal(gridView, GridView.ColumnHeaderToolTipProperty) && gridView.ColumnHeaderToolTip != null)
                    {
                        if (IsTransString(gridView.ColumnHeaderToolTip))
                        {
                            List.Add(new GridView_ColumnHeaderToolTip(gridView));
                        }
                        else
                        {
                            CheckElement(gridView.ColumnHeaderToolTip as FrameworkElement);
                        }
                    }

                    foreach (GridViewColumn column in gridView.Columns)
                    {
                        if (IsLocal(column, GridViewColumn.HeaderProperty) && column.Header != null)
                        {
                            if (IsTransString(column.Header))
                            {
                                List.Add(new GridViewColumn_Header(column));
                            }
                            else
                            {
                                CheckElement(column.Header as FrameworkElement);
                            }
                        }
                    }
                }
            }

            if (element is TextBlock)
            {
                var control = element as TextBlock;
                // Only direct Run children of Inlines are checked, so text inside Bold, Span or
                // other container inlines is not reached; IsLocal is not applied here.
                foreach (Inline inl in control.Inlines)
                {
                    if ((inl is Run) && IsTransString((inl as Run).Text))
                    {
                        List.Add(new Run_Text(inl as Run));
                    }
                }
            }
        }

        /// <summary>
        /// List itself is not cleared by this.
        /// </summary>
        public void RemoveTranslation()
        {
            foreach (TransString s in List)
            {
                Translation.Remove(s);
            }
        }

        /// <summary>
        /// Writes each entry's current Translation back to its target in List order; calling it
        /// again re-applies whatever Translation holds at that time.
        /// </summary>
        public void Update()
        {
            foreach (TransString s in List)
            {
                s.Update();
            }
        }
    }
}
