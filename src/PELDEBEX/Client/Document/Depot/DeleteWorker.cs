/*
 * Delete worker for depot tree items. It lets the base worker decide which items are deleted, then
 * removes each deleted folder or document on the server. Folder deletions are scoped to the first
 * entity of the last request.
 */
using System.Collections.Generic;
using PELDEBEX.Client.Framework.Documents.DocumentDepot.EventArgs;
using PELDEBEX.Client.Framework.Documents.DocumentDepot.Types;
using PELDEBEX.Client.Framework.Main.BusinessPanel.EventArgs;
using PELDEBEX.Client.Global;
using PELDEBEX.Library.BaseTreeList;
using PELDEBEX.ServerCluster.Object;
using PELDEBEX.Library.BaseWorker;

namespace PELDEBEX.Client.Document.Depot
{
    public class DeleteWorker : PELDEBEX.Library.BaseWorker.DeleteWorker<PELDEBEX.Client.Framework.Documents.DocumentDepot.EventArgs.DepotItem>
    {
        public DeleteWorker(
            PELDEBEX.Library.BaseTreeList.CtrlBaseTreeList<PELDEBEX.Client.Framework.Documents.DocumentDepot.EventArgs.DepotItem> treeList,
            PELDEBEX.Client.Framework.Main.BusinessPanel.EventArgs.MultiEntityArgs lastRequest)
        {
            this.m_treeList = treeList;
            this.m_lastRequest = lastRequest;
            this.m_itemType = PELDEBEX.ServerCluster.Object.ItemType.DocumentFile;
        }

        protected override IList<PELDEBEX.Client.Framework.Documents.DocumentDepot.EventArgs.DepotItem> _Run(PELDEBEX.Library.BaseWorker.DeleteParam<PELDEBEX.Client.Framework.Documents.DocumentDepot.EventArgs.DepotItem> param)
        {
            // The base result decides what gets deleted on the server; only items it returns are
            // processed below.
            IList<PELDEBEX.Client.Framework.Documents.DocumentDepot.EventArgs.DepotItem> deleted = base._Run(param);
            foreach (PELDEBEX.Client.Framework.Documents.DocumentDepot.EventArgs.DepotItem item in deleted)
            {
                if (item.Type == PELDEBEX.Client.Framework.Documents.DocumentDepot.Types.DepotItemType.Folder)
                {
                    // Uses the first entity of the last request, so Entities must hold at least
                    // one entry when a folder is deleted.
                    m_server.FolderDB.Delete(item.Folder.FolderId, m_lastRequest.Entities[0].Entity);
                }
                else if (item.Type == PELDEBEX.Client.Framework.Documents.DocumentDepot.Types.DepotItemType.Document)
                {
                    // A document delete needs its folder, so item.Folder must be set for document
                    // items.
                    m_server.DocumentDB.Delete(PELDEBEX.Client.Global.Global.LoginUserId, item.Document.Id, item.Folder.FolderId);
                }
            }
            return deleted;
        }
    }
}
