// Stand-in for the vendor's COM class CynoRa.BravoNia, which is not to be had here. Its default
// directory is the user's documents folder.
using System;

namespace CynoRa
{
    public class BravoNia
    {
        public string GetDefaultDirectory()
        {
            return Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments);
        }
    }
}
