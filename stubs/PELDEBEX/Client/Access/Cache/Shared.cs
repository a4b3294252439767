// Stand-in for the client's shared cache: users, permissions, document categories and record names, read from the server.
using System;
using System.Collections.Generic;

namespace PELDEBEX.Client.Access.Cache
{
    using PELDEBEX.Client.Access.Proxy;
    using PELDEBEX.ServerCluster.Common;
    using PELDEBEX.ServerCluster.Document;
    using PELDEBEX.ServerCluster.Object;

    public static class Shared
    {
        public static IUserDB UserDB => ServerProvider.Server.UserDB;
        public static IPermissionDB PermissionDB => ServerProvider.Server.PermissionDB;
        public static IDocumentCategoryDB DocumentCategoryDB => ServerProvider.Server.DocumentCategoryDB;

        public static string GetEntityName(EntityBase entity)
        {
            return entity.Name;
        }
    }

    /// <summary>Reads one record's depot: its root folder (made on first access), folders and documents.</summary>
    public class DepotLoader
    {
        private readonly IFolderDB m_folderDB = ServerProvider.Server.FolderDB;

        public DepotLoader(Entity entity)
        {
            FolderRoot = m_folderDB.RootFolder(entity);
        }

        public FolderShort FolderRoot { get; }

        public IList<FolderShort> FoldersFromParentId(Guid parentId)
        {
            return m_folderDB.FoldersFromParentId(parentId);
        }

        public IList<Document> DocumentItemsFromFolderId(Guid folderId)
        {
            return m_folderDB.DocumentItemsFromFolderId(folderId);
        }
    }
}
