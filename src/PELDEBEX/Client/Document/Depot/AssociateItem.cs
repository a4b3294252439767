/*
 * Holds one file's name, size, location and binary id, together with the entity, folder and
 * optional document it is tied to, as plain public fields that callers may set freely.
 */
using PELDEBEX.ServerCluster.Document;
using PELDEBEX.ServerCluster.Object;
using System;

namespace PELDEBEX.Client.Document.Depot
{
    public class AssociateItem
    {
        #region Fields
        public string Filename;

        public long Size;

        public string Path;

        public Guid BinaryItemId;

        public Entity Entity;

        public PELDEBEX.ServerCluster.Document.Document Document;

        public FolderShort Folder;

        public AssociateMode Mode;

        public ItemType ItemType;
        #endregion

        #region Constructor
        public AssociateItem()
        {
        }

        /// <summary>
        /// Neither constructor sets Mode or ItemType, so those keep their enum defaults until
        /// assigned; this one also leaves Document null.
        /// </summary>
        public AssociateItem(string filename, string path, long size, Guid binaryItemId, Entity entity, FolderShort folder)
        {
            Filename = filename;
            Path = path;
            Size = size;
            BinaryItemId = binaryItemId;
            Entity = entity;
            Folder = folder;
        }

        /// <summary>
        /// Same as the shorter constructor but also sets Document.
        /// </summary>
        public AssociateItem(string filename, string path, long size, Guid binaryItemId, Entity entity, PELDEBEX.ServerCluster.Document.Document document, FolderShort folder)
        {
            Filename = filename;
            Path = path;
            Size = size;
            BinaryItemId = binaryItemId;
            Entity = entity;
            Document = document;
            Folder = folder;
        }
        #endregion
    }
}
