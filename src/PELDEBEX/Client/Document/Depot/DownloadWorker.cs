/*
 * Download worker for depot documents. It reads each item from the server's document store into a
 * temporary location and forwards transfer progress to the worker. It can also cancel the active
 * transfer.
 */
using System;
using System.Windows.Forms;
using PELDEBEX.Client.Access.Proxy;
using PELDEBEX.Client.Framework.DragDrop;
using PELDEBEX.Client.Framework.Documents.DocumentDepot.EventArgs;
using PELDEBEX.Client.Framework.Documents.DocumentDepot.Types;
using PELDEBEX.Client.Framework.Email.Editor.EventArgs;
using PELDEBEX.Client.Global;
using PELDEBEX.Library.BaseTreeList;
using PELDEBEX.ServerCluster.Common;
using PELDEBEX.ServerCluster.Object;
using PELDEBEX.Utils.Common;
using PELDEBEX.Library.BaseWorker;

namespace PELDEBEX.Client.Document.Depot
{
    public class DownloadWorker : PELDEBEX.Library.BaseWorker.DownloadWorker<PELDEBEX.Client.Framework.Documents.DocumentDepot.EventArgs.DepotItem>
    {
        private PELDEBEX.Client.Access.Proxy.IDocumentDB itemDB;
        public DownloadWorker(PELDEBEX.Library.BaseTreeList.CtrlBaseTreeList<
            PELDEBEX.Client.Framework.Documents.DocumentDepot.EventArgs.DepotItem> treeList)
        {
            this.m_treeList = treeList;
            this.m_itemType = PELDEBEX.ServerCluster.Object.ItemType.DocumentFile;
        }

        protected override string Download(
           PELDEBEX.Client.Framework.Documents.DocumentDepot.EventArgs.DepotItem args, bool ifRaiseProgress)
        {
            // The store is fetched again on each download, and CancelDownload uses whichever store
            // was stored last.
            itemDB = ServerProvider.Server.DocumentDB;
            if (ifRaiseProgress)
            {
                // Attached only while this read runs. The finally block detaches it even when Read
                // throws.
                itemDB.OnProgress += transfer_OnProgress;
            }
            try
            {
                return itemDB.Read(
                    PELDEBEX.Client.Global.Global.LoginUserId, args.ItemId).TempLoc;
            }
            finally
            {
                if (ifRaiseProgress)
                {
                    itemDB.OnProgress -= transfer_OnProgress;
                }
            }
        }

        private void transfer_OnProgress(object sender, PELDEBEX.ServerCluster.Common.FileTransferEventArgs e)
        {
            OnWorkerProgress(e.BytesTransferred, e.BytesTotal, e.Message);
        }

        /// <summary>
        /// Depends on Download having set itemDB; before any download the field is null.
        /// </summary>
        protected override void CancelDownload()
        {
            itemDB.CancelFileTransfer();
        }
    }
}
