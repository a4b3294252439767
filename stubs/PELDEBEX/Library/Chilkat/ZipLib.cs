// Stand-in for the client's wrapper of the Chilkat zip component, on System.IO.Compression:
// writes a real zip file holding each input file under its entry path, raising progress events.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;

namespace PELDEBEX.Library.Chilkat
{
    public class ZipInputArg
    {
        public ZipInputArg(string sourcePath, string entryPath)
        {
            SourcePath = sourcePath;
            EntryPath = entryPath;
        }

        public string SourcePath { get; }

        public string EntryPath { get; }
    }

    public class WriteZipPercentDoneEventArgs : EventArgs
    {
        public int PercentDone { get; set; }
    }

    public class ToBeZippedEventArgs : EventArgs
    {
        public string Filename { get; set; }
    }

    public sealed class ZipLib : IDisposable
    {
        private readonly bool overwrite;

        /// <param name="overwrite">True replaces an existing zip file; false adds to it.</param>
        public ZipLib(bool overwrite)
        {
            this.overwrite = overwrite;
        }

        public event EventHandler<WriteZipPercentDoneEventArgs> OnWriteZipPercentDone;

        public event EventHandler<ToBeZippedEventArgs> OnToBeZipped;

        public event EventHandler OnWriteZipEnd;

        public void CompressFiles(IList<ZipInputArg> inputs, string zipPath)
        {
            if (overwrite && File.Exists(zipPath))
            {
                File.Delete(zipPath);
            }
            using (ZipArchive archive = ZipFile.Open(zipPath, File.Exists(zipPath) ? ZipArchiveMode.Update : ZipArchiveMode.Create))
            {
                for (int i = 0; i < inputs.Count; i++)
                {
                    OnToBeZipped?.Invoke(this, new ToBeZippedEventArgs { Filename = inputs[i].SourcePath });
                    archive.CreateEntryFromFile(inputs[i].SourcePath, inputs[i].EntryPath.Replace('\\', '/'));
                    OnWriteZipPercentDone?.Invoke(this, new WriteZipPercentDoneEventArgs { PercentDone = (i + 1) * 100 / inputs.Count });
                }
            }
            OnWriteZipEnd?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>Lets go of the event handlers.</summary>
        public void Dispose()
        {
            OnWriteZipPercentDone = null;
            OnToBeZipped = null;
            OnWriteZipEnd = null;
        }
    }
}
