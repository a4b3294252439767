/*
 * Builds a zip archive in the background from depot documents. Documents without a valid local
 * file are first downloaded from the server into the temp folder, and each item's BinaryFilePath
 * is redirected to that file. All files are then zipped into a new uniquely named archive in the
 * temp folder, each stored under its item's folder with the document name. The result is the
 * archive path, or null when the run is cancelled or fails.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using log4net;
using PELDEBEX.Client.Access.Proxy;
using PELDEBEX.Client.Framework.Documents.DocumentDepot.EventArgs;
using PELDEBEX.Client.Global;
using PELDEBEX.Client.Language;
using PELDEBEX.Library.Chilkat;
using PELDEBEX.Library.ClientLibrary;
using PELDEBEX.Library.FormLibrary;

namespace PELDEBEX.Client.Document.Depot
{
    internal class CompressWorker : AsyncWorker<IList<CompressItem>, string>
    {
        private static readonly ILog m_logger = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
        private readonly IDocumentDB m_itemDB;

        public CompressWorker()
            : this(ServerProvider.Server.DocumentDB)
        {
        }

        public CompressWorker(IDocumentDB itemDB)
        {
            m_itemDB = itemDB;
        }

        #region AsyncWorker<IList<CompressItem>,string> Members

        /// <summary>
        /// The cancel flag is checked before each phase, so a cancel during preparation skips
        /// zipping and null is returned. Only file transfer errors are caught here; any other
        /// exception leaves _Run.
        /// </summary>
        protected override string _Run(IList<CompressItem> param)
        {
            string archiveFile = null;
            try
            {
                if (!IfCancel)
                    CompressPrepareFiles(param);
                if (!IfCancel)
                    archiveFile = CompressArchive(param);
            }
            catch (ServerCluster.CustomException.FileTransferException ex)
            {
                m_logger.Error("Failed to download file from file server!", ex);
                // On a user cancel, archiveFile is still null because any exception ends the run
                // before CompressArchive returns.
                if (ex.Type == ServerCluster.CustomException.FileTransferException.ExceptionType.Cancel)
                    return archiveFile; //user canceled
                string message = ex.Message;
                string caption = LanguageService.GetString("Dialog.Document.8");
                PELDEBEXMessageBox.Show(message, caption, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            return archiveFile;
        }

        private void CompressPrepareFiles(ICollection<CompressItem> param)
        {
            int countFiles = param.Count;
            int curCountFiles = 0;
            int percent = 0;
            string msg = LanguageService.GetString("Message.Depot.50");
            OnWorkerProgress(percent, 100, msg);

            foreach (CompressItem item in param)
            {
                if (IfCancel) break;
                // An item with a valid local file is used as it is; otherwise the document is read
                // from the server, and the downloaded file becomes the item's file for the zip
                // phase.
                if (!PELDEBEX.Library.CommonLibrary.Disk.IsValidFile(item.DepotItem.BinaryFilePath))
                {
                    //If the document item does not exist locallly yet, download from the server
                    ServerCluster.Document.DocumentLong document = m_itemDB.Read(Global.Global.LoginUserId, item.DepotItem.Document.Id);
                    string file = PELDEBEX.Library.CommonLibrary.Disk.AutoFilename(
                                                Disk.GetTempFolder(Global.Global.TempPath),
                                                Path.GetFileName(item.DepotItem.Document.Name));
                    // The server read leaves the file at TempLoc. Moving it gives it the
                    // document's name inside the temp folder, or a numbered one where a file
                    // with that name is already there.
                    File.Move(document.TempLoc, file); //swap path
                    item.DepotItem.BinaryFilePath = file;
                }
                curCountFiles++;
                // Percent of items done, truncated. With 3 items this reports 33, 66 and then 100.
                percent = (int) (100f*curCountFiles/countFiles);
                msg = string.Format(LanguageService.GetString("Message.Depot.51"), curCountFiles, countFiles);
                OnWorkerProgress(percent, 100, msg);
            }
        }

        /// <summary>
        /// Workhorse of compression
        /// </summary>
        private string CompressArchive(IEnumerable<CompressItem> param)
        {
            // A new GUID names the archive, so separate runs never write to the same output path.
            string outputFile = string.Format("{0}{1}{2}",
                                              Disk.GetTempFolder(),
                                              Path.DirectorySeparatorChar,
                                              Guid.NewGuid() + ".zip");
            IList<ZipInputArg> inputFiles = new List<ZipInputArg>();

            foreach (CompressItem item in param)
            {
                var path = item.DepotItem.BinaryFilePath;
                // The entry path inside the archive is the item's folder plus the document name;
                // with an empty folder, Path.Combine gives just the name and the entry sits at the
                // archive root.
                string target = Path.Combine(item.Folder, item.DepotItem.Document.Name);
                inputFiles.Add(new ZipInputArg(path, target));
            }
            string msg = LanguageService.GetString("Message.Depot.52");
            OnWorkerProgress(0, 100, msg);

            using (var zipLib = new ZipLib(true))
            {
                zipLib.OnWriteZipPercentDone += zipLib_OnWriteZipPercentDone;
                // These handlers feed the zip progress into the same worker progress channel: each
                // new entry resets the bar to 0 with its name, percent updates carry no message,
                // and the end sets the bar to 100.
                zipLib.OnToBeZipped += zipLib_OnToBeZipped;
                zipLib.OnWriteZipEnd += zipLib_OnWriteZipEnd;
                zipLib.CompressFiles(inputFiles, outputFile);
            }
            return outputFile;
        }

        private void zipLib_OnWriteZipEnd(object sender, EventArgs e)
        {
            OnWorkerProgress(100, 100, null);
        }

        private void zipLib_OnToBeZipped(object sender, ToBeZippedEventArgs e)
        {
            string msg = string.Format(LanguageService.GetString("Message.Depot.53"), e.Filename);
            OnWorkerProgress(0, 100, msg);
        }

        private void zipLib_OnWriteZipPercentDone(object sender, WriteZipPercentDoneEventArgs e)
        {
            int percent = e.PercentDone;
            OnWorkerProgress(percent, 100, null);
        }

        #endregion
    }
}
