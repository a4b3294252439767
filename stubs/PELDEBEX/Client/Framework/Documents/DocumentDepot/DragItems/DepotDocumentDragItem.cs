// Stand-in for the client framework's clipboard item of depot documents (the other depot's cut).
using System.Collections.Generic;
using PELDEBEX.Client.Framework.Documents.DocumentDepot.EventArgs;
using PELDEBEX.Client.Framework.Documents.DocumentDepot.Types;
using PELDEBEX.ServerCluster.Common;

namespace PELDEBEX.Client.Framework.Documents.DocumentDepot.DragItems
{
    public class DepotDocumentDragItem
    {
        public DepotDocumentDragItem(string moduleKey, DepotItem[] documents, CopyType copyType, EntityBase owner)
        {
            DepotDocuments = documents;
            CopyType = copyType;
        }

        public IList<DepotItem> DepotDocuments { get; }
        public CopyType CopyType { get; }
    }
}
