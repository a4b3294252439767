using System;
using System.Runtime.CompilerServices;
using PELDEBEX.Client.Document.Depot;
using PELDEBEX.Client.Framework.Documents.DocumentDepot.EventArgs;
using PELDEBEX.ServerCluster.Common;
using PELDEBEX.ServerCluster.Document;

namespace AssociateItems
{
    /// <summary>
    ///     关联的库条目信息
    /// </summary>
    internal class FolderAssociateItem : AssociateItem
    {
        /// <summary>
        ///     上级单元节点
        /// </summary>
        public EntityBase SuperiorItem;

        /// <summary>
        ///     上级单元所在的文件夹
        /// </summary>
        public FolderShort SuperiorItemFolder;

        /// <summary>
        ///     初始化
        /// </summary>
        /// <param name="depotId">所属库标识</param>
        /// <param name="treeItemId">树节点标识</param>
        /// <param name="treeItemSequence">树节点序号</param>
        /// <param name="entityId">实体标识</param>
        /// <param name="entityOwner"> 所属节点</param>
        /// <param name="folder">所在的文件夹</param>
        /// <param name="superiorItem">上级单元节点</param>
        /// <param name="superiorItemFolder">上级单元所在文件夹</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public FolderAssociateItem(string depotId, string treeItemId, long treeItemSequence, Guid entityId, PELDEBEX.ServerCluster.Object.Entity entityOwner,
            FolderShort folder, EntityBase superiorItem, FolderShort superiorItemFolder)
            : base(depotId, treeItemId, treeItemSequence, entityId, entityOwner, folder)
        {
            // SuperiorItem and SuperiorItemFolder describe the superior item and its folder; the base class
            // separately holds the item's own owner and folder, so the two must not be confused.
            SuperiorItem = superiorItem;
            SuperiorItemFolder = superiorItemFolder;
        }

        /// <summary>
        ///     初始化
        /// </summary>
        /// <param name="depotId">库标识</param>
        /// <param name="treeItemId">库节点标识</param>
        /// <param name="treeItemSequence">库排列序号</param>
        /// <param name="entityId">实体标识</param>
        /// <param name="entityOwner">所属节点</param>
        /// <param name="document">文档</param>
        /// <param name="folder">所在的文件夹</param>
        /// <param name="superiorItem">上级单元节点</param>
        /// <param name="superiorItemFolder">上级单元所在的文件夹</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public FolderAssociateItem(string depotId, string treeItemId, long treeItemSequence, Guid entityId, PELDEBEX.ServerCluster.Object.Entity entityOwner,
            Document document, FolderShort folder, EntityBase superiorItem, FolderShort superiorItemFolder)
            : base(depotId, treeItemId, treeItemSequence, entityId, entityOwner, document, folder)
        {
            // Same as the other constructor, except the document is also passed to the base class;
            // both overloads set the superior item and its folder the same way.
            SuperiorItem = superiorItem;
            SuperiorItemFolder = superiorItemFolder;
        }
    }
}
