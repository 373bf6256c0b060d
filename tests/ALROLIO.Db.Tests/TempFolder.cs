/*
 * Creates a uniquely named folder under the system temp path on construction and deletes it with
 * its contents on Dispose; File builds a path inside it.
 */
using System;
using System.IO;

namespace ALROLIO.Db.Tests
{
    /// <summary>
    /// A fresh folder per test, removed afterwards.
    /// </summary>
    public sealed class TempFolder : IDisposable
    {
        public TempFolder()
        {
            Path = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "alrolio-db-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Path);
        }

        public string Path { get; }

        public string File(string name) => System.IO.Path.Combine(Path, name);

        public void Dispose()
        {
            // An IOException, such as a file still held open, is ignored so a leftover folder does
            // not fail the test; other exceptions still propagate.
            try { Directory.Delete(Path, true); } catch (IOException) { }
        }
    }
}
