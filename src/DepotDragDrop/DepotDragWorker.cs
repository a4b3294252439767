/*
 * Puts the document entries among selected depot items on the clipboard as a copy drag item. After
 * the base copy worker runs, _RunAfter builds a data object with GetDragObj and passes the item
 * list through unchanged. GetDragObj counts document entries first, then fills an array of exactly
 * that size. It tags the drag item with the first document's owner.
 */
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using PELDEBEX.Client.Document.Depot;
using PELDEBEX.Client.Framework.Documents.DocumentDepot.DragItems;
using PELDEBEX.Client.Framework.Documents.DocumentDepot.EventArgs;
using PELDEBEX.Client.Framework.Documents.DocumentDepot.Types;
using PELDEBEX.Client.Framework.DragDrop;
using PELDEBEX.ServerCluster.Common;

namespace DepotDragDrop
{
    /// <summary>
    ///     复件工作类
    /// </summary>
    internal class DepotDragWorker : CopyWorker
    {
        public DepotDragWorker(PELDEBEX.Library.BaseTreeList.CtrlBaseTreeList<DepotItem> treeList)
            : base(treeList, PELDEBEX.Client.Access.Proxy.ServerProvider.Server.DocumentDB)
        {
        }

        /// <summary>
        ///     创建拖动对象
        /// </summary>
        /// <param name="args">库条目集合</param>
        /// <returns>
        ///     数据对象
        /// </returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override DataObject GetDragObj(IList<DepotItem> args)
        {
            // Counting first sizes the array exactly, so the second pass fills every slot. For
            // example, items [Document, Folder, Document] give documentCount 2 and a two-slot
            // array.
            var documentCount = 0;
            foreach (var depotItem in args)
            {
                if (depotItem.Type == DepotItemType.Document)
                {
                    ++documentCount;
                }
            }
            if (documentCount > 0)
            {
                var documents = new DepotItem[documentCount];
                var index = 0;
                foreach (var depotItem in args)
                {
                    if (depotItem.Type == DepotItemType.Document)
                    {
                        documents[index] = depotItem;
                        ++index;
                    }
                }
                // Only the first document's owner is read; the owners of the other documents in
                // the selection are not consulted.
                var entityOwner = documents[0].EntityOwner;
                var dragItem = new DepotDocumentDragItem("Depot", documents,
                    CopyType.Copy, entityOwner);
                var dataObject = new DataObject();
                dataObject.SetData(typeof(DepotDocumentDragItem), dragItem);
                return dataObject;
            }
            // With no document entries, including an empty list, no data object is built and null
            // is returned.
            return null;
        }

        /// <summary>
        ///     任务处理体
        /// </summary>
        /// <param name="param">入口参数</param>
        /// <returns>
        ///     出口参数
        /// </returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override IList<DepotItem> _RunAfter(IList<DepotItem> param)
        {
            var dragObj = GetDragObj(param);
            if (dragObj != null)
            {
                // The clipboard is set only when a data object was built. Passing false means the
                // data does not stay on the clipboard after the application exits.
                Clipboard.SetDataObject(dragObj, false);
            }
            return param;
        }
    }
}
