// Stand-in for the client framework's drag-and-drop data: what a copy, cut, link or drag carries and where it is dropped.
using System.Collections.Generic;
using System.Windows.Forms;
using DevExpress.XtraTreeList.Nodes;
using PELDEBEX.ServerCluster.Object;

namespace PELDEBEX.Client.Framework.DragDrop
{
    // A paste of a copied item asks for CreateLink (CtrlDocumentDepot.Handlers.cs PasteSelected), which the link drop
    // registered for the item's type (CtrlDocumentDepot.DeleteOpenDrop.cs RegisterDropTargets) performs: nothing registers
    // a drop of its own for CreateLink.
    [System.Flags]
    public enum DragDropAction
    {
        Copy = 1,
        Move = 2,
        Link = 4,
        CreateLink = Link,
        CopyAfterCancel = 8
    }

    public enum DropType
    {
        Copy,
        Link,
        Move,
        Duplicate
    }

    public interface IDragParam
    {
    }

    public interface IBaseParam : IDragParam
    {
    }

    // The drop target in a tree list and the number of items dropped.
    public class TreeListParam : IBaseParam
    {
        public TreeListParam()
        {
        }

        public TreeListParam(TreeListNode destItem)
        {
            DestItem = destItem;
        }

        public TreeListNode DestItem { get; set; }
        public int Count { get; set; }
    }

    public delegate DragDropEffects DropEffectDelegate(object obj, IBaseParam param);

    public delegate void DropActionDelegate(object obj, IBaseParam param);

    public interface IDragItem
    {
        DragDropAction DragDropAction { get; }
    }

    internal interface ICountedItem
    {
        int Count { get; }
    }

    public class DragItem<T> : IDragItem, ICountedItem
    {
        public DragItem(IList<T> listViews, Entity srcEntity, DragDropAction dragDropAction, ItemType itemType)
        {
            ListViews = listViews;
            SrcEntity = srcEntity;
            DragDropAction = dragDropAction;
            ItemType = itemType;
        }

        public IList<T> ListViews { get; }
        public Entity SrcEntity { get; }
        public DragDropAction DragDropAction { get; }
        public ItemType ItemType { get; }

        int ICountedItem.Count => ListViews.Count;
    }
}
