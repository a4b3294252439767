/*
 * Builds the flat list of depot items for one entity's offline document depot by walking its
 * folder tree depth-first, starting from a root folder that is given a localized name. Each folder
 * popped from the stack goes into the result, its subfolders are pushed, and its documents are
 * appended straight after it. A subfolder whose name matches a child of the current document
 * category node takes that category's folder icon. It also carries that node down, so its own
 * subfolders can be matched in turn. Documents get a formatted file name, a file-type icon, a full
 * path built from their folder's path, and a modified flag from the watch manager.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using PELDEBEX.Client.Access.Cache;
using PELDEBEX.Client.Framework.Documents.DocumentDepot.EventArgs;
using PELDEBEX.Client.Global;
using PELDEBEX.Library.BaseTreeList;
using PELDEBEX.Library.BaseWorker;
using PELDEBEX.Client.Framework.Business;
using PELDEBEX.ServerCluster.Object;
using PELDEBEX.ServerCluster.Document;
using PELDEBEX.Library.ClientLibrary;
using PELDEBEX.Client.Icon;
using PELDEBEX.Client.Language;
using System.IO;
using PELDEBEX.Client.Framework.Documents.DocumentDepot.Types;
using PELDEBEX.Utils.Common;

namespace PELDEBEX.Client.Document.Depot
{
    public class QueryWorker : QueryWorker<DepotItem>
    {
        readonly ShellIconList iconList;

        public QueryWorker(CtrlBaseTreeList<DepotItem> treeList)
        {
            iconList = ShellIconList.InstanceOf();
            m_treeList = treeList;
            m_itemType = ItemType.Document;
        }

        #region overrides

        /// <summary>
        /// Parent links are expressed by setting each child's ParentID to the UID of the folder it
        /// was found under, so the flat list keeps the hierarchy.
        /// </summary>
        protected override IList<DepotItem> QueryDB(QueryParam param)
        {
            IList<DepotItem> resultList = new List<DepotItem>();

            PELDEBEX.ServerCluster.Object.Entity entity = param.Entity;
            string entityName = Shared.GetEntityName(entity);
            var loader = new DepotLoader(entity);
            var depotRoot = loader.FolderRoot;
            depotRoot.Name = LanguageService.GetString("OfflineDocumentDepot");

            DepotItem rootFolder = new DepotItem
            {
                Type = DepotItemType.Folder,
                Folder = depotRoot,
                ParentID = Guid.Empty.ToString(),
                ImageIndex = ShellIconList.Depot,
                EntityOwner = entity,
                OwnerId = Global.Global.LoginUserId,
                EntityName = entityName,
                FullPath = depotRoot.Name
            };

            // Because subfolders are pushed in load order, the last one listed is popped first, so
            // sibling folders come out in reverse load order.
            var stackItems = new Stack<DepotItem>();
            stackItems.Push(rootFolder);
            var categoryTree = Shared.DocumentCategoryDB.ReadTree();
            var itemToNode = new Dictionary<DepotItem, ItemTreeNode>();
            // Only the root is mapped up front. A folder enters this map only when its name
            // matches a category, so a folder with no match has a null node and none of its
            // descendants get category icons.
            itemToNode[rootFolder] = categoryTree.RootItem;
            while (stackItems.Count > 0)
            {
                var current = stackItems.Pop();
                resultList.Add(current);
                var node = itemToNode.ContainsKey(current) ? itemToNode[current] : null;

                //sub folders
                var folders = loader.FoldersFromParentId(current.Folder.FolderId);
                for (int i = 0; i < folders.Count; i++)
                {
                    var subFolder = new DepotItem
                    {
                        Type = DepotItemType.Folder,
                        Folder = folders[i],
                        ParentID = current.UID,
                        ImageIndex = ShellIconList.Folder,
                        EntityOwner = entity,
                        OwnerId = folders[i].OwnerId,
                        EntityName = entityName,
                        FullPath = Path.Combine(current.FullPath, folders[i].Name)
                    };

                    if (node != null)
                    {
                        // Matching uses exact name equality and stops at the first hit; for
                        // example, a subfolder named X under the root takes the icon of the root's
                        // child category named X.
                        foreach (DocumentCategoryItem cType in categoryTree.GetChildItems(node))
                            if (cType.CategoryName == subFolder.Folder.Name)
                            {
                                subFolder.ImageIndex =
                                    ShellIconList.InstanceOf().GetFolderIconIndex(cType.IconIndex);
                                itemToNode[subFolder] = cType;
                                break;
                            }
                    }

                    stackItems.Push(subFolder);
                }

                //sub documents
                var documents = loader.DocumentItemsFromFolderId(current.Folder.FolderId);
                for (int i = 0; i < documents.Count; i++)
                {
                    var subDocument = new DepotItem
                    {
                        Type = DepotItemType.Document,
                        Document = documents[i],
                        ParentID = current.UID,
                        Folder = current.Folder,
                        EntityOwner = entity,
                        EntityName = entityName,
                        OwnerId = documents[i].OwnerId
                    };

                    // The name is formatted in place on the loaded document before the icon lookup
                    // and the path are built, so both use the formatted name.
                    documents[i].Name = documents[i].Name.FormatFilename();
                    int imgIndex = iconList.AddIcon(documents[i].Name);
                    subDocument.ImageIndex = imgIndex;
                    subDocument.FullPath = Path.Combine(current.FullPath, documents[i].Name);
                    subDocument.IfModified =
                        DocumentWatchManager.Instance.CheckModified(subDocument.Document.Id);
                    // Documents are added at once rather than pushed, so they follow their folder
                    // directly, ahead of any subfolder popped later.
                    resultList.Add(subDocument);
                }
            }

            return resultList;
        }

        #endregion
    }
}
