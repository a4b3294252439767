/*
 * Copies depot items as CopyWorker does, then places the document items on the clipboard as a drag
 * payload for a later paste or drop.
 */
namespace DragDropWorkers
{
    using System.Collections.Generic;
    using System.Windows.Forms;
    using PELDEBEX.Client.Framework.Documents.DocumentDepot.EventArgs;
    using PELDEBEX.Client.Framework.Documents.DocumentDepot.Types;
    using PELDEBEX.Client.Framework.DragDrop;
    using PELDEBEX.ServerCluster.Object;

    class DragCopyWorker : PELDEBEX.Client.Document.Depot.CopyWorker
    {
        public DragCopyWorker(PELDEBEX.Library.BaseTreeList.CtrlBaseTreeList<DepotItem> treeList)
            : base(treeList, PELDEBEX.Client.Access.Proxy.ServerProvider.Server.DocumentDB)
        {
        }

        /// <summary>
        /// Only document items are kept. The owning entity is taken from the first of them, and the
        /// payload is stored under the DragItem type so a receiver can fetch it by that type.
        /// Returns null when no documents remain.
        /// </summary>
        protected override DataObject GetDragObj(IList<DepotItem> items)
        {
            IList<DepotItem> newItems = new List<DepotItem>();
            foreach (DepotItem item in items)
            {
                if (item.Type == DepotItemType.Document)
                {
                    newItems.Add(item);
                }
            }

            if (newItems.Count == 0)
                return null;

            Entity entity = newItems[0].EntityOwner;
            DragItem<DepotItem> dragItem = new DragItem<DepotItem>(newItems, entity, DragDropAction.Move,  ItemType.Document);

            DataObject dataObject = new DataObject();
            dataObject.SetData(typeof(DragItem<DepotItem>), dragItem);

            return dataObject;
        }

        /// <summary>
        /// When no documents were selected, nothing is placed on the clipboard. All items,
        /// including non-documents, are returned unchanged.
        /// </summary>
        protected override IList<DepotItem> _RunAfter(IList<DepotItem> items)
        {
            DataObject dataObject = GetDragObj(items);

            if (dataObject != null)
            {
                // Passing false asks Windows Forms not to keep the data on the clipboard once the
                // application exits.
                Clipboard.SetDataObject(dataObject, false);
            }

            return items;
        }
    }
}
