// Stand-in for the client framework's synchronization event: an item synced from the server and the records it belongs to.
using System.Collections.Generic;
using PELDEBEX.ServerCluster.Object;
using PELDEBEX.ServerCluster.Relation;

namespace PELDEBEX.Client.Framework.Synchronization.EventArgs
{
    public class ItemSyncRecord
    {
        public ItemType ItemType { get; set; }
        public IEnumerable<ItemRelation> ItemRelations { get; set; }
    }

    public class SyncEventArgs : System.EventArgs
    {
        public SyncEventArgs(ItemSyncRecord itemSyncRecord)
        {
            ItemSyncRecord = itemSyncRecord;
        }

        public ItemSyncRecord ItemSyncRecord { get; }
    }
}
