// Stand-in for the document server's access rights (the logged-in user holds every right).
using System;

namespace PELDEBEX.ServerCluster.Entity
{
    using PELDEBEX.ServerCluster.Object;

    public enum AccessRight
    {
        Read, ReadWrite, Export, Create, Delete, Manages, FullPermit, AlterSharePolicy
    }

    public class OwnerItem
    {
        public OwnerItem(ItemType itemType, Guid id)
        {
            ItemType = itemType;
            Id = id;
        }

        public ItemType ItemType { get; }
        public Guid Id { get; }
    }
}
