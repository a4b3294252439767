/*
 * Moves a batch of associated files onto their target entity and folder on the server, one item at
 * a time, and returns a DocumentListCache holding each document that was moved. AssociatedFileItem
 * carries the owner entity and original folder that FileMoveWorker passes to
 * documentDB.MoveSpecial. For each item the worker checks that the file is on disk, checks for a
 * duplicate name for some entity types, fills in a missing size and skips documents already linked
 * to the entity. Failures are shown to the user and the loop continues, except when a transfer is
 * cancelled.
 */
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using Microsoft.Extensions.Logging;
using PELDEBEX.Client.Access.Proxy;
using PELDEBEX.Client.Document.Depot;
using PELDEBEX.Client.Framework.Documents.DocumentDepot.EventArgs;
using PELDEBEX.Client.Language;
using PELDEBEX.Library.BaseTreeList;
using PELDEBEX.Library.ClientLibrary;
using PELDEBEX.Library.FormLibrary;
using PELDEBEX.ServerCluster.CustomException;
using PELDEBEX.ServerCluster.Document;
using PELDEBEX.ServerCluster.Object;
using PELDEBEX.ServerCluster.Relation;
using PELDEBEX.Utils.Common;
using Entity = PELDEBEX.Library.ClientLibrary.Entity;
using Disk = PELDEBEX.Utils.Common.Disk;
using Documents.Depot.Association;
using DocumentCaching;
using StringResources;

namespace Documents.Depot.Association
{
    internal class AssociatedFileItem : PELDEBEX.Client.Document.Depot.AssociateItem
    {
        /// <summary>
        /// EntityOwner and OriginalFolder are passed to MoveSpecial alongside the document built
        /// from the inherited Entity and Folder.
        /// </summary>
        public PELDEBEX.ServerCluster.Object.Entity EntityOwner; public PELDEBEX.ServerCluster.Document.FolderShort OriginalFolder;

        /// <summary>
        /// This overload sets no Document, and FileMoveWorker moves only items whose Document is
        /// set.
        /// </summary>
        public AssociatedFileItem(string name, string path, long size, System.Guid id, PELDEBEX.ServerCluster.Object.Entity entity, PELDEBEX.ServerCluster.Document.FolderShort folder
          , PELDEBEX.ServerCluster.Object.Entity entityOwner, PELDEBEX.ServerCluster.Document.FolderShort originalFolder)
          : base(name, path, size, id, entity, folder)
        { this.EntityOwner = entityOwner; this.OriginalFolder = originalFolder; }
        /// <summary>
        /// This overload also sets the Document, which FileMoveWorker needs before it will build
        /// and move the item.
        /// </summary>
        public AssociatedFileItem(string name, string path, long size, System.Guid id, PELDEBEX.ServerCluster.Object.Entity entity, PELDEBEX.ServerCluster.Document.Document document
          , PELDEBEX.ServerCluster.Document.FolderShort folder, PELDEBEX.ServerCluster.Object.Entity entityOwner, PELDEBEX.ServerCluster.Document.FolderShort originalFolder)
          : base(name, path, size, id, entity, document, folder)
        { this.EntityOwner = entityOwner; this.OriginalFolder = originalFolder; }
    }
}

namespace Documents.Depot.Transfer
{
    /// <summary>
    /// Takes the item list as input and produces the cache of moved documents as its result.
    /// </summary>
    internal class FileMoveWorker : AsyncWorker<IList<AssociatedFileItem>, DocumentListCache>
    {
        private readonly IFolderDB folderDB; private readonly IDocumentDB documentDB;
        protected CtrlBaseTreeList<PELDEBEX.Client.Framework.Documents.DocumentDepot.EventArgs.DepotItem> depotTree;

        public FileMoveWorker(CtrlBaseTreeList<PELDEBEX.Client.Framework.Documents.DocumentDepot.EventArgs.DepotItem> ctrlBaseTreeList)
        {
            // Both database handles are taken from ServerProvider.Server once, at construction.
            this.depotTree = ctrlBaseTreeList; this.documentDB = ServerProvider.Server.DocumentDB; folderDB = ServerProvider.Server.FolderDB;
        }

        /// <summary>
        /// The cache is returned even after a cancel and then holds only the documents moved before
        /// it. For example, with three items and a cancel seen before the third, it holds at most
        /// two.
        /// </summary>
        protected override DocumentListCache _Run(IList<AssociatedFileItem> items)
        {
            DocumentListCache result = new DocumentListCache(); var documentList = result.GetDocuments();
            int index = 0, count = items.Count; bool isSingleFile = false;
            // A single file reports byte-level progress from documentDB instead of item counts, so
            // the handler is attached only in that case and detached again in the finally block,
            // or before returning on a cancel.
            if (count == 1 && !Disk.IsFolder(items[0].Path))
            { documentDB.OnProgress += OnTransferProgress; isSingleFile = true; }
            foreach (var docItem in items)
            {
                if (IfCancel) { if (isSingleFile) documentDB.OnProgress -= OnTransferProgress; return result; }
                // With several items, progress counts items. Index is incremented before it is
                // reported, so the first item shows as 1 of count.
                if (!isSingleFile) OnWorkerProgress(++index, count, string.Format(LanguageService.GetString(StringTable.GetString(24596)), index, count));
                try
                {
                    // A file missing from disk produces a warning and is skipped without stopping
                    // the batch.
                    if (!File.Exists(docItem.Path))
                    { PELDEBEXMessageBox.Show(LanguageService.GetString(StringTable.GetString(24664), LanguageService.GetString(StringTable.GetString(2340))), LanguageService.GetString(StringTable.GetString(24720)), MessageBoxButtons.OK, MessageBoxIcon.Warning); continue; }
                    //批次匯入中檔名重複的會跳過
                    var entityType = docItem.Entity.EntityType;
                    if (entityType == EntityType.Person || entityType == EntityType.Client ||
                        entityType == EntityType.Department || entityType == EntityType.Engineering)
                    {
                        // The duplicate-name check applies only to these four entity types; items
                        // of other types skip it.
                        if (FileNameExists(docItem.Folder.FolderId, docItem.Filename))
                        { PELDEBEXMessageBox.Show(string.Format(LanguageService.GetString(StringTable.GetString(11114)), docItem.Filename), LanguageService.GetString(StringTable.GetString(11200)), MessageBoxButtons.OK, MessageBoxIcon.Warning); continue; }
                    }
                    // A size of long.MinValue is treated as unknown and replaced with the file
                    // length read from disk.
                    if (docItem.Size == long.MinValue)
                    { FileInfo fileInfo = new FileInfo(docItem.Path); docItem.Size = fileInfo.Length; }
                    if (docItem.Document != null)
                    {
                        // The local file path is handed to the server call as TempLoc, together
                        // with the document and its target folder.
                        DocumentLong docLong = new DocumentLong() { Document = docItem.Document, FolderShort = docItem.Folder, TempLoc = docItem.Path };
                        ItemRelation relation = new ItemRelation(docItem.Entity.EntityType, docItem.Entity.Id, ItemType.Document, docItem.Document.Id);
                        docLong.ItemRelation = new ItemRelation[] { relation };
                        // When the owner entity differs and this entity already has the document
                        // linked, the item is skipped with a warning and is not moved.
                        if (docItem.EntityOwner != docItem.Entity && documentDB.Contains(new ItemRelation(docItem.Entity.EntityType, docItem.Entity.Id, ItemType.Document, docLong.Document.Id)))
                        { PELDEBEXMessageBox.Show(LanguageService.GetString(StringTable.GetString(24862), LanguageService.GetString(StringTable.GetString(2340)).ToLower(), docItem.Filename, Entity.GetEntityName(docItem.Entity.EntityType, true), PELDEBEX.Client.Access.Cache.Shared.GetEntityName(docItem.Entity)), LanguageService.GetString(StringTable.GetString(24938)), MessageBoxButtons.OK, MessageBoxIcon.Warning); continue; }
                        // docLong is added to the result only after MoveSpecial returns. If it
                        // throws, a catch block shows a warning and the item is left out.
                        documentDB.MoveSpecial(docLong, docItem.EntityOwner, docItem.OriginalFolder);
                        documentList.Add(docLong);
                    }
                }
                catch (FileTransferException e)
                {
                    m_logger.LogError(e, StringTable.GetString(0));
                    // A cancel-type transfer exception ends the whole loop. The finally block
                    // still detaches the progress handler before the cache is returned.
                    if (e.Type == FileTransferException.ExceptionType.Cancel) break;
                    PELDEBEXMessageBox.Show(LanguageService.GetString(StringTable.GetString(9822), LanguageService.GetString(StringTable.GetString(2340)).ToLower()), LanguageService.GetString(StringTable.GetString(9882)), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
                catch (System.Exception e)
                {
                    // Any other exception is logged and shown, and the loop moves on to the next
                    // item.
                    m_logger.LogError(e, StringTable.GetString(25122));
                    PELDEBEXMessageBox.Show(LanguageService.GetString(StringTable.GetString(9822), LanguageService.GetString(StringTable.GetString(2340)).ToLower()), LanguageService.GetString(StringTable.GetString(9882)), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
                finally { if (isSingleFile) documentDB.OnProgress -= OnTransferProgress; }
            }
            return result;
        }

        /// <summary>
        /// Forwards byte counts as progress, so a 5,000,000-byte file reports BytesTransferred out
        /// of 5,000,000.
        /// </summary>
        private void OnTransferProgress(object sender, PELDEBEX.ServerCluster.Common.FileTransferEventArgs e) => OnWorkerProgress(e.BytesTransferred, e.BytesTotal, e.Message);

        //用以判斷是否有重複檔名
        private bool FileNameExists(System.Guid folderId, string filename)
        {
            // The folder's document list is fetched from folderDB on every call, so each checked
            // item costs one lookup.
            var namelist = GetDocumentNames(folderId);
            var exists = false;
            foreach (var name in namelist)
                if (name == filename) { exists = true; break; }
            return exists;
        }
        //FolderId取得該節點檔案之文件檔名集合
        private string[] GetDocumentNames(System.Guid folderId)
        {
            IList<PELDEBEX.ServerCluster.Document.Document> documents = folderDB.DocumentItemsFromFolderId(folderId);
            // The array is sized to the document count and filled in the order the list
            // enumerates.
            string[] namelist = new string[documents.Count];
            var nameCount = 0;
            foreach (var doc in documents)
            {
                namelist[nameCount] = doc.Name;
                nameCount++;
            }
            return namelist;
        }
    }
}
