/*
 * An associate item that also carries the item relation it had before a move. The relation is set
 * by the constructor and can be read or replaced through OldRelation.
 */
using PELDEBEX.ServerCluster.Common;
using PELDEBEX.ServerCluster.Document;
using PELDEBEX.ServerCluster.Relation;

namespace PELDEBEX.Client.Document.Depot
{
    internal class MoveAssociateItem : AssociateItem
    {
        private ItemRelation m_oldRelation;

        public MoveAssociateItem(string filename, string path, long size, System.Guid binaryItemId,
            PELDEBEX.ServerCluster.Object.Entity entity, FolderShort folder, ItemRelation oldRelation) :
                base(filename, path, size, binaryItemId, entity, folder)
        {
            m_oldRelation = oldRelation;
        }

        public ItemRelation OldRelation
        {
            get { return m_oldRelation; }
            set { m_oldRelation = value; }
        }
    }
}
