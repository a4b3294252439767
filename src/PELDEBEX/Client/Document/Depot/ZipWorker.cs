/*
 * Builds a zip archive of depot documents on a background worker. Each CompressItem pairs a depot
 * item with the folder its entry goes under inside the archive. _Run first makes sure every item
 * has a local file, fetching missing ones from the document service into the temp folder, then
 * zips all the files into a new archive in the temp folder and returns its path. IfCancel is
 * checked before each stage, so a cancel before compression yields a null result.
 */
using PELDEBEX.Client.Access.Proxy;
using PELDEBEX.Client.Document.Depot;
using PELDEBEX.Client.Framework.Documents.DocumentDepot.EventArgs;
using PELDEBEX.Client.Language;
using PELDEBEX.Library.FormLibrary;
using PELDEBEX.ServerCluster.Common;
using PELDEBEX.ServerCluster.CustomException;
using PELDEBEX.ServerCluster.Object;
using System;
using System.Collections.Generic;
using System.IO;
using PELDEBEX.Utils.Common;
using PELDEBEX.Utils.Zip;
using System.Threading;
using System.Windows.Forms;
using Disk = PELDEBEX.Utils.Common.Disk;
using Microsoft.Extensions.Logging;

namespace PELDEBEX.Client.Document.Depot
{
    public class CompressItem
    {
        public DepotItem DepotItem;
        public string Folder;
        public CompressItem(string folder, DepotItem depotItem)
        {
            Folder = folder;
            DepotItem = depotItem;
        }
    }
}

namespace Compression
{
    /// <summary>
    /// Returns null when cancelled before compressing or when a transfer fails. Only file-transfer
    /// errors are caught here; any other exception leaves _Run.
    /// </summary>
    internal class ZipWorker : AsyncWorker<IList<CompressItem>, string>
    {
        private readonly IDocumentDB _documentService;

        public ZipWorker(IDocumentDB documentDB)
        {
            _documentService = documentDB;
        }

        protected override string _Run(IList<CompressItem> items)
        {
            string file = null;
            try
            {
                // 1 download
                if(!IfCancel)
                    DownloadFiles(items);
                // 2 compress
                if (!IfCancel)
                    file = Compress(items);
            }
            catch (FileTransferException fe)
            {
                m_logger.LogError(fe, LanguageCodeDefine.IDS_ERR_DOWNLOAD_FILE_1005);
                if (fe.Type != FileTransferException.ExceptionType.Cancel)
                {
                    _ = PELDEBEXMessageBox.Show(LanguageService.GetString(LanguageCodeDefine.IDS_ERR_DOWNLOAD_FILE),
                        LanguageService.GetString(LanguageCodeDefine.IDS_MSGBOX_ERROR),
                        MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                }
            }
            return file;
        }

        private void DownloadFiles(ICollection<CompressItem> items)
        {
            // Progress counts files, not bytes: with 4 items each finished one adds 25, giving 0,
            // 25, 50, 75, 100. An empty list sends only the initial 0 report, so the division is
            // never reached.
            int fileTotal = items.Count;
            int fileIndex = 0;

            int percentage = 0;
            var message = LanguageService.GetString(LanguageCodeDefine.IDS_DOWNLOAD_FILE, fileIndex, fileTotal);
            OnWorkerProgress(percentage, 100, message);

            // download
            foreach (var item in items)
            {
                // Returns without error and leaves earlier downloads in place; _Run then skips
                // compression because IfCancel is still set.
                if (IfCancel)
                    return;
                // An item whose BinaryFilePath already names a valid file is reused as is; only
                // the others are read from the service.
                if(!Disk.IsValidFile(item.DepotItem.BinaryFilePath))
                {
                    var doc = _documentService.Read(PELDEBEX.Client.Global.Global.LoginUserId, item.DepotItem.Document.Id);
                    var path = Disk.AutoFilename(PELDEBEX.Library.ClientLibrary.Disk.GetTempFolder(PELDEBEX.Client.Global.Global.TempPath), Path.GetFileName(item.DepotItem.Document.Name));
                    // The download is moved rather than copied, under a name no file in the temp
                    // folder holds yet; the archive entry keeps the document's own name.
                    File.Move(doc.TempLoc, path);
                    // Compress reads this path to find the local file for the item's entry.
                    item.DepotItem.BinaryFilePath = path;
                }

                fileIndex++;
                percentage = (int)(100f * fileIndex / fileTotal);
                message = LanguageService.GetString(LanguageCodeDefine.IDS_DOWNLOAD_FILE, fileIndex, fileTotal);
                OnWorkerProgress(percentage, 100, message);
            }
        }

        private string Compress(IEnumerable<CompressItem> items)
        {
            // A new GUID in the name keeps each archive path unique; the name carries no
            // extension.
            var archivePath = Path.Combine(PELDEBEX.Library.ClientLibrary.Disk.GetTempFolder(), $"DorvoVanTempZip-{Guid.NewGuid()}");

            IList<ZipEntry> entries = new List<ZipEntry>();
            foreach (var item in items)
            {
                var path = item.DepotItem.BinaryFilePath;
                // The item's folder becomes the entry's directory inside the archive, for example
                // folder "Reports" and document "a.pdf" give "Reports\a.pdf" on Windows.
                var entryPath = Path.Combine(item.Folder, item.DepotItem.Document.Name);
                entries.Add(new ZipEntry(path, entryPath));
            }

            var message = LanguageService.GetString(LanguageCodeDefine.IDS_ZIP_FILE);
            // Resets the bar to 0 with the compression message, since the download stage left it
            // at 100 for a non-empty list.
            OnWorkerProgress(0L, 100, message);
            IZipService zipService = new ZipService();
            // Each status report from the zip service is routed to Progress below.
            zipService.ArchiveFiles(entries, archivePath, new Progress<AsyncRequestProgress>(Progress),
                new CancellationToken());
            return archivePath;
        }

        /// <summary>
        /// Running reports pass the zip service's current and total straight through, Success
        /// forces 100 of 100 with no message, and any other status is ignored.
        /// </summary>
        private void Progress(AsyncRequestProgress arp)
        {
            // Calculate progress
            if (arp.Status == AsyncRequestStatus.Running)
            {
                var message = LanguageService.GetString(LanguageCodeDefine.IDS_ZIP_FILE);
                OnWorkerProgress(arp.Current, arp.Total, message);
            }
            else if (arp.Status == AsyncRequestStatus.Success)
            {
                OnWorkerProgress(100L, 100L, null);
            }
        }
    }
}
