using System.Windows;

namespace Common
{
    /// <summary>
    /// A monitor, with its bounds and working area in WPF units. Two Screens of the same monitor
    /// compare equal.
    /// </summary>
    public class Screen
    {
        public System.Windows.Forms.Screen FormsScreen;
        public Rect Bounds;
        public Rect WorkingArea;

        /// <summary>
        /// The monitor that holds most of rect.
        /// </summary>
        public static Screen FromRect(Rect rect)
        {
            // WPF units are pixels scaled by the system DPI; the primary screen's width in both
            // gives the scale.
            double scale = SystemParameters.PrimaryScreenWidth / System.Windows.Forms.Screen.PrimaryScreen.Bounds.Width;
            Screen screen = new Screen();
            screen.FormsScreen = System.Windows.Forms.Screen.FromRectangle(new System.Drawing.Rectangle((int)(rect.X / scale), (int)(rect.Y / scale), (int)(rect.Width / scale), (int)(rect.Height / scale)));
            screen.Bounds = ToRect(screen.FormsScreen.Bounds, scale);
            screen.WorkingArea = ToRect(screen.FormsScreen.WorkingArea, scale);
            return screen;
        }

        private static Rect ToRect(System.Drawing.Rectangle rect, double scale)
        {
            return new Rect(rect.X * scale, rect.Y * scale, rect.Width * scale, rect.Height * scale);
        }

        public static bool operator ==(Screen a, Screen b)
        {
            return a.FormsScreen.Equals(b.FormsScreen);
        }

        public static bool operator !=(Screen a, Screen b)
        {
            return !(a == b);
        }

        public override bool Equals(object obj)
        {
            Screen screen = obj as Screen;
            return (object)screen != null && this == screen;
        }

        public override int GetHashCode()
        {
            return FormsScreen.GetHashCode();
        }
    }
}
