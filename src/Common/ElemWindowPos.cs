/*
 * Saves a WPF window's placement into XML-backed attributes and puts it back when the window's
 * handle is created. After restoring, it listens to the window's state, size and location changes
 * and records the placement again on each one. NoGet suppresses that recording while SetPosition
 * is moving the window itself. Nothing is restored until a placement has been recorded once and
 * Valid is true.
 */
using System;
using System.Xml.Linq;
using System.Windows;

namespace Common
{
    // Class for automatic save/restore window position.
    public class ElemWindowPos : Elem
    {
        /// <summary>
        /// Holds the window's restore bounds, which stay its normal size and place even while it is
        /// maximized or minimized.
        /// </summary>
        public AttrRect Bounds;
        /// <summary>
        /// The window's offset from the top-left corner of the screen its bounds fall on.
        /// </summary>
        public AttrPoint RelativePosition;
        public AttrBool Valid;
        public AttrBool Maximized;
        public AttrBool Minimized;
        /// <summary>
        /// Records whether the window was on the same screen as its owner or the main window.
        /// </summary>
        public AttrBool WithParent;

        public Window Wnd;

        /// <summary>
        /// True only while SetPosition runs, so the change events that it raises do not overwrite
        /// the saved values halfway through.
        /// </summary>
        bool NoGet;

        public ElemWindowPos(Elem parent, XName name, Window wnd)
            :
            base(parent, name)
        {
            Bounds = new AttrRect(this, "Bounds", new Rect(0, 0, 0, 0));
            RelativePosition = new AttrPoint(this, "RelativePosition", new Point(0, 0));
            Valid = new AttrBool(this, "Valid", false);
            Maximized = new AttrBool(this, "Maximized", false);
            Minimized = new AttrBool(this, "Minimized", false);
            WithParent = new AttrBool(this, "WithParent", true);
            Wnd = wnd;
            // The handlers for recording changes are attached only after SetPosition in
            // SourceInitialized, so nothing is recorded before the saved placement is applied.
            Wnd.SourceInitialized += Wnd_SourceInitialized;
        }

        void Wnd_SourceInitialized(object sender, EventArgs e)
        {
            SetPosition();
            Wnd.StateChanged += Wnd_StateChanged;
            Wnd.SizeChanged += Wnd_SizeChanged;
            Wnd.LocationChanged += Wnd_LocationChanged;
        }

        void Wnd_StateChanged(object sender, EventArgs e)
        {
            if (!NoGet)
                GetPosition();
        }

        void Wnd_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            if (!NoGet)
                GetPosition();
        }

        void Wnd_LocationChanged(object sender, EventArgs e)
        {
            if (!NoGet)
                GetPosition();
        }

        public void GetPosition()
        {
            Rect rect = Wnd.RestoreBounds;
            Bounds.Val = rect;
            Minimized.Val = Wnd.WindowState == WindowState.Minimized;
            // While the window is minimized, the earlier Maximized value is kept, so a window
            // minimized from the maximized state is restored maximized.
            Maximized.Val = Wnd.WindowState == WindowState.Minimized ? Maximized.Val : Wnd.WindowState == WindowState.Maximized;
            Screen scr = Screen.FromRect(rect);
            // For example, bounds at X 2020, Y 100 on a screen whose bounds start at X 1920, Y 0
            // give a relative position of (100, 100).
            RelativePosition.Val = new Point(rect.X - scr.Bounds.X, rect.Y - scr.Bounds.Y);
            Window parent = Wnd.Owner ?? Application.Current.MainWindow;
            if (parent != null)
                WithParent.Val = scr == Screen.FromRect(parent.RestoreBounds);
            Valid.Val = true;
        }

        static private double bnd(double v, double mn, double mx)
        {
            // Clamps v into the range from mn to mx.
            return v < mn ? mn : (v > mx ? mx : v);
        }

        public void SetPosition()
        {
            if (!Valid.Val)
                return;
            NoGet = true;
            Rect rct = Bounds.Val;
            Screen scr = Screen.FromRect(rct);
            if (WithParent.Val)
            {
                Window parent = Wnd.Owner ?? Application.Current.MainWindow;
                // A main window is its own parent, so it is never moved to another screen.
                if (parent != Wnd)
                {
                    Screen pscr = Screen.FromRect(parent.RestoreBounds);
                    if (scr != pscr)
                    {
                        scr = pscr;
                        // Puts the window on the parent's screen at the same offset it had on its
                        // old screen, keeping its saved size.
                        rct = new Rect(scr.Bounds.Left + RelativePosition.Val.X, scr.Bounds.Top + RelativePosition.Val.Y, rct.Width, rct.Height);
                    }
                }
            }
            double Ofs = 100;
            // The window is made Normal first, so the size and position apply to its restore
            // bounds. Maximized or minimized state is put back afterwards.
            Wnd.WindowState = WindowState.Normal;
            // Size is restored only for resizable windows, so fixed-size windows keep their
            // designed size.
            if (Wnd.ResizeMode == ResizeMode.CanResize || Wnd.ResizeMode == ResizeMode.CanResizeWithGrip)
            {
                Wnd.Width = rct.Width;
                Wnd.Height = rct.Height;
            }
            // Ofs keeps at least 100 pixels on screen. With a working area from 0 to 1920 and a
            // width of 800, Left is clamped to the range -700 to 1820.
            Wnd.Left = bnd(rct.Left, scr.WorkingArea.Left - Wnd.Width + Ofs, scr.WorkingArea.Right - Ofs);
            // Top is never above the working area and at least 100 pixels above its bottom, so the
            // top edge of the window stays reachable.
            Wnd.Top = bnd(rct.Top, scr.WorkingArea.Top, scr.WorkingArea.Bottom - Ofs);
            if (Maximized.Val)
                Wnd.WindowState = WindowState.Maximized;
            // This is checked after Maximized, so a window saved as minimized comes back
            // minimized.
            if (Minimized.Val)
                Wnd.WindowState = WindowState.Minimized;
            NoGet = false;
        }

        public void Restore()
        {
            // Leaves the minimized state for the maximized or normal state, whichever was last
            // recorded.
            Wnd.WindowState = Maximized.Val ? WindowState.Maximized : WindowState.Normal;
        }
    }
}
