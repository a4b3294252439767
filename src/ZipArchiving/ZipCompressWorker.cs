/*
 * Builds a zip archive of depot documents on a background worker and returns the archive's path.
 * _Run first makes sure each item has a local file: a missing one is read from the document store
 * and moved into the temp folder. It then packs the files into a GUID-named archive, checking the
 * cancel flag before each stage. Progress runs from 0 to 100, first per fetched file, then from
 * the zip library's events. A file transfer failure yields a null path, and only failures other
 * than cancel are shown to the user.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using log4net;
using PELDEBEX.Client.Access.Proxy;
using PELDEBEX.Client.Document.Depot;
using PELDEBEX.ServerCluster.Document;
using PELDEBEX.Client.Global;
using PELDEBEX.Library.FormLibrary;
using PELDEBEX.Client.Language;
using PELDEBEX.ServerCluster.CustomException;
using CommonDisk = PELDEBEX.Library.CommonLibrary.Disk;
using ClientDisk = PELDEBEX.Library.ClientLibrary.Disk;
using PELDEBEX.Library.Chilkat;

namespace ZipArchiving
{
    /// <summary>
    ///     库目录条目导出
    /// </summary>
    internal class ZipCompressWorker : AsyncWorker<IList<CompressItem>, string>
    {
        /// <summary>
        ///     日志对象
        /// </summary>
        private static readonly ILog Logger = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        ///     文档
        /// </summary>
        private readonly IDocumentDB documentDb;

        /// <summary>
        /// The document store given here is used only to read documents whose local file is
        /// missing.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public ZipCompressWorker(IDocumentDB itemDB)
        {
            documentDb = itemDB;
        }

        /// <summary>
        ///     任务处理体
        /// </summary>
        /// <param name="param">入口参数</param>
        /// <returns>
        ///     出口参数
        /// </returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override string _Run(IList<CompressItem> param)
        {
            // The path stays null if the work is cancelled before archiving or a transfer fails,
            // so callers get null instead of a path.
            var archivePath = default(string);
            try
            {
                if (!IfCancel)
                {
                    FetchFiles(param);
                }
                if (!IfCancel)
                {
                    archivePath = CreateArchive(param);
                }
            }
            catch (FileTransferException ex)
            {
                // Only FileTransferException is handled here; any other exception propagates out
                // of _Run.
                Logger.Error("Worker run exception.", ex);
                // A cancelled transfer (Type Cancel) is only logged; any other type also shows a
                // message box to the user.
                if (ex.Type != FileTransferException.ExceptionType.Cancel)
                {
                    PELDEBEXMessageBox.Show(LanguageService.GetString("Data_export_failure"),
                        LanguageService.GetString("ugcErrMsgTitle"),
                        MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                }
            }
            return archivePath;
        }

        /// <summary>
        ///     爬取后台文件
        /// </summary>
        /// <param name="param">文件清单</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void FetchFiles(ICollection<CompressItem> param)
        {
            var count = param.Count;
            var fileIndex = 0;
            var percent = 0;
            var message = LanguageService.GetString("Worker_Get_Progress_Name", fileIndex, count);
            OnWorkerProgress(percent, 100L, message);
            foreach (var compressItem in param)
            {
                if (IfCancel)
                {
                    break;
                }
                // Items whose binary path already names a valid file are left as they are. Each
                // other item is read from the store for the logged-in user, and its downloaded
                // temp file is moved into place.
                if (!CommonDisk.IsValidFile(compressItem.DepotItem.BinaryFilePath))
                {
                    var documentLong = documentDb.Read(Global.LoginUserId, compressItem.DepotItem.Document.Id);
                    // The downloaded file is moved into the temp folder under the document's own
                    // file name, or a numbered one where a file of that name is already there.
                    var tempFile = CommonDisk.AutoFilename(ClientDisk.GetTempFolder(Global.TempPath),
                        Path.GetFileName(compressItem.DepotItem.Document.Name));
                    File.Move(documentLong.TempLoc, tempFile);
                    // The new path is written back on the item, and CreateArchive later reads it
                    // as the file to pack.
                    compressItem.DepotItem.BinaryFilePath = tempFile;
                }
                ++fileIndex;
                // The calculation is done in floating point and then truncated. For example, after
                // the 3rd of 8 files, 100f*3/8 = 37.5 becomes 37, and the last file gives exactly
                // 100.
                percent = (int)(100f * fileIndex / count);
                message = LanguageService.GetString("Worker_Get_Progress_Name", fileIndex, count);
                OnWorkerProgress(percent, 100L, message);
            }
        }

        /// <summary>
        ///     创建压缩包
        /// </summary>
        /// <param name="param">文件列表</param>
        /// <returns>
        ///     压缩文件路径
        /// </returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private string CreateArchive(IEnumerable<CompressItem> param)
        {
            // A new GUID names each archive, so repeated exports into the same temp folder get
            // distinct names such as <temp>\<guid>.zip.
            var archivePath = string.Format("{0}{1}{2}.zip", ClientDisk.GetTempFolder(), Path.DirectorySeparatorChar, Guid.NewGuid());
            IList<ZipInputArg> inputFiles = new List<ZipInputArg>();
            foreach (var compressItem in param)
            {
                var depotItem = compressItem.DepotItem;
                var filePath = depotItem.BinaryFilePath;
                // Only the file-name part of the document name is kept and joined under the item's
                // folder, so the archive mirrors the folder layout. For example, folder "A" with
                // name "x.doc" gives entry "A\x.doc".
                var entryPath = Path.Combine(compressItem.Folder, Path.GetFileName(depotItem.Document.Name));
                inputFiles.Add(new ZipInputArg(filePath, entryPath));
            }
            var message = LanguageService.GetString("Compress_Uploaded_File_Name");
            OnWorkerProgress(0L, 100L, message);
            // The handlers are attached before CompressFiles so that its events reach the worker's
            // progress. The zip object is disposed whether compression finishes or throws.
            using (var zipLib = new ZipLib(true))
            {
                zipLib.OnWriteZipPercentDone += OnWriteZipPercentDone;
                zipLib.OnToBeZipped += OnToBeZipped;
                zipLib.OnWriteZipEnd += OnWriteZipEnd;
                zipLib.CompressFiles(inputFiles, archivePath);
            }
            return archivePath;
        }

        /// <summary>
        ///     完成
        /// </summary>
        /// <param name="sender"> 事件对象 </param>
        /// <param name="e"> 事件参数 </param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnWriteZipEnd(object sender, EventArgs e)
        {
            OnWorkerProgress(100L, 100L, null);
        }

        /// <summary>
        ///     增加文件
        /// </summary>
        /// <param name="sender"> 事件对象 </param>
        /// <param name="e"> 事件参数 </param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnToBeZipped(object sender, ToBeZippedEventArgs e)
        {
            // Each file about to be zipped resets progress to 0 with the compress message.
            var message = LanguageService.GetString("Compress_Uploaded_File_Name");
            OnWorkerProgress(0L, 100L, message);
        }

        /// <summary>
        ///     写入ZIP事件
        /// </summary>
        /// <param name="sender"> 事件对象 </param>
        /// <param name="e"> 事件参数 </param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnWriteZipPercentDone(object sender, WriteZipPercentDoneEventArgs e)
        {
            // The library's percentage is passed straight through against a total of 100.
            var percentDone = e.PercentDone;
            OnWorkerProgress(percentDone, 100L, null);
        }
    }
}
