/*
 * Tracks documents copied from the server into a watched local folder, notices when they are
 * written to, and sends their content back to a document database. Opening a document fetches it
 * once, moves it under the watched folder, records its id and path in an in-memory map and logs an
 * Open entry; later opens reuse that file while it still exists. A FileSystemWatcher marks a
 * mapped file as modified on each write, logs that state and raises DocumentChanged, and
 * SyncDocument uploads the file and clears the flag. The map is guarded by a reader-writer lock,
 * and the log list lets the modified state outlive a restart, restored when the single shared
 * instance is built.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Threading;
using DocumentWatchState;
using Microsoft.Extensions.Logging;
using PELDEBEX.Client.Access.Proxy;
using PELDEBEX.Client.Global;
using PELDEBEX.ServerCluster.Document;
using PELDEBEX.Library.LogList;
using PELDEBEX.Utils.Common;

namespace PELDEBEX.Client.Document.Depot
{
    /// <summary>
    /// Serializable snapshot of one watched document's id, local path and modified flag, written to
    /// the log list and read back by the manager's constructor to rebuild its map.
    /// </summary>
    [Serializable]
    internal class DocumentLog
    {
        private Guid m_documentId;
        private string m_filePath;
        private bool m_isModified;

        public DocumentLog(Guid documentId, string filePath, bool isModified)
        {
            m_documentId = documentId;
            m_filePath = filePath;
            m_isModified = isModified;
        }

        public Guid DocumentId { get { return m_documentId; } }
        public string FilePath { get { return m_filePath; } }
        public bool IsModified { get { return m_isModified; } }
    }

    public class DocumentWatchManager
    {
        /// <summary>
        /// Wait limit for every acquire of m_docFileLock; ReaderWriterLock throws an
        /// ApplicationException if the lock isn't granted within this one minute.
        /// </summary>
        private static readonly TimeSpan LockTimeout = new TimeSpan(0, 1, 0);
        private static readonly ILogger _logger = ApplicationLogging.CreateLogger(typeof(DocumentWatchManager));

        /// <summary>
        /// Guards m_docfiles: lookups take the reader lock, while adding or replacing entries takes
        /// the writer lock.
        /// </summary>
        private readonly ReaderWriterLock m_docFileLock;
        /// <summary>
        /// Maps a document item id to its local copy and modified flag; entries come from the
        /// restored log or from opening a document and are dropped by RemoveDocument.
        /// </summary>
        private readonly IDictionary<Guid, WatchedDocument> m_docfiles;
        private readonly FileSystemWatcher m_watcher;

        public delegate void DocumentChangedHandler(Guid documentItemId);
        public event DocumentChangedHandler DocumentChanged;

        /// <summary>
        /// Journal of Open and Close entries keyed by document id, stored as
        /// DocumentWatcherLogs.lst under the data path.
        /// </summary>
        private readonly LogList<Guid, DocumentLog> m_logList;

        private static readonly object _lockObj = new object();
        private static DocumentWatchManager _instance = null;

        /// <summary>
        /// Builds the single manager on first access; the lock stops two threads from each creating
        /// one, which would start two watchers.
        /// </summary>
        public static DocumentWatchManager Instance
        {
            get
            {
                lock (_lockObj)
                {
                    if (_instance == null)
                    {
                        _instance = new DocumentWatchManager();
                    }
                }

                return _instance;
            }
        }

        /// <summary>
        /// Any exception during setup is logged and swallowed, so Instance still returns an object
        /// even if the log list or watcher was not created.
        /// </summary>
        private DocumentWatchManager()
        {
            m_docFileLock = new ReaderWriterLock();
            m_docfiles = new Dictionary<Guid, WatchedDocument>();

            try
            {
                string path = String.Format("{0}{1}{2}",
                                            Global.Global.DataPath,
                                            Path.DirectorySeparatorChar,
                                            "DocumentWatcherLogs.lst");
                m_logList = new LogList<Guid, DocumentLog>(path);
                IList<DocumentLog> logs = m_logList.LoadList(true);
                // Only last-write changes are reported, so the attribute changes made by
                // OpenDocument and RemoveDocumentInfo do not mark a file as modified.
                m_watcher = new FileSystemWatcher
                {
                    Path = Global.Global.DocumentWatcherPath,
                    IncludeSubdirectories = true,
                    NotifyFilter = NotifyFilters.LastWrite
                };
                m_watcher.Changed += new FileSystemEventHandler(watcher_Changed);

                m_watcher.EnableRaisingEvents = true;
                // Restores only logged documents whose file is still on disk, keeping the logged
                // flag so an unsynced edit stays marked after a restart; a later log for the same
                // id overwrites an earlier one.
                foreach (DocumentLog log in logs)
                {
                    if (File.Exists(log.FilePath))
                    {
                        WatchedDocument docInfo = new WatchedDocument
                        {
                            FilePath = log.FilePath,
                            IsModified = log.IsModified
                        };

                        m_docfiles[log.DocumentId] = docInfo;
                    }
                }
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, "DocumentWatchManager初始化失败");
            }
        }

        /// <summary>
        /// Raises DocumentChanged with the id and does nothing when there are no subscribers; when
        /// called from watcher_Changed, handlers run on the watcher's event thread, not necessarily
        /// the UI thread.
        /// </summary>
        public void OnDocumentChanged(Guid documentItemId)
        {
            if (DocumentChanged != null)
            {
                DocumentChanged(documentItemId);
            }
        }

        /// <summary>
        /// Events are switched off first so none arrive during teardown; detaching with a new
        /// delegate works because delegates compare by target and method. Errors are logged, not
        /// thrown.
        /// </summary>
        public void Close()
        {
            try
            {
                m_watcher.EnableRaisingEvents = false;
                m_watcher.Changed -= new FileSystemEventHandler(watcher_Changed);
                m_watcher.Dispose();
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, "关闭DocumentWatchManager失败");
            }
        }

        /// <summary>
        /// Runs for each last-write notice; writes to files outside the map give Guid.Empty and are
        /// ignored. One save can raise several Changed events, each repeating the flag, the log
        /// entry and the event.
        /// </summary>
        private void watcher_Changed(Object sender, FileSystemEventArgs e)
        {
            Guid docId = GetDocumentIdByFilePath(e.FullPath);
            if (docId != Guid.Empty)
            {
                // The modified state is kept in memory for CheckModified and persisted to the log
                // list, so it survives a restart and is restored by the constructor.
                m_docfiles[docId].IsModified = true;
                AddLog(docId, e.FullPath, true);
                OnDocumentChanged(docId);
            }
        }

        /// <summary>
        /// Linear scan comparing full paths ordinally while ignoring case, so C:\W\A.DOC matches a
        /// stored c:\w\a.doc; returns the first match, or Guid.Empty if none.
        /// </summary>
        private Guid GetDocumentIdByFilePath(string filePath)
        {
            Guid docId = Guid.Empty;

            m_docFileLock.AcquireReaderLock(LockTimeout);
            try
            {
                foreach (var kvp in m_docfiles)
                {
                    WatchedDocument info = kvp.Value;
                    if (string.Compare(filePath, info.FilePath, StringComparison.OrdinalIgnoreCase) == 0)
                    {
                        docId = kvp.Key;
                        break;
                    }
                }
            }
            finally
            {
                m_docFileLock.ReleaseReaderLock();
            }

            return docId;
        }

        /// <summary>
        /// Returns the stored modified flag, or false for an id that isn't in the map.
        /// </summary>
        public bool CheckModified(Guid documentItemId)
        {
            m_docFileLock.AcquireReaderLock(LockTimeout);
            try
            {
                if (m_docfiles.ContainsKey(documentItemId))
                {
                    return m_docfiles[documentItemId].IsModified;
                }
            }
            finally
            {
                m_docFileLock.ReleaseReaderLock();
            }

            return false;
        }

        /// <summary>
        /// Clears the flag after a sync and ignores unknown ids; only the entry's field changes,
        /// the map's contents stay the same.
        /// </summary>
        private void ResetModified(Guid documentItemId)
        {
            m_docFileLock.AcquireReaderLock(LockTimeout);
            try
            {
                if (m_docfiles.ContainsKey(documentItemId))
                {
                    m_docfiles[documentItemId].IsModified = false;
                }
            }
            finally
            {
                m_docFileLock.ReleaseReaderLock();
            }
        }

        /// <summary>
        /// True only when the id is mapped and its file still exists. fileName stays empty for an
        /// unknown id but holds the stored path when the file was deleted, even though false is
        /// returned.
        /// </summary>
        private bool ExistDocumentFile(Guid documentItemId, out string fileName)
        {
            fileName = String.Empty;

            m_docFileLock.AcquireReaderLock(LockTimeout);
            try
            {
                bool exist = m_docfiles.ContainsKey(documentItemId);

                if (exist)
                {
                    WatchedDocument info = m_docfiles[documentItemId];
                    fileName = info.FilePath;
                    if (!File.Exists(fileName))
                    {
                        exist = false;
                    }
                }

                return exist;
            }
            finally
            {
                m_docFileLock.ReleaseReaderLock();
            }
        }

        /// <summary>
        /// Adds or replaces the entry with a fresh record whose flag defaults to false, so a
        /// replaced entry loses any pending modified state; the Open log is written after the
        /// writer lock is released.
        /// </summary>
        private void SetDocumentInfo(Guid documentItemId, string filePath)
        {
            m_docFileLock.AcquireWriterLock(LockTimeout);
            try
            {
                WatchedDocument docInfo = new WatchedDocument
                {
                    FilePath = filePath
                };
                m_docfiles[documentItemId] = docInfo;
            }
            finally
            {
                m_docFileLock.ReleaseWriterLock();
            }

            DocumentLog docLog = new DocumentLog(documentItemId, filePath, false);
            LogEntry<Guid, DocumentLog> logEntry = new LogEntry<Guid, DocumentLog>(documentItemId, LogType.Open, docLog);
            m_logList.Insert(logEntry);
        }

        /// <summary>
        /// Appends an Open entry holding the given modified state; called with true after a write
        /// and with false after a sync.
        /// </summary>
        private void AddLog(Guid documentItemId, string filePath, bool isModified)
        {
            DocumentLog docLog = new DocumentLog(documentItemId, filePath, isModified);
            LogEntry<Guid, DocumentLog> logEntry = new LogEntry<Guid, DocumentLog>(documentItemId, LogType.Open, docLog);
            m_logList.Insert(logEntry);
        }

        /// <summary>
        /// The id must be mapped, otherwise the indexer throws KeyNotFoundException and nothing is
        /// logged. If the file was deleted, SetAttributes throws after the entry is already
        /// removed, and no Close entry is written.
        /// </summary>
        private void RemoveDocumentInfo(Guid documentItemId)
        {
            m_docFileLock.AcquireWriterLock(LockTimeout);
            string fileName;
            try
            {
                fileName = m_docfiles[documentItemId].FilePath;
                m_docfiles.Remove(documentItemId);

                File.SetAttributes(fileName, FileAttributes.ReadOnly);
            }
            finally
            {
                m_docFileLock.ReleaseWriterLock();
            }

            DocumentLog docLog = new DocumentLog(documentItemId, fileName, false);
            LogEntry<Guid, DocumentLog> logEntry = new LogEntry<Guid, DocumentLog>(documentItemId, LogType.Close, docLog);
            m_logList.Insert(logEntry);
        }

        /// <summary>
        /// 同步文档内容到数据库
        /// </summary>
        /// <param name="document">文档</param>
        public void SyncDocument(PELDEBEX.ServerCluster.Document.Document document, IDocumentDB documentDB)
        {
            string docFileName;
            // Nothing happens when the document isn't mapped or its file is gone.
            bool existFile = this.ExistDocumentFile(document.Id, out docFileName);

            if (existFile)
            {
                // File.OpenRead throws if the file can't be opened for reading, for example while
                // another program holds it exclusively, so the update below is skipped.
                using (FileStream stream = File.OpenRead(docFileName))
                {
                }

                documentDB.Update(Global.Global.LoginUserId, document, docFileName);

                // The flag is cleared and logged only after Update returns; if Update throws, the
                // document stays marked modified.
                ResetModified(document.Id);
                AddLog(document.Id, docFileName, false);
            }
        }

        /// <summary>
        /// Unknown ids are ignored; a known one leaves the map, its file is set read-only and a
        /// Close entry is logged.
        /// </summary>
        public void RemoveDocument(Guid documentItemId)
        {
            if (m_docfiles.ContainsKey(documentItemId))
            {
                RemoveDocumentInfo(documentItemId);
            }
        }

        /// <summary>
        /// Open Document in shell
        /// </summary>
        /// <param name="documentItemId"></param>
        public void OpenDocument(Guid documentItemId, bool normal)
        {
            // Reuses the local copy while it still exists, otherwise fetches a new copy through
            // the global server connection and registers it.
            string docFileName = this.GetWatchDocFileName(documentItemId);

            // SetAttributes replaces all attributes: Normal makes the copy writable, ReadOnly
            // stops it being saved over.
            if (normal)
            {
                File.SetAttributes(docFileName, FileAttributes.Normal);
            }
            else
            {
                File.SetAttributes(docFileName, FileAttributes.ReadOnly);
            }

            Process process = new Process();
            ProcessStartInfo startInfo = new ProcessStartInfo
            {
                FileName = docFileName
            };
            process.StartInfo = startInfo;
            // Hands the path to the shell, which opens it with the application registered for its
            // file type.
            process.StartInfo.UseShellExecute = true;
            process.Start();
        }

        /// <summary>
        /// Open Document in shell
        /// </summary>
        /// <param name="documentItemId"></param>
        /// <param name="documentDB"></param>
        public void OpenDocument(Guid documentItemId, bool normal, IDocumentDB documentDB)
        {
            // Same steps as the overload above, but a missing copy is fetched through the given
            // database.
            string docFileName = this.GetWatchDocFileName(documentItemId, documentDB);

            if (normal)
            {
                File.SetAttributes(docFileName, FileAttributes.Normal);
            }
            else
            {
                File.SetAttributes(docFileName, FileAttributes.ReadOnly);
            }

            Process process = new Process();
            ProcessStartInfo startInfo = new ProcessStartInfo
            {
                FileName = docFileName
            };
            process.StartInfo = startInfo;
            process.StartInfo.UseShellExecute = true;
            process.Start();
        }

        /// <summary>
        /// Returns the mapped file if it still exists; otherwise downloads and registers a new
        /// copy, which resets its modified flag to false.
        /// </summary>
        private string GetWatchDocFileName(Guid documentItemId)
        {
            string fileName;
            bool existFile = this.ExistDocumentFile(documentItemId, out fileName);

            if (existFile)
            {
                return fileName;
            }

            fileName = GetDocumentByItemId(documentItemId);
            SetDocumentInfo(documentItemId, fileName);

            return fileName;
        }

        /// <summary>
        /// Same lookup as above, fetching a missing copy through the given database.
        /// </summary>
        private string GetWatchDocFileName(Guid documentItemId, IDocumentDB documentDB)
        {
            string fileName;
            bool existFile = this.ExistDocumentFile(documentItemId, out fileName);

            if (existFile)
            {
                return fileName;
            }

            fileName = GetDocumentByItemId(documentItemId, documentDB);
            SetDocumentInfo(documentItemId, fileName);

            return fileName;
        }

        /// <summary>
        /// Moves the server's temporary copy into a new folder under the watched folder, so the
        /// watcher can see later edits; a move writes nothing there that it could take for an edit.
        /// </summary>
        private static string GetDocumentByItemId(Guid documentItemId)
        {
            // The record supplies the document's name and the path of a temporary copy that is
            // moved below.
            DocumentLong doc = ServerProvider.Server.DocumentDB.Read(Global.Global.LoginUserId, documentItemId);

            string docFileName = BuildDocFileName(
                Disk.GetTempFolder(Global.Global.DocumentWatcherPath), doc.Document.Name);
            // File.Move throws IOException if a file with that name already exists at the target.
            File.Move(doc.TempLoc, docFileName);
            doc.TempLoc = docFileName;

            return docFileName;
        }

        private static string GetDocumentByItemId(Guid documentItemId, IDocumentDB documentDB)
        {
            // Same as the overload above, but reads through the given database.
            DocumentLong doc = documentDB.Read(Global.Global.LoginUserId, documentItemId);

            string docFileName = BuildDocFileName(
                Disk.GetTempFolder(Global.Global.DocumentWatcherPath), doc.Document.Name);
            File.Move(doc.TempLoc, docFileName);
            doc.TempLoc = docFileName;

            return docFileName;
        }

        /// <summary>
        /// Joins folder and name, then checks that the normalized path stays inside the folder.
        /// With folder C:\W\t1, name a.doc gives C:\W\t1\a.doc and passes, while ..\x.doc
        /// normalizes to C:\W\x.doc and throws; the added trailing separator stops C:\W\t10\a.doc
        /// matching C:\W\t1. The joined string is returned without normalizing.
        /// </summary>
        private static string BuildDocFileName(string folder, string name)
        {
            string docFileName = String.Format("{0}{1}{2}", folder, Path.DirectorySeparatorChar, name);
            string baseFull = Path.GetFullPath(folder).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar)
                + Path.DirectorySeparatorChar;
            string full = Path.GetFullPath(docFileName);
            if (!full.StartsWith(baseFull, StringComparison.OrdinalIgnoreCase))
            {
                throw new UnauthorizedAccessException("Document name resolves outside the document folder: " + name);
            }

            return docFileName;
        }
    }
}
