/*
 * Collection of Folder elements that forwards Update to each folder and runs the cleanup scan over
 * all of them in order.
 */
using System.Xml.Linq;
using Common;

namespace TelviVio
{
    public class Folders : ElemCollection<Folder>
    {
        public Folders(Elem parent, XName name) :
            base(parent, name)
        {
        }

        public void Update()
        {
            for (int i = 0; i < Elements.Count; i++)
            {
                this[i].Update();
            }
        }

        static TransString mScanning = "Start scanning";

        public void Check(string logname, Log log)
        {
            // Lower-cased once here because Folder compares it with lower-cased full file names.
            logname = logname.ToLowerInvariant();

            log.Write(SystemIcon.Information, mScanning, null, false);

            for (int i = 0; i < Elements.Count; i++)
            {
                this[i].Check(logname, log);
            }
        }
    }
}
