// Stand-in for the document server's item relation: an item (document) tied to a record.
using System;

namespace PELDEBEX.ServerCluster.Relation
{
    using PELDEBEX.ServerCluster.Object;

    public class ItemRelation
    {
        public ItemRelation(EntityType leftType, Guid leftId, ItemType rightType, Guid rightId)
        {
            LeftType = leftType;
            LeftId = leftId;
            RightType = rightType;
            RightId = rightId;
        }

        public ItemRelation(EntityType leftType, Guid leftId, ItemType rightType, Guid rightId, ItemDirection direction)
            : this(leftType, leftId, rightType, rightId)
        {
            Direction = direction;
        }

        public EntityType LeftType { get; set; }
        public Guid LeftId { get; set; }
        public ItemType RightType { get; set; }
        public Guid RightId { get; set; }
        public ItemDirection Direction { get; set; }
    }

    // The direction of the related item (an e-mail or recording sent or received).
    public enum ItemDirection
    {
        Incoming, Outgoing
    }
}
