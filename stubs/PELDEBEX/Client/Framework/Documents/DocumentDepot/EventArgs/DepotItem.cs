// Stand-in for the client framework's depot item: one folder or document row of the depot tree.
using System;
using PELDEBEX.Client.Framework.Documents.DocumentDepot.Types;
using PELDEBEX.Library.BaseTreeList;
using PELDEBEX.Library.BaseWorker;
using PELDEBEX.ServerCluster.Document;
using PELDEBEX.ServerCluster.Object;

namespace PELDEBEX.Client.Framework.Documents.DocumentDepot.EventArgs
{
    public class DepotItem : IBaseTreeListArgs, IDownloadArgs
    {
        public DepotItemType Type { get; set; }
        public FolderShort Folder { get; set; }
        public PELDEBEX.ServerCluster.Document.Document Document { get; set; }
        public string ParentID { get; set; }
        public int ImageIndex { get; set; }
        public string BinaryFilePath { get; set; }
        public Entity EntityOwner { get; set; }
        public Guid OwnerId { get; set; }
        public string EntityName { get; set; }
        public string FullPath { get; set; }
        public bool IfModified { get; set; }
        public bool IsRead { get; set; }
        public bool IsKnown { get; set; }
        public Guid CommentId { get; set; }

        // The folder's id for a folder, the document's id for a document.
        public Guid ItemId => Type == DepotItemType.Folder ? Folder.FolderId : Document.Id;

        public ItemType ItemType => ItemType.Document;

        public Guid CheckoutUserId => Document?.CheckoutUserId ?? Guid.Empty;

        // Tree key: "<type>_<id>" (CtrlDocumentDepot.TreeEvents.cs CanPasteFromClipboard).
        public string UID => string.Format("{0}_{1}", Type, ItemId);

        // The shown name: a folder's name, a document's name without its extension (the type column
        // shows the extension; a rename keeps it, CtrlDocumentDepot.TreeEvents.cs).
        public override string ToString()
        {
            return Type == DepotItemType.Folder ? Folder.Name : System.IO.Path.GetFileNameWithoutExtension(Document.Name);
        }
    }
}
