/*
 * Puts the selected depot documents on the clipboard as a cut, reusing CopyWorker's flow.
 * _RunAfter asks GetDragObj for a data object and sets the clipboard only when one comes back.
 * GetDragObj keeps just the Document items, in their given order, and wraps them in a drag item
 * marked CopyType.Cut.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using PELDEBEX.Client.Access.Proxy;
using PELDEBEX.Client.Framework;
using PELDEBEX.Client.Framework.Documents.DocumentDepot.DragItems;
using PELDEBEX.Client.Framework.Documents.DocumentDepot.EventArgs;
using PELDEBEX.Client.Framework.Documents.DocumentDepot.Types;
using PELDEBEX.Library.BaseTreeList;
using PELDEBEX.ServerCluster.Common;

namespace PELDEBEX.Client.Document.Depot.Components
{
    class CutWorker : CopyWorker
    {
        public CutWorker(CtrlBaseTreeList<DepotItem> treeList) :
            base(treeList, ServerProvider.Server.DocumentDB)
        { }

        protected override DataObject GetDragObj(IList<DepotItem> args)
        {
            // Two passes: the first counts the documents to size the array, the second fills it;
            // other item types are skipped both times.
            int selectedDocNum = 0;

            foreach (DepotItem depotItem in args)
            {
                if (depotItem.Type == DepotItemType.Document)
                    selectedDocNum++;
            }

            // With no documents selected, null is returned and the clipboard is left untouched.
            if (selectedDocNum > 0)
            {
                DepotItem[] selectedDocList = new DepotItem[selectedDocNum];

                int i = 0;
                foreach (DepotItem depotItem in args)
                {
                    if (depotItem.Type == DepotItemType.Document)
                    {
                        selectedDocList[i] = depotItem;
                        i++;
                    }
                }

                // The owner comes from the first document only. For example, a non-document item
                // followed by documents A and B gives the array [A, B], and A's owner is used.
                EntityBase owner = selectedDocList[0].EntityOwner;
                DepotDocumentDragItem depotDragItem =
                    new DepotDocumentDragItem("Documents.DocumentDepot.Modules.ctrlDocumentDepot", selectedDocList, CopyType.Cut, owner);
                DataObject dragObj = new DataObject();
                dragObj.SetData(typeof(DepotDocumentDragItem), depotDragItem);

                return dragObj;
            }
            else
                return null;
        }

        protected override IList<DepotItem> _RunAfter(IList<DepotItem> param)
        {
            DataObject dragObj = GetDragObj(param);
            if (dragObj != null)
                Clipboard.SetDataObject(dragObj);

            return param;
        }
    }
}
