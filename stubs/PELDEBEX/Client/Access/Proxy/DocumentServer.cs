// Stand-in for the document server: in-process and in memory. Records, users, folders, documents, versions,
// comments, relations, categories and document types live in lists here; file contents are files under a
// folder of the temp path. Nothing is here that the host or the depot did not put here.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace PELDEBEX.Client.Access.Proxy
{
    using PELDEBEX.Client.Framework.Business;
    using PELDEBEX.Library.CommonLibrary;
    using PELDEBEX.ServerCluster.Client;
    using PELDEBEX.ServerCluster.Common;
    using PELDEBEX.ServerCluster.CustomException;
    using PELDEBEX.ServerCluster.Document;
    using PELDEBEX.ServerCluster.Entity;
    using PELDEBEX.ServerCluster.MetaData;
    using PELDEBEX.ServerCluster.Object;
    using PELDEBEX.ServerCluster.Relation;

    public class DocumentServer : IClientImpl, IUserDB, IPermissionDB, IDocumentCategoryDB, IDocumentTypeDB
    {
        private readonly object m_lock = new object();
        private readonly string m_store = Path.Combine(Path.GetTempPath(), "DocumentServer", Guid.NewGuid().ToString("N"));
        private readonly List<UserItem> m_users = new List<UserItem>();
        private readonly List<Entity> m_records = new List<Entity>();
        private readonly Dictionary<Guid, RecordExtension> m_extensions = new Dictionary<Guid, RecordExtension>();
        private readonly Dictionary<EntityType, MetaDB> m_metas = new Dictionary<EntityType, MetaDB>();
        private readonly List<StoredFolder> m_folders = new List<StoredFolder>();
        private readonly List<Document> m_documents = new List<Document>();
        private readonly List<Version> m_versions = new List<Version>();
        private readonly List<Placement> m_places = new List<Placement>();
        private readonly Dictionary<Guid, string> m_comments = new Dictionary<Guid, string>();
        private readonly List<DocumentType> m_types = new List<DocumentType>();
        private readonly ItemTree m_categories = new ItemTree();

        public DocumentServer()
        {
            Directory.CreateDirectory(m_store);
            m_metas[EntityType.Contact] = new MetaDB();
            m_metas[EntityType.Company] = new MetaDB();
            m_metas[EntityType.Project] = new MetaDB();
            DocumentDB = new DocumentStore(this);
            FolderDB = new FolderStore(this);
            VersionDB = new VersionStore(this);
            CommentDB = new CommentStore(this);
            ContactDB = new RecordDB<ContactLong>(id => new ContactLong { Contact = Record(id), Extension = m_extensions[id] });
            CompanyDB = new RecordDB<CompanyLong>(id => new CompanyLong { Company = Record(id), Extension = m_extensions[id] });
            ProjectDB = new RecordDB<ProjectLong>(id => new ProjectLong { Project = Record(id), Extension = m_extensions[id] });
        }

        // The host's part: the logged-in user, users, records and their fields, categories and document types.

        public Guid LoginUserId { get; set; }

        public Guid AddUser(string name)
        {
            var user = new UserItem { Id = Guid.NewGuid(), Name = name };
            lock (m_lock)
            {
                m_users.Add(user);
            }
            return user.Id;
        }

        public Entity AddRecord(EntityType type, string name)
        {
            var record = new Entity { Id = Guid.NewGuid(), EntityType = type, Name = name };
            lock (m_lock)
            {
                m_records.Add(record);
                m_extensions[record.Id] = new RecordExtension();
            }
            return record;
        }

        public void SetField(Entity record, string name, DataType type, object value)
        {
            lock (m_lock)
            {
                var fields = m_metas[record.EntityType].Fields;
                if (!fields.Any(f => f.Name == name))
                {
                    fields.Add(new EntityMeta { Name = name, DataType = type });
                }
                m_extensions[record.Id].Extensions[name] = value;
            }
        }

        public DocumentCategoryItem AddDocumentCategory(string name, int iconIndex, ItemTreeNode parent = null)
        {
            var item = new DocumentCategoryItem(name, iconIndex);
            lock (m_lock)
            {
                (parent ?? m_categories.RootItem).Nodes.Add(item);
            }
            return item;
        }

        public void AddDocumentType(string name)
        {
            lock (m_lock)
            {
                m_types.Add(new DocumentType { Name = name });
            }
        }

        // IClientImpl

        public IDocumentDB DocumentDB { get; }
        public IFolderDB FolderDB { get; }
        public IVersionDB VersionDB { get; }
        public ICommentDB CommentDB { get; }
        public IRecordDB<ContactLong> ContactDB { get; }
        public IRecordDB<CompanyLong> CompanyDB { get; }
        public IRecordDB<ProjectLong> ProjectDB { get; }
        public IMetaDB ContactMetaDB => m_metas[EntityType.Contact];
        public IMetaDB CompanyMetaDB => m_metas[EntityType.Company];
        public IMetaDB ProjectMetaDB => m_metas[EntityType.Project];
        public IDocumentTypeDB DocumentTypeDB => this;
        public IUserDB UserDB => this;
        public IPermissionDB PermissionDB => this;
        public IDocumentCategoryDB DocumentCategoryDB => this;

        // No conversion server here: PDF conversion sits behind the PDFConvert licence feature, which is refused.
        public IRipServer RipServer => null;

        public UserItem UserFromUserId(Guid userId)
        {
            lock (m_lock)
            {
                return m_users.FirstOrDefault(u => u.Id == userId);
            }
        }

        // The logged-in user holds every right.
        public bool IsAuthorized(object item, AccessRight right)
        {
            return true;
        }

        public bool AllowSystemConfig()
        {
            return true;
        }

        public IItemTree ReadTree()
        {
            return m_categories;
        }

        public IList<DocumentType> ReadAll()
        {
            lock (m_lock)
            {
                return m_types.Select(Clone).ToList();
            }
        }

        // State helpers (called under m_lock).

        private Entity Record(Guid id)
        {
            lock (m_lock)
            {
                return m_records.First(r => r.Id == id);
            }
        }

        private static T Clone<T>(T item)
        {
            return (T)typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(item, null);
        }

        private Document Doc(Guid id)
        {
            return m_documents.First(d => d.Id == id);
        }

        private string ContentFile(Version version)
        {
            return Path.Combine(m_store, version.BinaryFileId.ToString("N"));
        }

        private Version Current(Document doc)
        {
            return m_versions.First(v => v.Id == doc.VersionId);
        }

        private string WorkFile(Guid documentId)
        {
            return Path.Combine(m_store, documentId.ToString("N") + ".work");
        }

        private string OutFile(string name)
        {
            string folder = Path.Combine(m_store, "out", Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            return Path.Combine(folder, name);
        }

        private Version AddVersion(Document doc, string label, Guid commentId, Guid userId)
        {
            var version = new Version
            {
                Id = Guid.NewGuid(),
                DocumentId = doc.Id,
                BinaryFileId = Guid.NewGuid(),
                Label = label,
                CreatedOn = DateTime.UtcNow,
                CheckInUserId = userId,
                CommentId = commentId
            };
            m_versions.Add(version);
            doc.Version = doc.VersionCount = doc.VersionCount + 1;
            doc.VersionId = doc.LatestVersionId = version.Id;
            return version;
        }

        private void SetContent(Document doc, Version version, string file)
        {
            File.Copy(file, ContentFile(version), true);
            version.Size = doc.Size = new FileInfo(file).Length;
            doc.ModifiedOn = DateTime.UtcNow;
        }

        private DocumentLong NewDocument(DocumentLong item, FileUploadArgs args, string name, Guid commentId, string file)
        {
            var id = Guid.NewGuid();
            var doc = new Document
            {
                Id = id,
                DocId = id,
                Name = name,
                OwnerId = LoginUserId,
                CreatedOn = DateTime.UtcNow
            };
            var version = AddVersion(doc, "1", commentId, LoginUserId);
            SetContent(doc, version, file);
            m_documents.Add(doc);
            var relations = item.ItemRelation ?? new[] { new ItemRelation(args.Entity.EntityType, args.Entity.Id, ItemType.Document, doc.Id) };
            Place(doc.Id, item.FolderShort.FolderId, relations);
            return new DocumentLong { Document = Clone(doc), FolderShort = item.FolderShort, ItemRelation = relations, TempLoc = item.TempLoc };
        }

        private void Place(Guid documentId, Guid folderId, IList<ItemRelation> relations)
        {
            foreach (var relation in relations)
            {
                relation.RightId = documentId;
                m_places.Add(new Placement { DocumentId = documentId, FolderId = folderId, Relation = Clone(relation) });
            }
        }

        // Removes a document's place in a folder; a document left in no folder is deleted with its versions.
        private void Unplace(Guid documentId, Guid folderId)
        {
            m_places.RemoveAll(p => p.DocumentId == documentId && p.FolderId == folderId);
            if (m_places.Any(p => p.DocumentId == documentId))
            {
                return;
            }
            foreach (var version in m_versions.Where(v => v.DocumentId == documentId))
            {
                File.Delete(ContentFile(version));
            }
            m_versions.RemoveAll(v => v.DocumentId == documentId);
            m_documents.RemoveAll(d => d.Id == documentId);
            File.Delete(WorkFile(documentId));
        }

        private class StoredFolder : Folder
        {
            public Guid RecordId;
        }

        private class Placement
        {
            public Guid DocumentId;
            public Guid FolderId;
            public ItemRelation Relation;
        }

        private class RecordDB<T> : IRecordDB<T>
        {
            private readonly Func<Guid, T> m_read;

            public RecordDB(Func<Guid, T> read)
            {
                m_read = read;
            }

            public T Read(Guid id)
            {
                return m_read(id);
            }
        }

        private class MetaDB : IMetaDB
        {
            public readonly List<IEntityMeta> Fields = new List<IEntityMeta>();

            public IList<IEntityMeta> LoadAll()
            {
                return Fields.ToList();
            }
        }

        // A file transfer: copies in blocks, reports progress and stops with a cancel exception when asked.
        private abstract class Transfer
        {
            protected readonly DocumentServer m_server;
            private volatile bool m_cancel;

            protected Transfer(DocumentServer server)
            {
                m_server = server;
            }

            protected abstract void Progress(FileTransferEventArgs e);

            protected void Cancel()
            {
                m_cancel = true;
            }

            protected void CopyFile(string from, string to)
            {
                m_cancel = false;
                try
                {
                    using (var source = File.OpenRead(from))
                    using (var target = File.Create(to))
                    {
                        var buffer = new byte[65536];
                        long done = 0;
                        int count;
                        do
                        {
                            if (m_cancel)
                            {
                                throw new FileTransferException(FileTransferException.ExceptionType.Cancel, "Transfer cancelled.");
                            }
                            count = source.Read(buffer, 0, buffer.Length);
                            target.Write(buffer, 0, count);
                            done += count;
                            Progress(new FileTransferEventArgs { BytesTransferred = done, BytesTotal = source.Length, Message = Path.GetFileName(to) });
                        }
                        while (count > 0);
                    }
                }
                catch
                {
                    File.Delete(to);
                    throw;
                }
            }

            // Uploads a client file to a temporary file of the server, which the caller then stores.
            protected string Upload(string file)
            {
                string temp = Path.Combine(m_server.m_store, Guid.NewGuid().ToString("N") + ".up");
                CopyFile(file, temp);
                return temp;
            }

            protected string Download(string file, string name)
            {
                string target = m_server.OutFile(name);
                CopyFile(file, target);
                return target;
            }
        }

        private class DocumentStore : Transfer, IDocumentDB
        {
            public DocumentStore(DocumentServer server) : base(server)
            {
            }

            public event ProgressEventDlg OnProgress;

            protected override void Progress(FileTransferEventArgs e)
            {
                OnProgress?.Invoke(this, e);
            }

            public void CancelFileTransfer()
            {
                Cancel();
            }

            // Null for an id the server does not hold.
            public Document Load(Guid documentId)
            {
                lock (m_server.m_lock)
                {
                    Document doc = m_server.m_documents.FirstOrDefault(d => d.Id == documentId);
                    return doc == null ? null : Clone(doc);
                }
            }

            public DocumentLong Read(Guid userId, Guid documentId)
            {
                var result = new DocumentLong();
                string content;
                lock (m_server.m_lock)
                {
                    var doc = m_server.Doc(documentId);
                    content = m_server.ContentFile(m_server.Current(doc));
                    result.Document = Clone(doc);
                    var places = m_server.m_places.Where(p => p.DocumentId == documentId).ToList();
                    result.FolderShort = new FolderShort(m_server.m_folders.First(f => f.Id == places[0].FolderId));
                    result.ItemRelation = places.Select(p => Clone(p.Relation)).ToList();
                }
                result.TempLoc = Download(content, result.Document.Name);
                return result;
            }

            public DocumentLong Insert(DocumentLong document, FileUploadArgs args, Guid commentId)
            {
                string temp = Upload(document.TempLoc);
                try
                {
                    lock (m_server.m_lock)
                    {
                        return m_server.NewDocument(document, args, document.Document.Name, commentId, temp);
                    }
                }
                finally
                {
                    File.Delete(temp);
                }
            }

            public DocumentLong Copy(DocumentLong document, Guid commentId)
            {
                lock (m_server.m_lock)
                {
                    var source = m_server.Doc(document.Document.Id);
                    return m_server.NewDocument(document, null, source.Name, commentId, m_server.ContentFile(m_server.Current(source)));
                }
            }

            public void Link(DocumentLong document)
            {
                lock (m_server.m_lock)
                {
                    m_server.Place(document.Document.Id, document.FolderShort.FolderId, document.ItemRelation);
                }
            }

            public bool Contains(ItemRelation relation)
            {
                lock (m_server.m_lock)
                {
                    return m_server.m_places.Any(p => p.DocumentId == relation.RightId
                        && p.Relation.LeftType == relation.LeftType && p.Relation.LeftId == relation.LeftId);
                }
            }

            public Document CheckOut(Document document)
            {
                lock (m_server.m_lock)
                {
                    var doc = m_server.Doc(document.Id);
                    doc.CheckoutUserId = m_server.LoginUserId;
                    doc.CheckoutDate = DateTime.UtcNow;
                    return Clone(doc);
                }
            }

            // Takes the uploaded working copy (or, without one, the current content) as a new version, or
            // without a new version as the current version's content; then ends the check-out.
            public Document CheckIn(Guid userId, VersionRequest request)
            {
                lock (m_server.m_lock)
                {
                    var doc = m_server.Doc(request.DocumentId);
                    string work = m_server.WorkFile(doc.Id);
                    string content = File.Exists(work) ? work : m_server.ContentFile(m_server.Current(doc));
                    var version = m_server.Current(doc);
                    if (request.CreateNewVersion)
                    {
                        version = m_server.AddVersion(doc, request.VersionLabel, request.CommentId, userId);
                    }
                    if (content != m_server.ContentFile(version))
                    {
                        m_server.SetContent(doc, version, content);
                    }
                    File.Delete(work);
                    doc.CheckoutUserId = Guid.Empty;
                    return Clone(doc);
                }
            }

            public void UndoCheckOut(Guid userId, Guid documentId)
            {
                lock (m_server.m_lock)
                {
                    m_server.Doc(documentId).CheckoutUserId = Guid.Empty;
                    File.Delete(m_server.WorkFile(documentId));
                }
            }

            // Uploads the checked-out user's working copy; check-in makes it a version.
            public void Update(Guid userId, Document document, string localFile)
            {
                string temp = Upload(localFile);
                lock (m_server.m_lock)
                {
                    string work = m_server.WorkFile(document.Id);
                    File.Delete(work);
                    File.Move(temp, work);
                }
            }

            public void Rename(Guid userId, Guid documentId, string name)
            {
                lock (m_server.m_lock)
                {
                    m_server.Doc(documentId).Name = name;
                }
            }

            public void Move(Guid userId, Guid documentId, Guid fromFolderId, Guid toFolderId)
            {
                lock (m_server.m_lock)
                {
                    foreach (var place in m_server.m_places.Where(p => p.DocumentId == documentId && p.FolderId == fromFolderId))
                    {
                        place.FolderId = toFolderId;
                    }
                }
            }

            // Files an item of another kind (an e-mail, a recording, ...) as a new document of the target record
            // and drops the item's old relation.
            public DocumentLong MoveSpecial(DocumentLong document, ItemRelation oldRelation, FileUploadArgs args, Guid commentId)
            {
                var result = Insert(document, args, commentId);
                lock (m_server.m_lock)
                {
                    m_server.m_places.RemoveAll(p => p.DocumentId == oldRelation.RightId && p.Relation.LeftId == oldRelation.LeftId);
                }
                return result;
            }

            // Moves a document from a folder of its old record to the folder and record the document item names.
            public void MoveSpecial(DocumentLong document, EntityBase oldOwner, FolderShort oldFolder)
            {
                lock (m_server.m_lock)
                {
                    m_server.m_places.RemoveAll(p => p.DocumentId == document.Document.Id && p.FolderId == oldFolder.FolderId
                        && p.Relation.LeftId == oldOwner.Id);
                    m_server.Place(document.Document.Id, document.FolderShort.FolderId, document.ItemRelation);
                }
            }

            public void Delete(Guid userId, Guid documentId, Guid folderId)
            {
                lock (m_server.m_lock)
                {
                    m_server.Unplace(documentId, folderId);
                }
            }
        }

        private class FolderStore : IFolderDB
        {
            private readonly DocumentServer m_server;

            public FolderStore(DocumentServer server)
            {
                m_server = server;
            }

            private List<StoredFolder> Folders => m_server.m_folders;

            public FolderShort RootFolder(Entity owner)
            {
                lock (m_server.m_lock)
                {
                    var root = Folders.FirstOrDefault(f => f.ParentId == Guid.Empty && f.RecordId == owner.Id);
                    if (root == null)
                    {
                        m_server.Record(owner.Id); // a record the server does not hold has no depot: this throws
                        root = new StoredFolder { Id = Guid.NewGuid(), Name = owner.Name, OwnerId = m_server.LoginUserId, RecordId = owner.Id };
                        Folders.Add(root);
                    }
                    return new FolderShort(root);
                }
            }

            public IList<FolderShort> FoldersFromParentId(Guid parentId)
            {
                lock (m_server.m_lock)
                {
                    return Folders.Where(f => f.ParentId == parentId).Select(f => new FolderShort(f)).ToList();
                }
            }

            public IList<Document> DocumentItemsFromFolderId(Guid folderId)
            {
                lock (m_server.m_lock)
                {
                    return m_server.m_places.Where(p => p.FolderId == folderId).Select(p => p.DocumentId).Distinct()
                        .Select(id => Clone(m_server.Doc(id))).ToList();
                }
            }

            public Guid Insert(Folder folder, Entity owner)
            {
                var stored = new StoredFolder { Id = Guid.NewGuid(), Name = folder.Name, ParentId = folder.ParentId, OwnerId = m_server.LoginUserId, RecordId = owner.Id };
                lock (m_server.m_lock)
                {
                    Folders.Add(stored);
                }
                return stored.Id;
            }

            public void Rename(Guid folderId, string name)
            {
                lock (m_server.m_lock)
                {
                    Folders.First(f => f.Id == folderId).Name = name;
                }
            }

            public void Move(Guid folderId, Guid newParentId)
            {
                lock (m_server.m_lock)
                {
                    Folders.First(f => f.Id == folderId).ParentId = newParentId;
                }
            }

            // Deletes the folder with its subfolders and the documents placed in them.
            public void Delete(Guid folderId, Entity owner)
            {
                lock (m_server.m_lock)
                {
                    foreach (var child in Folders.Where(f => f.ParentId == folderId).ToList())
                    {
                        Delete(child.Id, owner);
                    }
                    foreach (var documentId in m_server.m_places.Where(p => p.FolderId == folderId).Select(p => p.DocumentId).ToList())
                    {
                        m_server.Unplace(documentId, folderId);
                    }
                    Folders.RemoveAll(f => f.Id == folderId);
                }
            }
        }

        private class VersionStore : Transfer, IVersionDB
        {
            public VersionStore(DocumentServer server) : base(server)
            {
            }

            public event EventHandler<FileTransferEventArgs> OnProgress;

            protected override void Progress(FileTransferEventArgs e)
            {
                OnProgress?.Invoke(this, e);
            }

            public void CancelFileUpload()
            {
                Cancel();
            }

            public VersionLong Read(Guid versionId)
            {
                return Read(m_server.LoginUserId, versionId);
            }

            public VersionLong Read(Guid userId, Guid versionId)
            {
                Version version;
                string name;
                lock (m_server.m_lock)
                {
                    version = Clone(m_server.m_versions.First(v => v.Id == versionId));
                    name = m_server.Doc(version.DocumentId).Name;
                }
                return new VersionLong { Version = version, TempLoc = Download(m_server.ContentFile(version), name) };
            }

            public IList<Version> GetAllVersions(Guid documentId)
            {
                return GetAllVersions(m_server.LoginUserId, documentId);
            }

            public IList<Version> GetAllVersions(Guid userId, Guid documentId)
            {
                lock (m_server.m_lock)
                {
                    return m_server.m_versions.Where(v => v.DocumentId == documentId).Select(Clone).ToList();
                }
            }

            public Guid GetCurrentVersionItemId(Guid documentId, IList<Version> versions)
            {
                lock (m_server.m_lock)
                {
                    return m_server.Doc(documentId).VersionId;
                }
            }

            // Makes an old version's content current; refused when a newer version came in meanwhile.
            public bool SyncVersion(SyncVersionItem item, Guid latestVersionId)
            {
                lock (m_server.m_lock)
                {
                    var doc = m_server.Doc(item.DocumentId);
                    if (doc.LatestVersionId != latestVersionId)
                    {
                        return false;
                    }
                    doc.VersionId = item.VersionId;
                    var versions = m_server.m_versions.Where(v => v.DocumentId == doc.Id).ToList();
                    doc.Version = versions.FindIndex(v => v.Id == item.VersionId) + 1;
                    doc.Size = versions[doc.Version - 1].Size;
                    doc.ModifiedOn = DateTime.UtcNow;
                    return true;
                }
            }
        }

        private class CommentStore : ICommentDB
        {
            private readonly DocumentServer m_server;

            public CommentStore(DocumentServer server)
            {
                m_server = server;
            }

            public Guid SetComment(string html, Entity owner)
            {
                var id = Guid.NewGuid();
                lock (m_server.m_lock)
                {
                    m_server.m_comments[id] = html;
                }
                return id;
            }

            public Guid SetComment(HtmlTextItem html, Entity owner)
            {
                return SetComment(html.Html, owner);
            }

            public string GetCommentFile(Guid commentId)
            {
                string file = m_server.OutFile("comment.html");
                lock (m_server.m_lock)
                {
                    File.WriteAllText(file, m_server.m_comments[commentId]);
                }
                return file;
            }
        }
    }
}
