using System;
using System.IO;
using System.Windows.Forms;

namespace Common
{
    /// <summary>
    /// The tray icon: a Windows Forms NotifyIcon that opens a WPF ContextMenu on a right click.
    /// </summary>
    public class NotifyIcon
    {
        public System.Windows.Forms.NotifyIcon Icon;
        public System.Windows.Controls.ContextMenu ContextMenu;

        /// <summary>
        /// Raised on a left click.
        /// </summary>
        public event EventHandler Click;

        public NotifyIcon()
        {
            Icon = new System.Windows.Forms.NotifyIcon();
            Icon.MouseClick += Icon_MouseClick;
        }

        /// <summary>
        /// Loads the icon from the resource name beside type in its assembly.
        /// </summary>
        public void SetIcon(Type type, string name)
        {
            using (Stream stream = type.Assembly.GetManifestResourceStream(type, name))
                Icon.Icon = new System.Drawing.Icon(stream);
        }

        public string ToolTip
        {
            get { return Icon.Text; }
            set { Icon.Text = value; }
        }

        public bool Visible
        {
            get { return Icon.Visible; }
            set { Icon.Visible = value; }
        }

        private void Icon_MouseClick(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left && Click != null)
                Click(this, EventArgs.Empty);
            if (e.Button == MouseButtons.Right && ContextMenu != null)
                ContextMenu.IsOpen = true;
        }
    }
}
