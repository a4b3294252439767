/*
 * Checks out a list of depot items in the background. For each item, the document store checks out
 * the item's document, the returned document replaces the item's copy, the tree row is refreshed,
 * and the document is handed to the watch manager. An item that fails is reported in a message box
 * and left out of the result. While each download runs, its progress goes to the worker's progress
 * channel.
 */
using System.Collections.Generic;
using System.Reflection;
using System.Windows.Forms;
using log4net;
using PELDEBEX.Client.Access.Proxy;
using PELDEBEX.Client.Framework.Documents.DocumentDepot.EventArgs;
using PELDEBEX.Client.Language;
using PELDEBEX.Library.BaseTreeList;
using PELDEBEX.Library.BaseWorker;
using PELDEBEX.Library.FormLibrary;
using PELDEBEX.ServerCluster.Common;
using PELDEBEX.ServerCluster.CustomException;
using PELDEBEX.ServerCluster.Document;

namespace PELDEBEX.Client.Document.Depot
{
    internal class CheckOutWorker : AsyncWorker<IList<DepotItem>, IList<DepotItem>>
    {
        private static readonly ILog m_logger = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
        private readonly IDocumentDB m_itemDB;

        protected CtrlBaseTreeList<DepotItem> m_treeList;
        private TreeListHandler<DepotItem> m_treeListHandler;

        public CheckOutWorker(CtrlBaseTreeList<DepotItem> treeList)
            : this(treeList, ServerProvider.Server.DocumentDB)
        {
        }

        public CheckOutWorker(CtrlBaseTreeList<DepotItem> treeList, IDocumentDB itemDB)
        {
            m_treeList = treeList;
            m_itemDB = itemDB;
        }

        /// <summary>
        /// Built on first use around the tree list given to the constructor, so no handler exists
        /// until an item is updated.
        /// </summary>
        private TreeListHandler<DepotItem> TreeListHandler
        {
            get
            {
                if (m_treeListHandler == null)
                    m_treeListHandler = new TreeListHandler<DepotItem>(m_treeList);
                return m_treeListHandler;
            }
        }

        #region AsyncWorker<IList<DepotItem>,IList<DepotItem>> Members

        protected override IList<DepotItem> _Run(IList<DepotItem> param)
        {
            IList<DepotItem> list = new List<DepotItem>();
            foreach (DepotItem item in param)
            {
                try
                {
                    // Attached per item and removed in the finally block, so the handler listens
                    // only while that item's CheckOut call runs, even when the loop breaks or the
                    // call throws.
                    m_itemDB.OnProgress += CheckOutOnProgress;
                    ServerCluster.Document.Document updatedDocument = m_itemDB.CheckOut(item.Document);
                    item.Document = updatedDocument;
                    TreeListHandler.Update(item, false, true);

                    DocumentWatchManager.Instance.OpenDocument(item.Document.Id, true, m_itemDB);

                    // Only items that passed every step above are returned; a failure at any step
                    // leaves the item out.
                    list.Add(item);
                }
                catch (FileTransferException ex)
                {
                    m_logger.Error("Failed to download file from server!", ex);
                    // A cancelled transfer ends the whole batch without a dialog, so later items
                    // are not checked out; the finally block still detaches the handler.
                    if (ex.Type == ServerCluster.CustomException.FileTransferException.ExceptionType.Cancel)
                        break; //User canceled
                    string message = ex.Message;
                    string caption = LanguageService.GetString("Dialog.Document.2");
                    PELDEBEXMessageBox.Show(message, caption, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                catch (System.Exception ex)
                {
                    m_logger.Error("Failed to check out document!", ex);
                    string message = ex.Message;
                    string caption = LanguageService.GetString("Dialog.Document.2");
                    PELDEBEXMessageBox.Show(message, caption, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                finally
                {
                    m_itemDB.OnProgress -= CheckOutOnProgress;
                }
            }
            return list;
        }

        private void CheckOutOnProgress(object sender, FileTransferEventArgs args)
        {
            // Bytes transferred and bytes total become the worker's current and maximum progress
            // values, and the transfer's message is passed through unchanged.
            OnWorkerProgress(args.BytesTransferred, args.BytesTotal, args.Message);
        }

        #endregion
    }
}
