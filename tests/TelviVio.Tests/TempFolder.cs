using System;
using System.IO;
using Xunit;

// Translation.Index and the thread culture are shared by every test, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace TelviVio.Tests
{
    /// <summary>
    /// A new folder for each test, with capital letters in its name, removed after the test.
    /// </summary>
    public class TempFolder : IDisposable
    {
        public string Dir;

        public TempFolder()
        {
            Dir = Path.Combine(Path.GetTempPath(), "TelviVio Tests " + Guid.NewGuid().ToString("N").ToUpperInvariant());
            Directory.CreateDirectory(Dir);
        }

        public void Dispose()
        {
            Directory.Delete(Dir, true);
        }
    }
}
