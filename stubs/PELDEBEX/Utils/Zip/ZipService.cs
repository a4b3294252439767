// Stand-in for the client's zip service, on System.IO.Compression: writes a real zip file holding
// each file under its entry path, reporting progress; a cancelled run leaves no file behind.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Threading;

namespace PELDEBEX.Utils.Zip
{
    public enum AsyncRequestStatus
    {
        Running,
        Success
    }

    public class AsyncRequestProgress
    {
        public AsyncRequestStatus Status { get; set; }

        public long Current { get; set; }

        public long Total { get; set; }
    }

    public class ZipEntry
    {
        public ZipEntry(string sourcePath, string entryPath)
        {
            SourcePath = sourcePath;
            EntryPath = entryPath;
        }

        public string SourcePath { get; }

        public string EntryPath { get; }
    }

    public interface IZipService
    {
        void ArchiveFiles(IList<ZipEntry> entries, string zipPath, IProgress<AsyncRequestProgress> progress, CancellationToken cancellationToken);
    }

    public class ZipService : IZipService
    {
        public void ArchiveFiles(IList<ZipEntry> entries, string zipPath, IProgress<AsyncRequestProgress> progress, CancellationToken cancellationToken)
        {
            try
            {
                using (ZipArchive archive = new ZipArchive(File.Create(zipPath), ZipArchiveMode.Create))
                {
                    for (int i = 0; i < entries.Count; i++)
                    {
                        cancellationToken.ThrowIfCancellationRequested();
                        archive.CreateEntryFromFile(entries[i].SourcePath, entries[i].EntryPath.Replace('\\', '/'));
                        progress?.Report(new AsyncRequestProgress { Status = AsyncRequestStatus.Running, Current = i + 1, Total = entries.Count });
                    }
                }
            }
            catch (OperationCanceledException)
            {
                File.Delete(zipPath);
                throw;
            }
            progress?.Report(new AsyncRequestProgress { Status = AsyncRequestStatus.Success, Current = entries.Count, Total = entries.Count });
        }
    }
}
