// Stand-in for the document server's document data types (folders, documents, versions, transfer arguments).
using System;
using System.Collections.Generic;

namespace PELDEBEX.ServerCluster.Document
{
    using PELDEBEX.ServerCluster.Object;
    using PELDEBEX.ServerCluster.Relation;

    public class Document
    {
        public Guid Id { get; set; }
        public Guid DocId { get; set; }
        public string EntityId { get; set; }
        public Guid TaskId { get; set; }
        public string Name { get; set; }
        public long Size { get; set; }
        public Guid OwnerId { get; set; }
        public Guid CheckoutUserId { get; set; }
        public DateTime CheckoutDate { get; set; }
        public DateTime CreatedOn { get; set; }
        public DateTime ModifiedOn { get; set; }
        public Guid VersionId { get; set; }
        public Guid LatestVersionId { get; set; }
        public int Version { get; set; }
        public int VersionCount { get; set; }
    }

    public class DocumentLong
    {
        public Document Document { get; set; }
        public FolderShort FolderShort { get; set; }
        public string TempLoc { get; set; }
        public IList<ItemRelation> ItemRelation { get; set; }
    }

    public class Folder
    {
        public Guid Id { get; set; }
        public string Name { get; set; }
        public Guid ParentId { get; set; }
        public Guid OwnerId { get; set; }
    }

    public class FolderShort
    {
        public FolderShort()
        {
        }

        public FolderShort(Folder folder)
        {
            FolderId = folder.Id;
            Name = folder.Name;
            OwnerId = folder.OwnerId;
        }

        public Guid FolderId { get; set; }
        public string Name { get; set; }
        public Guid OwnerId { get; set; }
    }

    public class Version
    {
        public Guid Id { get; set; }
        public Guid DocumentId { get; set; }
        public Guid BinaryFileId { get; set; }
        public string Label { get; set; }
        public DateTime CreatedOn { get; set; }
        public Guid CheckInUserId { get; set; }
        public long Size { get; set; }
        public Guid CommentId { get; set; }
    }

    public class VersionLong
    {
        public Version Version { get; set; }
        public string TempLoc { get; set; }
    }

    public class VersionRequest
    {
        public Guid DocumentId { get; set; }
        public string DocumentName { get; set; }
        public Guid OldVersionId { get; set; }
        public string VersionLabel { get; set; }
        public Guid CommentId { get; set; }
        public bool CreateNewVersion { get; set; }
    }

    public enum BinaryFileUploadType
    {
        Document, Duplicate, CheckIn
    }

    public class FileUploadArgs
    {
        public FileUploadArgs(Entity entity, BinaryFileUploadType type, string fileName)
        {
            Entity = entity;
            Type = type;
            FileName = fileName;
        }

        public Entity Entity { get; }
        public BinaryFileUploadType Type { get; }
        public string FileName { get; }
    }
}

namespace PELDEBEX.ServerCluster.Document
{
    public class SyncVersionItem
    {
        public SyncVersionItem(Guid documentId, Guid versionId)
        {
            DocumentId = documentId;
            VersionId = versionId;
        }

        public Guid DocumentId { get; }
        public Guid VersionId { get; }
    }

    public class DocumentType
    {
        public string Name { get; set; }
    }
}
