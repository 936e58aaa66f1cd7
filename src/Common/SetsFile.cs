using System;
using System.IO;
using System.Xml.Linq;

namespace Common
{
    /// <summary>
    /// The root of the settings, kept in the file name + ".xml" in the user's application-data
    /// folder.
    /// </summary>
    public class SetsFile : Elem
    {
        public string Filename;

        public SetsFile(string name)
            :
            base(null, "Settings")
        {
            Filename = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + "\\" + name + ".xml";
        }

        /// <summary>
        /// A missing or unreadable file leaves every default.
        /// </summary>
        public void LoadSettings()
        {
            XElement root;
            try
            {
                root = XElement.Load(Filename);
            }
            catch (Exception)
            {
                return;
            }
            Load(root);
        }

        public void SaveSettings()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(Filename));
            Save().Save(Filename);
        }
    }
}
