// Stand-in for the client framework's depot event arguments.
using System.Collections.Generic;
using DevExpress.XtraTreeList.Nodes;
using PELDEBEX.Client.Framework.Business;
using PELDEBEX.ServerCluster.Document;

namespace PELDEBEX.Client.Framework.Documents.DocumentDepot.EventArgs
{
    // Something (files, a drag item, documents) to add to a record's depot, and where.
    public class AssociateEventArgs : System.EventArgs
    {
        public AssociateEventArgs(object itemObj, IEntityItem entity, string entityName, FolderShort folder, TreeListNode destNode)
        {
            ItemObj = itemObj;
            Entity = entity;
            EntityName = entityName;
            Folder = folder;
            DestNode = destNode;
        }

        public object ItemObj { get; }
        public IEntityItem Entity { get; }
        public string EntityName { get; }
        public FolderShort Folder { get; set; }
        public TreeListNode DestNode { get; }
        public bool PreferCurrentFolder { get; set; }
        public bool IfSkipConfirm { get; set; }
    }

    public class DepotItemArgs : System.EventArgs
    {
        public List<DepotItem> Items { get; set; }
    }

    // The folder or document selected in a depot (none when both are null).
    public class SelectionChangedEventArgs : System.EventArgs
    {
        public SelectionChangedEventArgs()
        {
        }

        public SelectionChangedEventArgs(FolderShort folder)
        {
            Folder = folder;
        }

        public SelectionChangedEventArgs(PELDEBEX.ServerCluster.Document.Document document)
        {
            Document = document;
        }

        public FolderShort Folder { get; }
        public PELDEBEX.ServerCluster.Document.Document Document { get; }
    }
}
