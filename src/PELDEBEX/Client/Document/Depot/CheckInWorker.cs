/*
 * Checks a depot document in on a background worker and refreshes its row in the tree list. _Run
 * forwards the store's upload progress to the worker, syncs the document through
 * DocumentWatchManager, checks it in as the logged-in user, stops watching it, reloads it and
 * updates its tree node. On failure it logs the error and usually shows an error box. Either way
 * it unhooks the progress handler and returns the same item.
 */
using System;
using PELDEBEX.Client.Access.Proxy;
using PELDEBEX.Library.BaseTreeList;
using PELDEBEX.Client.Framework.Documents.DocumentDepot.Types;
using PELDEBEX.Client.Framework.Documents.DocumentDepot.EventArgs;
using PELDEBEX.Client.Framework.Documents.DocumentDepot.DragItems;
using PELDEBEX.Library.BaseWorker;
using PELDEBEX.Library.FormLibrary;
using PELDEBEX.ServerCluster.Common;
using PELDEBEX.ServerCluster.CustomException;
using PELDEBEX.Client.Global;
using PELDEBEX.Client.Language;

namespace PELDEBEX.Client.Document.Depot
{
    class CheckInWorker : AsyncWorker<CheckInArgs, DepotItem>
    {
        /// <summary>
        /// Document store used for the sync, the check-in and the reload; the single-argument
        /// constructor takes it from ServerProvider.
        /// </summary>
        private readonly IDocumentDB m_itemDB;
        protected CtrlBaseTreeList<DepotItem> m_treeList;

        public CheckInWorker(CtrlBaseTreeList<DepotItem> treeList) :
            this(treeList, ServerProvider.Server.DocumentDB)
        { }

        public CheckInWorker(CtrlBaseTreeList<DepotItem> treeList, IDocumentDB itemDB)
        {
            m_treeList = treeList;
            m_itemDB = itemDB;
        }

        TreeListHandler<DepotItem> m_treeListHandler;
        /// <summary>
        /// Created on first use, so the handler wraps the tree list that was given to the
        /// constructor.
        /// </summary>
        TreeListHandler<DepotItem> TreeListHandler
        {
            get 
            {
                if (m_treeListHandler == null)
                    m_treeListHandler = new TreeListHandler<DepotItem>(m_treeList);

                return m_treeListHandler; 
            }
        }

        protected override DepotItem _Run(CheckInArgs param)
        {
            try
            {
                // Subscribed only for this run; the finally block removes it, so repeated runs
                // don't stack handlers.
                m_itemDB.OnProgress += CheckInOnProgress;
                DocumentWatchManager.Instance.SyncDocument(param.Item.Document, m_itemDB);
                m_itemDB.CheckIn(Global.Global.LoginUserId, param.VersionRequest);

                //after check in, remove the document from document watch manager
                DocumentWatchManager.Instance.RemoveDocument(param.Item.Document.Id);

                //after check in, reload the new document
                param.Item.Document = m_itemDB.Load(param.Item.Document.Id);
                // The reloaded document is the checked-in version, so the local file path and the
                // modified flag are cleared to match it.
                param.Item.BinaryFilePath = null;
                param.Item.IfModified = false;
                TreeListHandler.Update(param.Item, false, true);
            }
            catch (FileTransferException ftEx)
            {
                m_logger.Error("Failed to upload file!", ftEx);
                // An FTP authentication failure is logged but not shown to the user; the item
                // comes back unchanged.
                if (ftEx.Type == FileTransferException.ExceptionType.FTPUserAuthenticationError)
                {
                    return param.Item;
                }
                string errorMessage = ftEx.Message;
                string errorTitle = LanguageService.GetString("Dialog.Document.3");
                PELDEBEXMessageBox.Show(errorMessage, errorTitle, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                return param.Item;
            }
            catch (Exception ex)
            {
                m_logger.Error("Failed to check in document!", ex);
                string errorMessage = ex.Message;
                string errorTitle = LanguageService.GetString("Dialog.Document.3");
                PELDEBEXMessageBox.Show(errorMessage, errorTitle, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                return param.Item;
            }
            finally
            {
                m_itemDB.OnProgress -= CheckInOnProgress;
            }

            return param.Item;
        }


        /// <summary>
        /// Relays the store's byte counts and message to the worker's own progress report.
        /// </summary>
        void CheckInOnProgress(object sender, FileTransferEventArgs args)
        {
            OnWorkerProgress(args.BytesTransferred, args.BytesTotal, args.Message);
        }

        private static readonly log4net.ILog m_logger = log4net.LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);
    }
}
