using System;
using System.Reflection;

namespace Common
{
    /// <summary>
    /// Details of the running program, read from the entry assembly and its attributes.
    /// </summary>
    public static class ProgramInfo
    {
        private static Assembly Entry = Assembly.GetEntryAssembly();

        public static string Product
        {
            get { return Entry.GetCustomAttribute<AssemblyProductAttribute>().Product; }
        }

        public static string Company
        {
            get { return Entry.GetCustomAttribute<AssemblyCompanyAttribute>().Company; }
        }

        public static string Title
        {
            get { return Entry.GetCustomAttribute<AssemblyTitleAttribute>().Title; }
        }

        public static string Description
        {
            get { return Entry.GetCustomAttribute<AssemblyDescriptionAttribute>().Description; }
        }

        public static string Copyright
        {
            get { return Entry.GetCustomAttribute<AssemblyCopyrightAttribute>().Copyright; }
        }

        public static string FileVersion
        {
            get { return Entry.GetCustomAttribute<AssemblyFileVersionAttribute>().Version; }
        }

        /// <summary>
        /// Major and minor version, for example "1.0".
        /// </summary>
        public static string ShortVersion
        {
            get
            {
                Version version = Entry.GetName().Version;
                return version.Major + "." + version.Minor;
            }
        }

        /// <summary>
        /// The full path of the program file.
        /// </summary>
        public static string Location
        {
            get { return Entry.Location; }
        }
    }
}
