// Stand-in for the client's server proxy: the document server's interfaces as the depot calls them.
using System;
using System.Collections.Generic;

namespace PELDEBEX.Client.Access.Proxy
{
    using PELDEBEX.Client.Framework.Business;
    using PELDEBEX.Library.CommonLibrary;
    using PELDEBEX.ServerCluster.Client;
    using PELDEBEX.ServerCluster.Common;
    using PELDEBEX.ServerCluster.Document;
    using PELDEBEX.ServerCluster.Entity;
    using PELDEBEX.ServerCluster.MetaData;
    using PELDEBEX.ServerCluster.Object;
    using PELDEBEX.ServerCluster.Relation;

    public static class ServerProvider
    {
        public static IClientImpl Server { get; set; }
    }

    public interface IClientImpl
    {
        IDocumentDB DocumentDB { get; }
        IFolderDB FolderDB { get; }
        IVersionDB VersionDB { get; }
        ICommentDB CommentDB { get; }
        IRipServer RipServer { get; }
        IDocumentTypeDB DocumentTypeDB { get; }
        IRecordDB<ContactLong> ContactDB { get; }
        IRecordDB<CompanyLong> CompanyDB { get; }
        IRecordDB<ProjectLong> ProjectDB { get; }
        IMetaDB ContactMetaDB { get; }
        IMetaDB CompanyMetaDB { get; }
        IMetaDB ProjectMetaDB { get; }
        IUserDB UserDB { get; }
        IPermissionDB PermissionDB { get; }
        IDocumentCategoryDB DocumentCategoryDB { get; }
    }

    public interface IDocumentDB
    {
        event ProgressEventDlg OnProgress;
        void CancelFileTransfer();
        Document Load(Guid documentId);
        DocumentLong Read(Guid userId, Guid documentId);
        DocumentLong Insert(DocumentLong document, FileUploadArgs args, Guid commentId);
        DocumentLong Copy(DocumentLong document, Guid commentId);
        void Link(DocumentLong document);
        bool Contains(ItemRelation relation);
        Document CheckOut(Document document);
        Document CheckIn(Guid userId, VersionRequest request);
        void UndoCheckOut(Guid userId, Guid documentId);
        void Update(Guid userId, Document document, string localFile);
        void Rename(Guid userId, Guid documentId, string name);
        void Move(Guid userId, Guid documentId, Guid fromFolderId, Guid toFolderId);
        DocumentLong MoveSpecial(DocumentLong document, ItemRelation oldRelation, FileUploadArgs args, Guid commentId);
        void MoveSpecial(DocumentLong document, EntityBase oldOwner, FolderShort oldFolder);
        void Delete(Guid userId, Guid documentId, Guid folderId);
    }

    public interface IFolderDB
    {
        FolderShort RootFolder(Entity owner);
        IList<FolderShort> FoldersFromParentId(Guid parentId);
        IList<Document> DocumentItemsFromFolderId(Guid folderId);
        Guid Insert(Folder folder, Entity owner);
        void Rename(Guid folderId, string name);
        void Move(Guid folderId, Guid newParentId);
        void Delete(Guid folderId, Entity owner);
    }

    public interface IVersionDB
    {
        event EventHandler<FileTransferEventArgs> OnProgress;
        void CancelFileUpload();
        VersionLong Read(Guid versionId);
        VersionLong Read(Guid userId, Guid versionId);
        IList<Version> GetAllVersions(Guid documentId);
        IList<Version> GetAllVersions(Guid userId, Guid documentId);
        Guid GetCurrentVersionItemId(Guid documentId, IList<Version> versions);
        bool SyncVersion(SyncVersionItem item, Guid latestVersionId);
    }

    public interface ICommentDB
    {
        Guid SetComment(string html, Entity owner);
        Guid SetComment(HtmlTextItem html, Entity owner);
        string GetCommentFile(Guid commentId);
    }

    public interface IDocumentTypeDB
    {
        IList<DocumentType> ReadAll();
    }

    public interface IRecordDB<T>
    {
        T Read(Guid id);
    }

    public interface IMetaDB
    {
        IList<IEntityMeta> LoadAll();
    }

    public interface IUserDB
    {
        UserItem UserFromUserId(Guid userId);
    }

    public interface IPermissionDB
    {
        bool IsAuthorized(object item, AccessRight right);
        bool AllowSystemConfig();
    }

    public interface IDocumentCategoryDB
    {
        IItemTree ReadTree();
    }

    public interface IRipServer
    {
        string UploadFile(string localPath);
        string BeginRequest(string serverInput);
        bool QueryRequest(string requestId, out string serverOutput, out bool success);
        string DownloadFile(string serverOutput);
        void EndRequest(string requestId);
    }
}
