/*
 * Attaches depot documents that were dropped or pasted onto an entity in one of three ways: moving
 * them with a file-move worker, linking them with a link worker, or copying them with an upload
 * worker. Each handler turns the event's payload into item records, passes them through a prepare
 * step, asks the user to confirm, then runs its worker and reads back the documents (and, for
 * moves, folders) that the worker returns. The move and copy paths download dragged documents
 * first and afterwards delete local temp copies that lie inside the user's depot folder. When the
 * entity in entityArgs matches the target, the returned records are added to the tree inside a
 * BeginUpdate/EndUpdate block with isUpdating raised, the first new node is selected, and
 * selection and edit mode are refreshed.
 */
namespace PELDEBEX.Client.Document.Depot
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Data;
    using System.Drawing;
    using System.IO;
    using System.Runtime.InteropServices;
    using System.Security.Cryptography;
    using System.Windows.Forms;
    using DevExpress.XtraBars;
    using DevExpress.XtraEditors;
    using DevExpress.XtraEditors.Repository;
    using DevExpress.XtraTreeList;
    using DevExpress.XtraTreeList.Nodes;
    using Crownwood.DotNetMagic.Controls;
    using Framework;
    using Framework.DragDrop;
    using Framework.Documents.DocumentDepot;
    using Framework.Documents.DocumentDepot.EventArgs;
    using Framework.Main.BusinessPanel.EventArgs;
    using Framework.Attributes;
    using Framework.Task;
    using Language;
    using Library.BaseTreeList;
    using Library.ClientLibrary;
    using Library.FormLibrary;
    using Icon;
    using FolderTable   = PELDEBEX.ServerCluster.Document.Folder;
    using Entity        = PELDEBEX.Library.ClientLibrary.Entity;
    using System.Linq;
    using PELDEBEX.ServerCluster.Document;
    using PELDEBEX.ServerCluster.Object;
    using DevExpress.XtraBars.Docking;
    using PELDEBEX.ServerCluster;
    using Microsoft.Extensions.Logging;
    using Documents.Depot.Association;
    using Documents.Depot.Transfer;
    using DocumentCaching;
    using AssociateWorkers;
    using LinkWorkers;

    public sealed partial class CtrlDocumentDepot : BaseUserControl, ITreeListHost<DepotItem>
    {
        /// <summary>
        /// Handles only drag payloads; any other payload type returns without doing anything. Each
        /// dragged item becomes an AssociatedFileItem that holds the target entity and folder from
        /// the event as well as the item's current owner and folder, so the worker gets both source
        /// and destination.
        /// </summary>
        private void MoveDocuments(AssociateEventArgs e)
        {
            // Read at entry and passed to the prepare step, so it can tell a clipboard paste from
            // a drag.
            bool isPaste = CanPasteFromClipboard();

            AssociatedFileItem[] associateItems;

            // Compares the exact runtime type, so a subclass of DragItem<DepotItem> falls through
            // to the early return.
            if (e.ItemObj.GetType() == typeof(DragItem<DepotItem>))
            {
                var items = ((DragItem<DepotItem>)e.ItemObj).ListViews;
                associateItems = new AssociatedFileItem[items.Count];

                // Only documents with a non-empty DocId and an EntityId other than the fixed
                // "16777215" value are downloaded. The record array below is still built from
                // every dragged item, so its length always equals items.Count.
                var itemList = items.Where(t => t.Document.DocId != Guid.Empty && t.Document.EntityId != "16777215")
                                        .ToList();

                // The download runs before the prepare step and before the confirmation dialog, so
                // it still takes place if the user later declines.
                DownloadWorker downloader = new DownloadWorker(TreeList);
                downloader.Run(itemList,true, true, Global.Global.FrmMain);

                for (int i = 0; i < items.Count; i++)
                {
                    associateItems[i] = new AssociatedFileItem(items[i].Document.Name,
                                                          items[i].BinaryFilePath,
                                                          items[i].Document.Size,
                                                          Guid.Empty,
                                                          e.Entity.Entity,
                                                          items[i].Document,
                                                          e.Folder,
                                                          items[i].EntityOwner,
                                                          items[i].Folder
                                                          );
                }
            }
            else
            {
                return;
            }

            // An empty drag list ends here, before the prepare step is called.
            if (associateItems.Length == 0)
            {
                return;
            }

            // The prepare step may drop items, and an empty result means there is nothing left to
            // move.
            List<AssociatedFileItem> result = PrepareAssociatedFileItems(e, associateItems, isPaste);

            if (result.Count == 0)
            {
                return;
            }

            // The array is replaced only when the count changed, and the prompt then reports the
            // filtered count. For example, 5 dragged items reduced to 3 give the plural text with
            // 3.
            if (result.Count != associateItems.Length)
            {
                associateItems = result.ToArray();
            }

            string message;

            // A single item puts its file name in the prompt, while two or more use the plural
            // text with the count in place of a name. Both read the entity type and name from the
            // first entry of entityArgs.
            if (associateItems.Length == 1)
            {
                message = LanguageService.GetString(LanguageConstant.CONFIRM_ASSOCIATE_OBJECT,
                                                    LanguageService.GetString(LanguageConstant.OBJECT_NAME_DOCUMENT).ToLower(),
                                                    associateItems[0].Filename,
                                                    Entity.GetEntityName(entityArgs.Entities[0].EntityType, true,false).ToLower(),
                                                    entityArgs.Entities[0].Name);
            }
            else
            {
                message = LanguageService.GetString(LanguageConstant.CONFIRM_ASSOCIATE_OBJECT_N,
                                                    associateItems.Length,
                                                    LanguageService.GetString(LanguageConstant.OBJECT_NAME_DOCUMENT).ToLower(),
                                                    Entity.GetEntityName(entityArgs.Entities[0].EntityType, true,false).ToLower(),
                                                    entityArgs.Entities[0].Name);
            }

            string caption = associateItems.Length == 1 ? LanguageService.GetString(LanguageConstant.COPY_LINK_DOCUMENT) : (LanguageService.GetString(LanguageConstant.COPY_LINK_DOCUMENT_N));

            // Any answer other than Yes ends the operation here, before the move worker has been
            // created.
            if (PELDEBEXMessageBox.Show(this, message, caption, MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
            {
                return;
            }

            // Failures from this point on (worker, temp cleanup or tree refresh) are logged and
            // shown in one message box. Exceptions thrown while the records are built or the
            // prompt is formatted are not caught here.
            try
            {
                FileMoveWorker moveWorker = new FileMoveWorker(TreeList);
                // A null response ends the method with no cleanup and no change to the tree.
                var response = moveWorker.Run(associateItems, true, true, Global.Global.FrmMain);
                if (response == null)
                {
                    return;
                }
                foreach (var doc in response.GetDocuments())
                {
                    // The depot root is normalised to end in exactly one separator, so the prefix
                    // test matches only paths inside that folder. A root of C:\Depot becomes
                    // C:\Depot\, which matches C:\Depot\a.doc but not C:\Depot2\a.doc.
                    string fullPathMyDocDepot = Path.GetFullPath(Global.Global.MyDepotPath).TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar;
                    string fullPathDocFile = Path.GetFullPath(doc.TempLoc);
                    // Only temp copies that lie under the depot folder and still exist are
                    // deleted. Paths anywhere else are left untouched.
                    if (fullPathDocFile.StartsWith(fullPathMyDocDepot) && File.Exists(fullPathDocFile))
                    {
                        // A failed delete is logged and the loop goes on, so one locked file does
                        // not stop the remaining deletions or the tree refresh.
                        try
                        {
                            File.Delete(fullPathDocFile);
                        }
                        catch (Exception ex)
                        {
                            logger.LogError(ex,"Error Delete Temp Item {0}");
                        }
                    }
                }

                // Cleanup has already run at this point, and the tree is refreshed only when
                // entityArgs still holds the target entity first. If it holds another entity or
                // none, the method ends here.
                if (entityArgs == null || entityArgs.Entities.Count == 0 || !e.Entity.Equals(entityArgs.Entities[0]))
                {
                    return;
                }

                var depotItems = new List<DepotItem>();

                var folders = response.GetFolders();
                var documents = response.GetDocuments();

                // Rebuilds the moved folder hierarchy below the destination with an explicit
                // stack. The destination's child folders are pushed first, and each popped folder
                // is added before its own children are pushed, so every folder enters depotItems
                // ahead of its descendants.
                if (folders != null && folders.Count > 0)
                {
                    // The destination node's item must carry a Folder, because its id is the root
                    // of the walk.
                    Guid folderId = TreeList.FindArgs(e.DestNode).Folder.FolderId;
                    Stack<FolderTable> folderStack = new Stack<FolderTable>();

                    foreach (FolderTable folder in GetChildFolders(folders, folderId))
                    {
                        folderStack.Push(folder);
                    }

                    // Example: if children A and B are pushed in that order, B is popped first and
                    // its child C is pushed; C is popped next, then A, which gives the order B, C,
                    // A.
                    while (folderStack.Count > 0)
                    {
                        FolderTable containingFolder = folderStack.Pop();

                        depotItems.Add(GetFolderItem(containingFolder));

                        foreach (FolderTable subfolder in GetChildFolders(folders, containingFolder.Id))
                        {
                            folderStack.Push(subfolder);
                        }
                    }
                }

                // With no document list returned, the method ends before the folders gathered
                // above are added to the tree.
                if (documents == null)
                {
                    return;
                }

                // Null entries are skipped, and each document becomes a tree item whose owner is
                // set to the event's target entity.
                foreach (var document in documents)
                {
                    if (document != null)
                    {
                        DepotItem depotItem = CreateDocumentItem(document);
                        depotItem.EntityOwner = e.Entity.Entity;
                        depotItems.Add(depotItem);
                    }
                }

                // isUpdating stays true while nodes are inserted and the selection is rebuilt. The
                // finally block ends the update and clears the flag even if an insert throws, so
                // the tree is not left inside BeginUpdate.
                isUpdating = true;
                TreeList.BeginUpdate();
                try
                {
                    // Folders come before documents in the array, in the order they were
                    // collected.
                    TreeList.AddArgsRange(depotItems.ToArray(),false);

                    // Selection and focus are cleared before the loop, so afterwards only a new
                    // node can be selected.
                    TreeList.Selection.Clear();

                    TreeList.FocusedNode = null;

                    for (int i = 0; i < depotItems.Count; i++)
                    {
                        var item = depotItems[i];

                        // Each node is looked up by UID after insertion, and an item with no
                        // matching node is skipped.
                        TreeListNode node = TreeList.FindNodeByKeyID(item.UID);
                        if (node != null)
                        {
                            // A document with a non-empty CheckoutUserId gets the tick state icon.
                            if (item.Document != null && item.Document.CheckoutUserId != Guid.Empty)
                            {
                                node.StateImageIndex = ShellIconList.Tick;
                            }

                            // Only index 0 is selected and focused, so if that item's node is not
                            // found, nothing ends up selected. When folders were returned, index 0
                            // is the first folder popped in the walk.
                            if (i == 0)
                            {
                                TreeList.Selection.Add(node);
                                TreeList.FocusedNode = node;
                            }
                        }
                    }
                }
                finally
                {
                    TreeList.EndUpdate();
                    isUpdating = false;
                }

                // Runs after EndUpdate with isUpdating cleared, so the selection handler works on
                // the finished tree. Null is passed as the event args.
                OnTreeSelectionChanged(this, null);

                ResetEditMode(this, null);

                TreeList.Focus();
            }
            catch (Exception ex)
            {
                logger.LogError(ex,"Error on Copy Link Document:{0}");

                // The error text uses the singular or plural document noun depending on the item
                // count.
                PELDEBEXMessageBox.Show(this, LanguageService.GetString(ErrorLanguageConstant.ERROR_COPY_OBJECT,
                                                    associateItems.Length == 1 ? LanguageService.GetString(
                                                    LanguageConstant.OBJECT_NAME_DOCUMENT).ToLower() : LanguageService.GetString(
                                                    LanguageConstant.OBJECT_NAME_DOCUMENTS).ToLower()),
                                                    LanguageService.GetString(ErrorLanguageConstant.ERROR_COPY_OBJECT_),
                                                    MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
        }

        /// <summary>
        /// Links documents to the target entity without moving or copying files: nothing is
        /// downloaded first and no temp files are removed afterwards. It accepts three payload
        /// shapes (a drag item, a single DepotItem, or a DepotItem array) and builds the same
        /// document-typed AssociateItem for each. Only documents, never folders, are added to the
        /// tree.
        /// </summary>
        private void LinkDocuments(AssociateEventArgs e)
        {
            bool isPaste = CanPasteFromClipboard();

            AssociateItem[] associateItems;

            // These are exact type tests, so only these three payload types go on, and anything
            // else returns at the final else.
            if (e.ItemObj.GetType() == typeof(DragItem<DepotItem>))
            {
                var items = ((DragItem<DepotItem>)e.ItemObj).ListViews;
                associateItems = new AssociateItem[items.Count];
                for (int i = 0; i < items.Count; i++)
                {
                    associateItems[i] = new AssociateItem(items[i].Document.Name, items[i].BinaryFilePath, items[i].Document.Size, Guid.Empty, e.Entity.Entity, items[i].Document, e.Folder)
                    {
                        ItemType = ItemType.Document
                    };
                }
            }
            else if (e.ItemObj.GetType() == typeof(DepotItem))
            {
                // A single dragged or pasted item becomes a one-element array, so the code below
                // handles it like any list.
                var item = (DepotItem)e.ItemObj;

                associateItems = new AssociateItem[] { new AssociateItem(item.Document.Name, item.BinaryFilePath, item.Document.Size, Guid.Empty, e.Entity.Entity, item.Document, e.Folder)
                {
                    ItemType = ItemType.Document
                }
                };
            }

            else if (e.ItemObj.GetType() == typeof(DepotItem[]))
            {
                var items = (DepotItem[])e.ItemObj;

                associateItems = new AssociateItem[items.Length];

                for (int i = 0; i < items.Length; i++)
                {
                    associateItems[i] = new AssociateItem(items[i].Document.Name, items[i].BinaryFilePath, items[i].Document.Size, Guid.Empty, e.Entity.Entity, items[i].Document, e.Folder)
                    {
                        ItemType = ItemType.Document
                    };
                }

            }
            else
            {
                return;
            }

            // Reached only with an array already built, and an empty array or list ends here.
            if (associateItems.Length == 0)
            {
                return;
            }

            // The same prepare step as the copy path, given the clipboard flag read at entry.
            List<AssociateItem> result = PrepareCopyItems(e, associateItems, isPaste);

            if (result.Count == 0)
            {
                return;
            }

            if (result.Count != associateItems.Length)
            {
                associateItems = result.ToArray();
            }

            // Link mode is set on every item only when the first item has a Document. Otherwise
            // the items keep whatever mode they already had.
            if (associateItems[0].Document != null)
            {
                foreach (var documentAssociateItem in  associateItems)
                {
                    documentAssociateItem.Mode = AssociateMode.Link;
                }
            }

            string message;

            // One item is named in the prompt, while several are counted. The entity type and name
            // again come from the first entry of entityArgs.
            if (associateItems.Length == 1)
            {
                message = LanguageService.GetString(LanguageConstant.CONFIRM_MOVE_LINK_OBJECT,
                                                    LanguageService.GetString(LanguageConstant.OBJECT_NAME_DOCUMENT).ToLower(),
                                                    associateItems[0].Filename,
                                                    Entity.GetEntityName(entityArgs.Entities[0].EntityType, true,false).ToLower(),
                                                    entityArgs.Entities[0].Name);
            }
            else
            {
                message = LanguageService.GetString(LanguageConstant.CONFIRM_MOVE_LINK_OBJECT_N,
                                                    associateItems.Length,
                                                    LanguageService.GetString(LanguageConstant.OBJECT_NAME_DOCUMENT).ToLower(),
                                                    Entity.GetEntityName(entityArgs.Entities[0].EntityType, true,false).ToLower(),
                                                    entityArgs.Entities[0].Name);
            }

            string caption = associateItems.Length == 1 ? LanguageService.GetString(LanguageConstant.MOVE_LINK_DOCUMENT) : LanguageService.GetString(LanguageConstant.MOVE_LINK_DOCUMENT_N);

            // Declining leaves everything unchanged, because the link worker has not yet been
            // created.
            if (PELDEBEXMessageBox.Show(this, message, caption, MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
            {
                return;
            }

            try
            {
                // Unlike the move worker, this worker is given entityArgs as well as the tree.
                LinkAssociateWorker associateWorker = new LinkAssociateWorker(TreeList, entityArgs);

                var response = associateWorker.Run(associateItems, true, true, Global.Global.FrmMain);

                // A null response ends the method and leaves the tree unchanged.
                if (response == null )
                {
                    return;
                }

                // The tree is refreshed only when entityArgs still holds the target entity first.
                if (entityArgs == null || entityArgs.Entities.Count == 0 || !e.Entity.Equals(entityArgs.Entities[0]))
                {
                    return;
                }

                var depotItems = new List<DepotItem>();
                var documents = response.GetDocuments();
                // A null document list ends the method without touching the tree.
                if (documents == null) return;

                {
                    foreach (var document in documents)
                    {
                        if (document != null)
                        {
                            DepotItem depotItem = CreateDocumentItem(document);
                            depotItem.EntityOwner = e.Entity.Entity;
                            depotItems.Add(depotItem);
                        }
                    }
                }

                // Same guarded update as in the move path: the finally block always ends the
                // update and clears isUpdating.
                isUpdating = true;
                TreeList.BeginUpdate();
                try
                {
                    TreeList.AddArgsRange(depotItems.ToArray(),false);

                    TreeList.Selection.Clear();

                    TreeList.FocusedNode = null;

                    for (int i = 0; i < depotItems.Count; i++)
                    {
                        var item = depotItems[i];

                        TreeListNode node = TreeList.FindNodeByKeyID(item.UID);
                        if (node != null)
                        {
                            if (item.Document != null && item.Document.CheckoutUserId != Guid.Empty)
                            {
                                node.StateImageIndex = ShellIconList.Tick;
                            }

                            // Only the first returned document is selected and focused, and only
                            // when its node was found.
                            if (i == 0)
                            {
                                TreeList.Selection.Add(node);
                                TreeList.FocusedNode = node;
                            }
                        }
                    }
                }
                finally
                {
                    TreeList.EndUpdate();
                    isUpdating = false;
                }

                // Selection handlers run after the update ends, followed by the edit-mode reset
                // and focus.
                OnTreeSelectionChanged(this, null);

                ResetEditMode(this, null);

                TreeList.Focus();
            }
            catch (Exception ex)
            {
                // Any failure after confirmation shows one fixed link-error message that does not
                // depend on the item count.
                logger.LogError(ex,"Error on Move Link:{0}");

                PELDEBEXMessageBox.Show(this, LanguageService.GetString(ErrorLanguageConstant.ERROR_LINK_OBJECT), LanguageService.GetString(ErrorLanguageConstant.ERROR_LINK_OBJECT_), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
        }

        /// <summary>
        /// Copies documents onto the target entity through the upload worker. As in the move path,
        /// dragged documents are downloaded first and temp copies inside the depot folder are
        /// deleted after the upload, while a single DepotItem or an array skips the download. Only
        /// documents are added to the tree.
        /// </summary>
        private void CopyDocuments(AssociateEventArgs e)
        {
            bool isPaste = CanPasteFromClipboard();

            AssociateItem[] associateItems;

            if (e.ItemObj.GetType() == typeof(DragItem<DepotItem>))
            {
                var items = ((DragItem<DepotItem>)e.ItemObj).ListViews;

                // Same download filter as the move path, applied only to drag payloads, and the
                // records are still built from every dragged item.
                var  itemList = items.Where(t => t.Document.DocId != Guid.Empty && t.Document.EntityId != "16777215").ToList();

                DownloadWorker downloader = new DownloadWorker(TreeList);
                downloader.Run(itemList, true, true, Global.Global.FrmMain);

                associateItems = new AssociateItem[items.Count];
                for (int i = 0; i < items.Count; i++)
                {
                    associateItems[i] = new AssociateItem(items[i].Document.Name, items[i].BinaryFilePath, items[i].Document.Size, Guid.Empty, e.Entity.Entity, items[i].Document, e.Folder)
                    {
                        ItemType = ItemType.Document
                    };
                }
            }
            else if (e.ItemObj.GetType() == typeof(DepotItem))
            {
                // A single item or an array goes straight to the records with no download.
                var item = (DepotItem)e.ItemObj;

                associateItems = new AssociateItem[] { new AssociateItem(item.Document.Name, item.BinaryFilePath, item.Document.Size, Guid.Empty, e.Entity.Entity, item.Document, e.Folder)
                {
                    ItemType = ItemType.Document
                }
                };
            }

            else if (e.ItemObj.GetType() == typeof(DepotItem[]))
            {
                var items = (DepotItem[])e.ItemObj;

                associateItems = new AssociateItem[items.Length];

                for (int i = 0; i < items.Length; i++)
                {
                    associateItems[i] = new AssociateItem(items[i].Document.Name, items[i].BinaryFilePath, items[i].Document.Size, Guid.Empty, e.Entity.Entity, items[i].Document, e.Folder)
                    {
                        ItemType = ItemType.Document
                    };
                }

            }
            else
            {
                return;
            }

            if (associateItems.Length == 0)
            {
                return;
            }

            // An empty result from the prepare step ends the copy before any prompt.
            List<AssociateItem> result = PrepareCopyItems(e, associateItems, isPaste);

            if (result.Count == 0)
            {
                return;
            }

            if (result.Count != associateItems.Length)
            {
                associateItems = result.ToArray();
            }

            // Copy mode is applied to every item only when the first item has a Document.
            if (associateItems[0].Document != null)
            {
                foreach(var documentAssociateItem in  associateItems)
                {
                    documentAssociateItem.Mode = AssociateMode.Copy;
                }
            }

            string message;

            // The singular prompt names the file, and the plural prompt gives the count of items
            // left after the prepare step.
            if (associateItems.Length == 1)
            {
                message = LanguageService.GetString(LanguageConstant.CONFIRM_COPY_LINK_OBJECT,
                                                    LanguageService.GetString(LanguageConstant.OBJECT_NAME_DOCUMENT).ToLower(),
                                                    associateItems[0].Filename,
                                                    Entity.GetEntityName(entityArgs.Entities[0].EntityType, true,false).ToLower(),
                                                    entityArgs.Entities[0].Name);

            }

            else
            {
                message = LanguageService.GetString(LanguageConstant.CONFIRM_COPY_LINK_OBJECT_N,
                                                    associateItems.Length,
                                                    LanguageService.GetString(LanguageConstant.OBJECT_NAME_DOCUMENT).ToLower(),
                                                    Entity.GetEntityName(entityArgs.Entities[0].EntityType, true,false).ToLower(),
                                                    entityArgs.Entities[0].Name);
            }

            string caption = associateItems.Length == 1 ? LanguageService.GetString(LanguageConstant.COPY_LINK_DOCUMENT) : LanguageService.GetString(LanguageConstant.COPY_LINK_DOCUMENT_N);

            if (PELDEBEXMessageBox.Show(this, message, caption, MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
            {
                return;
            }

            try
            {
                AssociateUploadWorker associateWorker = new AssociateUploadWorker(TreeList,entityArgs);
                // The upload worker receives the final item array, and a null response ends the
                // method before cleanup.
                var response = associateWorker.Run(associateItems, true, true, Global.Global.FrmMain);

                if (response == null )
                {
                    return;
                }

                // Temp copies are removed before the entity check, so they are deleted even when
                // the tree is not refreshed.
                foreach (var doc in response.GetDocuments())
                {
                    string fullPathMyDocDepot = Path.GetFullPath(Global.Global.MyDepotPath).TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar;
                    string fullPathDocFile = Path.GetFullPath(doc.TempLoc);
                    if (fullPathDocFile.StartsWith(fullPathMyDocDepot) && File.Exists(fullPathDocFile))
                    {
                        try
                        {
                            File.Delete(fullPathDocFile);
                        }
                        catch (Exception ex)
                        {
                            logger.LogError(ex,"Error Delete Temp Item {0}");
                        }
                    }
                }

                // Only when entityArgs still holds the target entity first are the new documents
                // shown.
                if (entityArgs == null || entityArgs.Entities.Count == 0 || !e.Entity.Equals(entityArgs.Entities[0]))
                {
                    return;
                }

                var depotItems = new List<DepotItem>();
                var documents = response.GetDocuments();
                if (documents == null) return;

                {
                    foreach (var document in documents)
                    {
                        if (document != null)
                        {
                            DepotItem depotItem = CreateDocumentItem(document);
                            depotItem.EntityOwner = e.Entity.Entity;
                            depotItems.Add(depotItem);
                        }
                    }
                }

                // The guarded update inserts the documents, marks checked-out ones with the tick
                // icon, and selects only index 0.
                isUpdating = true;
                TreeList.BeginUpdate();
                try
                {
                    TreeList.AddArgsRange(depotItems.ToArray(),false);

                    TreeList.Selection.Clear();

                    TreeList.FocusedNode = null;

                    for (int i = 0; i < depotItems.Count; i++)
                    {
                        var item = depotItems[i];

                        TreeListNode node = TreeList.FindNodeByKeyID(item.UID);
                        if (node != null)
                        {
                            if (item.Document != null && item.Document.CheckoutUserId != Guid.Empty)
                            {
                                node.StateImageIndex = ShellIconList.Tick;
                            }

                            if (i == 0)
                            {
                                TreeList.Selection.Add(node);
                                TreeList.FocusedNode = node;
                            }
                        }
                    }
                }
                finally
                {
                    TreeList.EndUpdate();
                    isUpdating = false;
                }

                OnTreeSelectionChanged(this, null);

                ResetEditMode(this, null);

                TreeList.Focus();
            }
            catch (Exception ex)
            {
                // The copy error is logged and one fixed message is shown, whatever the number of
                // items.
                logger.LogError(ex,"Error on Copy Link Copy:{0}");

                PELDEBEXMessageBox.Show(this, LanguageService.GetString(ErrorLanguageConstant.ERROR_COPY_LINK_OBJECT), LanguageService.GetString(ErrorLanguageConstant.ERROR_COPY_LINK_OBJECT_), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
        }
    }
}
