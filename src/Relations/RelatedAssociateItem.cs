/*
 * AssociateItem that also carries the ItemRelation it belongs to, passing the file, entity and
 * folder data to the base constructor.
 */
using System;
using PELDEBEX.Client.Document.Depot;
using PELDEBEX.ServerCluster.Relation;
using PELDEBEX.ServerCluster.Document;
using PELDEBEX.ServerCluster.Object;

namespace Relations
{
    /// <summary>
    /// Associated item together with its item relation
    /// </summary>
    internal class RelatedAssociateItem : AssociateItem
    {
        private ItemRelation m_itemRelation;
        /// <summary>
        /// Ctor
        /// </summary>
        public RelatedAssociateItem(string path, string filename, long size, Guid documentId,
            Entity entity, FolderShort folder, ItemRelation itemRelation)
            : base(path, filename, size, documentId, entity, folder)
        {           
            this.m_itemRelation = itemRelation;
        }

        /// <summary>
        /// Settable after construction, so the relation can be replaced without creating a new
        /// item.
        /// </summary>
        public ItemRelation Relation
        {
            get { return m_itemRelation; }
            set { m_itemRelation = value; }
        }
    }
}
