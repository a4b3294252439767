/*
 * Runs document check-out and check-in as background workers over items shown in a tree list,
 * together with two small holder types. CheckOutWorker takes a batch of depot items, checks each
 * out through the document service, refreshes its tree row and has DocumentWatchManager start
 * watching it. CheckInWorker syncs one watched document through the service, checks it in with the
 * given version request, stops watching it, reloads it and clears its local-file state. Both
 * workers subscribe to the service's progress event only while a transfer runs and relay its byte
 * counts as their own progress. Errors raised during the transfer steps are logged and shown in a
 * message box rather than rethrown.
 */
using PELDEBEX.Client.Access.Proxy;
using PELDEBEX.Client.Document.Depot;
using PELDEBEX.Client.Framework.Documents.DocumentDepot.EventArgs;
using PELDEBEX.Client.Language;
using PELDEBEX.Library.BaseTreeList;
using PELDEBEX.Library.BaseWorker;
using PELDEBEX.Library.FormLibrary;
using PELDEBEX.ServerCluster.Common;
using PELDEBEX.ServerCluster.CustomException;
using PELDEBEX.ServerCluster.Document;
using Microsoft.Extensions.Logging;
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using CheckInModels;

namespace DocumentCaching
{
    /// <summary>
    /// Holds a document list and a folder list; the getters return the live lists, not copies, so
    /// callers fill and clear them directly.
    /// </summary>
    internal class DocumentListCache
    {
        private readonly List<DocumentLong> _documents = new List<DocumentLong>();
        private readonly List<Folder> _folders = new List<Folder>();

        public List<Folder> GetFolders()
        {
            return _folders;
        }

        public List<DocumentLong> GetDocuments()
        {
            return _documents;
        }
    }
}

namespace CheckInModels
{
    /// <summary>
    /// Pairs the depot item to check in with the version request sent with it. CheckInWorker
    /// dereferences the item before anything else, so it must be set before the request reaches the
    /// worker.
    /// </summary>
    internal class CheckInItem
    {
        private DepotItem _item;
        private PELDEBEX.ServerCluster.Document.VersionRequest _versionRequest;

        public DepotItem GetItem()
        {
            return _item;
        }

        public void SetItem(DepotItem item)
        {
            _item = item;
        }

        public PELDEBEX.ServerCluster.Document.VersionRequest GetVersionRequest()
        {
            return _versionRequest;
        }

        public void SetVersionRequest(PELDEBEX.ServerCluster.Document.VersionRequest versionRequest)
        {
            _versionRequest = versionRequest;
        }
    }
}

namespace CheckInWorkers
{
    /// <summary>
    /// Checks in one item per run and returns the same item object it was given, whether or not the
    /// check-in succeeded.
    /// </summary>
    internal class CheckInWorker : AsyncWorker<CheckInItem, DepotItem>
    {
        private readonly IDocumentDB _documentService;

        protected CtrlBaseTreeList<DepotItem> treeList;
        private TreeListHandler<DepotItem> _workerTreeListHandler;

        public CheckInWorker(CtrlBaseTreeList<DepotItem> treeList, IDocumentDB documentDB)
        {
            this.treeList = treeList;
            _documentService = documentDB;
        }

        /// <summary>
        /// Built on first access and then reused for every later row update in this worker.
        /// </summary>
        private TreeListHandler<DepotItem> WorkerTreeListHandler =>
            _workerTreeListHandler ??= new TreeListHandler<DepotItem>(treeList);
        protected override DepotItem _Run(CheckInItem request)
        {
            DepotItem item = request.GetItem();
            try
            {
                // Subscribed inside the try so the finally always removes it, and the handler
                // never outlives this run on the injected service.
                _documentService.OnProgress += DocumentService_Progress;
                // The document is synced through this service before CheckIn, and the watch is
                // dropped only after CheckIn returns, so a failed check-in leaves the document
                // still watched.
                DocumentWatchManager.Instance.SyncDocument(item.Document, _documentService);
                _documentService.CheckIn(PELDEBEX.Client.Global.Global.LoginUserId, request.GetVersionRequest());
                DocumentWatchManager.Instance.RemoveDocument(item.Document.Id);
                // The reloaded document replaces the item's copy, and the local path and modified
                // flag are cleared before the tree row is refreshed, so the row shows the item as
                // unmodified.
                item.Document = _documentService.Load(item.Document.Id);
                item.BinaryFilePath = null;
                item.IfModified = false;
                WorkerTreeListHandler.Update(item);
            }
            catch (FileTransferException fe)
            {
                m_logger.LogError(fe, LanguageCodeDefine.IDS_ERR_CHECKIN_FILE_1001);
                // A cancelled transfer is only logged; any other transfer failure also shows the
                // upload error box.
                if (fe.Type != FileTransferException.ExceptionType.Cancel)
                {
                    _ = PELDEBEXMessageBox.Show(LanguageService.GetString(LanguageCodeDefine.IDS_ERR_UPLOAD_FILE),
                        LanguageService.GetString(LanguageCodeDefine.IDS_MSGBOX_ERROR),
                        MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                }
            }
            catch (IOException ie)
            {
                m_logger.LogError(ie, LanguageCodeDefine.IDS_ERR_CHECKIN_FILE_1002);
                _ = PELDEBEXMessageBox.Show(LanguageService.GetString(LanguageCodeDefine.IDS_ERR_UPLOAD_FILE_1003),
                    LanguageService.GetString(LanguageCodeDefine.IDS_MSGBOX_ERROR),
                    MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
            catch (Exception e)
            {
                m_logger.LogError(e, LanguageCodeDefine.IDS_ERR_CHECKIN_FILE_1002);
                _ = PELDEBEXMessageBox.Show(LanguageService.GetString(LanguageCodeDefine.IDS_ERR_ADD_DOCUMENT),
                    LanguageService.GetString(LanguageCodeDefine.IDS_MSGBOX_ERROR),
                    MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
            finally
            {
                _documentService.OnProgress -= DocumentService_Progress;
            }

            return item;
        }

        /// <summary>
        /// Relays the service's transferred and total byte counts, with its message, as this
        /// worker's progress.
        /// </summary>
        void DocumentService_Progress(object sender, FileTransferEventArgs e)
        {
            OnWorkerProgress(e.BytesTransferred, e.BytesTotal, e.Message);
        }
    }
}

namespace CheckOutWorkers
{
    /// <summary>
    /// Processes items in list order and returns only those checked out successfully. A failed item
    /// is skipped and the loop goes on, but a cancelled transfer ends the batch. For items A, B and
    /// C where B fails with a non-cancel error, the result holds A and C; if B's transfer is
    /// cancelled instead, the result holds only A.
    /// </summary>
    internal class CheckOutWorker : AsyncWorker<IList<DepotItem>, IList<DepotItem>>
    {
        private readonly IDocumentDB _documentService;

        protected CtrlBaseTreeList<DepotItem> treeList;
        private TreeListHandler<DepotItem> _workerTreeListHandler;

        public CheckOutWorker(CtrlBaseTreeList<DepotItem> treeList, IDocumentDB documentDB)
        {
            this.treeList = treeList;
            _documentService = documentDB;
        }

        private TreeListHandler<DepotItem> WorkerTreeListHandler =>
            _workerTreeListHandler ??= new TreeListHandler<DepotItem>(treeList);
        protected override IList<DepotItem> _Run(IList<DepotItem> items)
        {
            IList<DepotItem> result = new List<DepotItem>();
            foreach (var item in items)
            {
                try
                {
                    // Attached and detached once per item, so each item's transfer reports through
                    // exactly one subscription.
                    _documentService.OnProgress += DocumentService_Progress;
                    var document = _documentService.CheckOut(item.Document);
                    item.Document = document;
                    WorkerTreeListHandler.Update(item);

                    // Watching starts after the row update; if this call throws, the row already
                    // shows the checked-out document but the item is left out of the result.
                    DocumentWatchManager.Instance.OpenDocument(document.Id, true, _documentService);

                    result.Add(item);
                }
                catch (FileTransferException fe)
                {
                    m_logger.LogError(fe, LanguageCodeDefine.IDS_ERR_CHECKOUT_FILE_1004);
                    if (fe.Type != FileTransferException.ExceptionType.Cancel)
                    {
                        _ = PELDEBEXMessageBox.Show(LanguageService.GetString(LanguageCodeDefine.IDS_ERR_DOWNLOAD_FILE),
                            LanguageService.GetString(LanguageCodeDefine.IDS_MSGBOX_ERROR),
                            MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    }
                    else
                    {
                        // Leaves the foreach after the finally has unsubscribed, so none of the
                        // items after the cancelled one are attempted.
                        break;
                    }
                }
                catch (Exception e)
                {
                    m_logger.LogError(e, LanguageCodeDefine.IDS_ERR_CHECKOUT_FILE_1004);
                    _ = PELDEBEXMessageBox.Show(LanguageService.GetString(LanguageCodeDefine.IDS_ERR_CHECKOUT_FILE),
                        LanguageService.GetString(LanguageCodeDefine.IDS_MSGBOX_ERROR),
                        MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                }
                finally
                {
                    _documentService.OnProgress -= DocumentService_Progress;
                }
            }

            return result;
        }

        void DocumentService_Progress(object sender, FileTransferEventArgs e)
        {
            OnWorkerProgress(e.BytesTransferred, e.BytesTotal, e.Message);
        }
    }
}
