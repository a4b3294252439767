/*
 * Copy worker for depot tree items. It downloads document items to a temporary location through
 * the document store and reports transfer progress. It also builds a drag-and-drop payload from
 * the document items. Folder and other item types are not downloaded and are left out of the drag
 * payload.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using PELDEBEX.Client.Access.Proxy;
using PELDEBEX.Client.Framework.DragDrop;
using PELDEBEX.Client.Framework.Documents.DocumentDepot.EventArgs;
using PELDEBEX.Client.Framework.Documents.DocumentDepot.Types;
using PELDEBEX.Client.Global;
using PELDEBEX.Library.BaseTreeList;
using PELDEBEX.ServerCluster.Common;
using PELDEBEX.ServerCluster.Object;
using PELDEBEX.Utils.Common;
using PELDEBEX.Library.BaseWorker;

namespace PELDEBEX.Client.Document.Depot
{
    public class CopyWorker : PELDEBEX.Library.BaseWorker.CopyWorker<
        PELDEBEX.Client.Framework.Documents.DocumentDepot.EventArgs.DepotItem>
    {
        #region ~ Ctor
        public CopyWorker(
            PELDEBEX.Library.BaseTreeList.CtrlBaseTreeList<
            PELDEBEX.Client.Framework.Documents.DocumentDepot.EventArgs.DepotItem> treeList,
            PELDEBEX.Client.Access.Proxy.IDocumentDB itemDB)
        {
            // Keeps the tree list and item type in the base-class fields the copy worker reads.
            this.m_treeList = treeList;
            this.itemDB = itemDB;
            this.m_itemType = PELDEBEX.ServerCluster.Object.ItemType.DocumentFile;
        }
        #endregion

        #region ~ Fields
        /// <summary>
        /// Injected rather than looked up, so subclasses such as LinkWorker choose which document
        /// store is used.
        /// </summary>
        private readonly PELDEBEX.Client.Access.Proxy.IDocumentDB itemDB;
        #endregion

        #region ~ Methods
        /// <summary>
        /// Returns the temporary path of the read document, or null for any item that is not a
        /// document.
        /// </summary>
        protected override string Download(
            PELDEBEX.Client.Framework.Documents.DocumentDepot.EventArgs.DepotItem args, bool ifRaiseProgress)
        {
            string tempLoc;
            //Download Document to temp directory
            switch (args.Type)
            {
                case  PELDEBEX.Client.Framework.Documents.DocumentDepot.Types.DepotItemType.Document:
                    {
                        if (ifRaiseProgress)
                        {
                            // The handler is attached only for the duration of this read and
                            // removed in finally. This keeps it from staying on the shared store
                            // and receiving events from later transfers, even if Read throws.
                            itemDB.OnProgress += transfer_OnProgress;
                        }

                        try
                        {
                            tempLoc = itemDB.Read(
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
                    break;
                default:
                    return null;
            }
            return tempLoc;
        }
        /// <summary>
        /// Forwards byte counts and the message from the store's transfer event to the worker's
        /// progress reporting.
        /// </summary>
        void transfer_OnProgress(object sender, PELDEBEX.ServerCluster.Common.FileTransferEventArgs e)
        {
            OnWorkerProgress(e.BytesTransferred, e.BytesTotal, e.Message);
        }

        protected override void CancelDownload()
        {
            itemDB.CancelFileTransfer();
        }
        #endregion

        #region ~ DragDrop
        /// <summary>
        /// Keeps only document items and returns null when none remain, so a selection of only
        /// folders produces no drag data.
        /// </summary>
        protected override System.Windows.Forms.DataObject GetDragObj(
            System.Collections.Generic.IList<
            PELDEBEX.Client.Framework.Documents.DocumentDepot.EventArgs.DepotItem> args)

        {
            IList<PELDEBEX.Client.Framework.Documents.DocumentDepot.EventArgs.DepotItem> argsToDrop = new List<PELDEBEX.Client.Framework.Documents.DocumentDepot.EventArgs.DepotItem>();
            foreach (PELDEBEX.Client.Framework.Documents.DocumentDepot.EventArgs.DepotItem item in args)
            {
                if (item.Type == PELDEBEX.Client.Framework.Documents.DocumentDepot.Types.DepotItemType.Document)
                {
                    argsToDrop.Add(item);
                }
            }

            if (argsToDrop.Count == 0)
            {
                return null;
            }
            // The whole drag uses the entity owner of the first document, so all items are treated
            // as belonging to that entity.
            PELDEBEX.ServerCluster.Object.Entity entityOwner = argsToDrop[0].EntityOwner;
            PELDEBEX.Client.Framework.DragDrop.DragItem<PELDEBEX.Client.Framework.Documents.DocumentDepot.EventArgs.DepotItem> dragItem = new PELDEBEX.Client.Framework.DragDrop.DragItem<PELDEBEX.Client.Framework.Documents.DocumentDepot.EventArgs.DepotItem>(argsToDrop, entityOwner, PELDEBEX.Client.Framework.DragDrop.DragDropAction.Copy, PELDEBEX.ServerCluster.Object.ItemType.DocumentFile);
            DataObject obj = new DataObject();
            // Stored under the DragItem generic type, so a drop target must request that same type
            // to read it back.
            obj.SetData(typeof(PELDEBEX.Client.Framework.DragDrop.DragItem<PELDEBEX.Client.Framework.Documents.DocumentDepot.EventArgs.DepotItem>), dragItem);
            return obj;
        }
        #endregion
    }
}
