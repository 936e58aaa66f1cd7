/*
 * Gives WPF BitmapSource images of the standard System.Drawing system icons. Each image is
 * converted on first request and then kept in a static field, so repeated reads return the same
 * object. Icon maps a SystemIcon value to the matching property.
 */
using System.Windows.Media.Imaging;
using System.Windows.Interop;
using System.Windows;

namespace Common
{
    public static class SystemImage
    {
        /// <summary>
        /// Each field is the cache slot for one property and stays null until that property is
        /// first read.
        /// </summary>
        private static BitmapSource _Application;
        private static BitmapSource _Asterisk;
        private static BitmapSource _Error;
        private static BitmapSource _Exclamation;
        private static BitmapSource _Hand;
        private static BitmapSource _Information;
        private static BitmapSource _Question;
        private static BitmapSource _Shield;
        private static BitmapSource _Warning;
        private static BitmapSource _WinLogo;

        /// <summary>
        /// Each property passes its own cache field and icon to GetIcon, so only the first read
        /// does any conversion.
        /// </summary>
        public static BitmapSource Application
        {
            get { return GetIcon(ref _Application, System.Drawing.SystemIcons.Application); }
        }

        public static BitmapSource Asterisk
        {
            get { return GetIcon(ref _Asterisk, System.Drawing.SystemIcons.Asterisk); }
        }

        public static BitmapSource Error
        {
            get { return GetIcon(ref _Error, System.Drawing.SystemIcons.Error); }
        }

        public static BitmapSource Exclamation
        {
            get { return GetIcon(ref _Exclamation, System.Drawing.SystemIcons.Exclamation); }
        }

        public static BitmapSource Hand
        {
            get { return GetIcon(ref _Hand, System.Drawing.SystemIcons.Hand); }
        }

        public static BitmapSource Information
        {
            get { return GetIcon(ref _Information, System.Drawing.SystemIcons.Information); }
        }

        public static BitmapSource Question
        {
            get { return GetIcon(ref _Question, System.Drawing.SystemIcons.Question); }
        }

        public static BitmapSource Shield
        {
            get { return GetIcon(ref _Shield, System.Drawing.SystemIcons.Shield); }
        }

        public static BitmapSource Warning
        {
            get { return GetIcon(ref _Warning, System.Drawing.SystemIcons.Warning); }
        }

        public static BitmapSource WinLogo
        {
            get { return GetIcon(ref _WinLogo, System.Drawing.SystemIcons.WinLogo); }
        }

        /// <summary>
        /// Every case returns the property of the same name. A value with no case gives null
        /// instead of throwing.
        /// </summary>
        public static BitmapSource Icon(SystemIcon id)
        {
            switch (id)
            {
                case SystemIcon.Application:
                    return Application;
                case SystemIcon.Asterisk:
                    return Asterisk;
                case SystemIcon.Error:
                    return Error;
                case SystemIcon.Exclamation:
                    return Exclamation;
                case SystemIcon.Hand:
                    return Hand;
                case SystemIcon.Information:
                    return Information;
                case SystemIcon.Question:
                    return Question;
                case SystemIcon.Shield:
                    return Shield;
                case SystemIcon.Warning:
                    return Warning;
                case SystemIcon.WinLogo:
                    return WinLogo;
                default:
                    return null;
            }
        }

        /// <summary>
        /// Taking the field by ref lets one helper fill whichever cache slot it is given. A slot is
        /// filled only while it is still null, so an image is converted once and then reused.
        /// </summary>
        private static BitmapSource GetIcon(ref BitmapSource save, System.Drawing.Icon icon)
        {
            if (save == null)
                save = GetBitmapSourceFromIcon(icon);
            return save;
        }

        /// <summary>
        /// Public, so icons that are not system icons can be converted the same way without
        /// caching.
        /// </summary>
        public static BitmapSource GetBitmapSourceFromIcon(System.Drawing.Icon icon)
        {
            // Int32Rect.Empty takes the whole icon, and the empty size options keep the icon's own
            // size.
            return Imaging.CreateBitmapSourceFromHIcon(icon.Handle, Int32Rect.Empty, BitmapSizeOptions.FromEmptyOptions());
        }
    }
}
