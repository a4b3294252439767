/*
 * Keeps the document depot's tree and toolbar in step with server-side moves and with the user's
 * language, and releases its event hooks when the control is torn down. ApplyLocalizedText fills
 * column captions and button captions and hints from LanguageService. BuildMoveBatch moves each
 * dragged item on the server and records it in a DepotContents batch. AddBatchToTree turns that
 * batch back into tree nodes under the target. A null batch, which BuildMoveBatch returns after a
 * failed move, makes AddBatchToTree do nothing.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Threading.Tasks;
using DevExpress.XtraBars;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraTreeList.Nodes;
using Crownwood.DotNetMagic.Controls;
using Microsoft.Extensions.Logging;
using PELDEBEX.Client.Access.Proxy;
using PELDEBEX.Client.Config;
using PELDEBEX.Client.DragDrop;
using PELDEBEX.Client.Framework;
using PELDEBEX.Client.Framework.Attributes;
using PELDEBEX.Client.Framework.Documents.DocumentDepot;
using PELDEBEX.Client.Framework.Documents.DocumentDepot.EventArgs;
using PELDEBEX.Client.Framework.Documents.DocumentDepot.Types;
using PELDEBEX.Client.Global;
using PELDEBEX.Client.Icon;
using PELDEBEX.Client.Language;
using PELDEBEX.Library.BaseTreeList;
using PELDEBEX.Library.FormLibrary;
using PELDEBEX.ServerCluster.Document;
using PELDEBEX.ServerCluster.Entity;

namespace PELDEBEX.Client.Document.Depot
{
    public sealed partial class CtrlDocumentDepot : BaseUserControl,
       ITreeListHost<DepotItem>
    {
        /// <summary>
        /// Every caption and hint is read fresh from LanguageService, so calling this again after a
        /// language change relabels the same columns and buttons in place.
        /// </summary>
        private void ApplyLocalizedText()
        {
            // Columns are looked up by the names kept in Constants.Columns, not by position, so
            // reordering columns in the designer does not shift these captions.
            TreeList.Columns[Constants.Columns.Name].Caption = LanguageService.GetString(CommonString.Item.Name.Name);
            TreeList.Columns[Constants.Columns.Creator].Caption = LanguageService.GetString(CommonString.Item.Name.Creator);
            TreeList.Columns[Constants.Columns.ModifyDateTime].Caption = LanguageService.GetString(CommonString.Item.Name.Date);
            TreeList.Columns[Constants.Columns.FileName].Caption = LanguageService.GetString(CommonString.Item.Name.FileSize);
            this.uploadButton.Caption = LanguageService.GetString(CommonString.Language.OrganiseListView);
            this.uploadButton.Hint = LanguageService.GetString(CommonString.Language.OrganiseListView);
            // The caption is a formatted string: the localized word for Folder is passed as the
            // argument of the VersionDocument pattern, and the same text serves as the hint.
            this.newFolderButton.Caption = LanguageService.GetString(CommonString.Language.VersionDocument, LanguageService.GetString(CommonString.Language.Folder));
            this.newFolderButton.Hint = LanguageService.GetString(CommonString.Language.VersionDocument, LanguageService.GetString(CommonString.Language.Folder));
            this.categoriesMenu.Caption = LanguageService.GetString(CommonString.Language.SaveAs);
            this.categoriesMenu.Hint = LanguageService.GetString(CommonString.Language.SaveAs);
            this.syncCategoryFoldersButton.Caption = LanguageService.GetString(CommonString.Language.SaveLocal);
            this.syncCategoryFoldersButton.Hint = LanguageService.GetString(CommonString.Language.SaveLocal);
            this.preferencesButton.Caption = LanguageService.GetString(CommonString.Language.SendEmailAttachment);
            this.preferencesButton.Hint = LanguageService.GetString(CommonString.Language.SendEmailAttachment);
            this.viewButton.Caption = LanguageService.GetString(CommonString.Language.DeleteShortcut);
            this.viewButton.Hint = LanguageService.GetString(CommonString.Language.DeleteShortcut);
            this.editButton.Caption = LanguageService.GetString(CommonString.Language.CreateShortcut);
            this.editButton.Hint = LanguageService.GetString(CommonString.Language.CreateShortcut);
            this.renameButton.Caption = LanguageService.GetString(CommonString.Language.CreateCheckOut);
            this.renameButton.Hint = LanguageService.GetString(CommonString.Language.CreateCheckOut);
            this.deleteButton.Caption = LanguageService.GetString(CommonString.Language.Hold);
            this.deleteButton.Hint = LanguageService.GetString(CommonString.Language.Hold);
            this.saveAsButton.Caption = LanguageService.GetString(CommonString.Language.CheckInChanges);
            this.saveAsButton.Hint = LanguageService.GetString(CommonString.Language.CheckInChanges);
            this.zipButton.Caption = LanguageService.GetString(CommonString.Language.DetachFileServer);
            this.zipButton.Hint = LanguageService.GetString(CommonString.Language.DetachFileServer);
            this.checkInButton.Caption = LanguageService.GetString(CommonString.Language.UpdateLatest);
            this.checkInButton.Hint = LanguageService.GetString(CommonString.Language.UpdateLatest);
            this.checkOutButton.Caption = LanguageService.GetString(CommonString.Language.NewFolder);
            this.checkOutButton.Hint = LanguageService.GetString(CommonString.Language.NewFolder);
            this.revertButton.Caption = LanguageService.GetString(CommonString.Language.DeleteFolders);
            this.revertButton.Hint = LanguageService.GetString(CommonString.Language.DeleteFolders);
            this.versionHistoryButton.Caption = LanguageService.GetString(CommonString.Language.RenameFolder);
            this.versionHistoryButton.Hint = LanguageService.GetString(CommonString.Language.RenameFolder);
            this.viewAttachmentsButton.Caption = LanguageService.GetString(CommonString.Language.RemoveFromCollection);
            this.viewAttachmentsButton.Hint = LanguageService.GetString(CommonString.Language.RemoveFromCollection);
            this.viewFilesButton.Caption = LanguageService.GetString(CommonString.Language.DeleteDocumentCollection);
            this.viewFilesButton.Hint = LanguageService.GetString(CommonString.Language.DeleteDocumentCollection);
            this.copyButton.Caption = LanguageService.GetString(CommonString.Language.DeleteFiles);
            // This is the only hint here read from its own resource (DeleteFilesHint); the other
            // buttons reuse their caption text as the hint.
            this.copyButton.Hint = LanguageService.GetString(CommonString.Language.DeleteFilesHint);

            this.cutButton.Caption = LanguageService.GetString(CommonString.Language.Properties);
            this.cutButton.Hint = LanguageService.GetString(CommonString.Language.Properties);
            this.pasteButton.Caption = LanguageService.GetString(CommonString.Language.EmailLink);
            this.pasteButton.Hint = LanguageService.GetString(CommonString.Language.EmailLink);
            this.pasteAsCopyButton.Caption = LanguageService.GetString(CommonString.Language.SystemLink);
            this.pasteAsCopyButton.Hint = LanguageService.GetString(CommonString.Language.SystemLink);
            // The two task buttons also set Description, and both format their pattern with
            // ItemName.Task as the argument, so one pattern can name the entity.
            this.createTaskButton.Caption = LanguageService.GetString(CommonString.Language.EntityTask, ItemName.Task);
            this.createTaskButton.Description = LanguageService.GetString(CommonString.Language.EntityTask, ItemName.Task);
            this.createTaskButton.Hint = LanguageService.GetString(CommonString.Language.EntityTask, ItemName.Task);
            this.openTaskButton.Caption = LanguageService.GetString(CommonString.Language.EntityTaskView, ItemName.Task);
            this.openTaskButton.Description = LanguageService.GetString(CommonString.Language.EntityTaskView, ItemName.Task);
            this.openTaskButton.Hint = LanguageService.GetString(CommonString.Language.EntityTaskView, ItemName.Task);
        }

        /// <summary>
        /// Moves each item under the node target, one server call per item, and returns a batch
        /// holding only the items that moved. Items already under the target, or whose name clashes
        /// there, are skipped without ending the loop. A server error ends the whole call with
        /// null, which drops the batch gathered so far, including entries for items the server had
        /// already moved.
        /// </summary>
        private DepotContents BuildMoveBatch(TreeListNode target, IList<DepotItem> items)
        {
            DepotContents batch = new DepotContents { Folders = new List<Folder>(), Documents = new List<DocumentLong>() };
            // The target's DepotItem supplies the destination folder id for both folder and
            // document moves below.
            DepotItem targetParent = TreeList.FindArgs(target);

            foreach (DepotItem sourceChild in items)
            {
                // The source folder is taken from the item's parent node in the tree, not from the
                // item itself, so it reflects where the item is displayed now.
                DevExpress.XtraTreeList.Nodes.TreeListNode nodeParent = TreeList.FindNode(sourceChild.UID).ParentNode;
                DepotItem sourceParent = TreeList.FindArgs(nodeParent);

                // Dropping an item onto the folder it already sits in is a silent no-op: no server
                // call, no message, no batch entry.
                if (sourceParent.UID == targetParent.UID)
                {
                    continue;
                }

                string originalName;
                string name;
                if (sourceChild.Type == DepotItemType.File)
                {
                    // For files, the full file name is passed as the originalName and the name without
                    // extension as the name. For example, "report.docx" gives originalName "report.docx"
                    // and name "report".
                    originalName = sourceChild.Document.Name;
                    name = System.IO.Path.GetFileNameWithoutExtension(sourceChild.Document.Name);
                    // A clash under the target shows a warning naming the document and skips only
                    // this item; the remaining items are still moved.
                    if (Exist(target, sourceChild.Type, sourceChild.UID, originalName, name))
                    {
                        PELDEBEXMessageBox.Show(LanguageService.GetString(CommonString.Error.DocumentExists, sourceChild.Document.Name), LanguageService.GetString(CommonString.Error.CannotMove), MessageBoxButtons.OK, MessageBoxIcon.Warning);

                        continue;
                    }
                }
                else
                {
                    // Folders have no extension, so the originalName is empty and the whole folder name is
                    // compared.
                    originalName = string.Empty;
                    name = sourceChild.Folder.Name;
                    // Same rule as for documents, but with the folder messages and the full folder
                    // name.
                    if (Exist(target, sourceChild.Type, sourceChild.UID, originalName, name))
                    {
                        PELDEBEXMessageBox.Show(LanguageService.GetString(CommonString.Error.FolderExists, sourceChild.Folder.Name), LanguageService.GetString(CommonString.Error.CannotMoveFolder), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        continue;
                    }
                }

                if (sourceChild.Type == DepotItemType.Folder)
                {
                    try
                    {
                        // A folder move needs only the folder id and the new parent id. Its
                        // contents are not listed separately in the batch.
                        client.FolderDB.Move(sourceChild.Folder.FolderId, targetParent.Folder.FolderId);
                        
                        var folder = new Folder { Name = sourceChild.Folder.Name, Id = sourceChild.Folder.FolderId };
                        // ParentId is set to the target folder's id so AddBatchToTree can find
                        // this folder as a direct child of the target when it walks the batch.
                        folder.ParentId = targetParent.Folder.FolderId;
                        batch.Folders.Add(folder);
                    }
                    catch (Exception e)
                    {
                        logger.LogError(e, "Move item is failed!!!");
                        PELDEBEXMessageBox.Show(LanguageService.GetString(CommonString.Error.CantBeMoved, LanguageService.GetString(CommonString.Language.Folder).ToLower()), LanguageService.GetString(CommonString.Error.CantBeMovedTitle), MessageBoxButtons.OK, MessageBoxIcon.Warning);

                        // The error is logged and shown once, and null tells AddBatchToTree to add
                        // nothing.
                        return null;
                    }
                }
                else
                {
                    try
                    {
                        // Unlike a folder move, a document move also passes the logged-in user and
                        // the source folder id.
                        client.DocumentDB.Move(Global.Global.LoginUserId, sourceChild.Document.Id, sourceParent.Folder.FolderId, targetParent.Folder.FolderId);
                        // The rebuilt entry points at the target folder and carries one relation
                        // built from the source item's owner entity and item, so the new node
                        // keeps its link to that owner.
                        DocumentLong documentLong = new DocumentLong {
                            Document = sourceChild.Document, 
                            FolderShort = targetParent.Folder, 
                            ItemRelation = new[] { new ServerCluster.Relation.ItemRelation(sourceChild.EntityOwner.EntityType, sourceChild.EntityOwner.Id, sourceChild.ItemType, sourceChild.ItemId) }
                        };
                        batch.Documents.Add(documentLong);
                    }
                    catch (Exception e)
                    {
                        logger.LogError(e, "Move item is failed!!!");
                        PELDEBEXMessageBox.Show(LanguageService.GetString(CommonString.Error.CantBeMoved, LanguageService.GetString(CommonString.Error.Document).ToLower()), LanguageService.GetString(CommonString.Error.CantBeMovedTitle), MessageBoxButtons.OK, MessageBoxIcon.Warning);

                        return null;
                    }
                }
            }

            return batch;
        }

        /// <summary>
        /// Builds DepotItems for a moved batch and inserts them under target in one bulk tree
        /// update, then selects the first new node. A null batch returns at once. Folders come
        /// first, collected depth-first with a stack, and documents follow in batch order.
        /// </summary>
        private void AddBatchToTree(DepotContents batch, DepotItem target)
        {
            if (batch == null)
            {
                return;
            }

            List<DepotItem> items = new List<DepotItem>();

            Guid parentId = target.Folder.FolderId;
            if (batch.Folders != null && batch.Folders.Count > 0)
            {
                // Folders are pushed in the order GetChildFolders yields them and popped in
                // reverse. For example, children A then B give items B, A, so B becomes the
                // selected node if no documents come before it.
                Stack<Folder> folderStack = new Stack<Folder>();
                foreach (Folder folder in GetChildFolders(batch.Folders, parentId))
                {
                    folderStack.Push(folder);
                }

                while (folderStack.Count > 0)
                {
                    Folder folder = folderStack.Pop();
                    items.Add(GetFolderItem(folder));
                    // Children of each popped folder are pushed before the next pop, so a folder's
                    // nested folders are added right after it, before its siblings.
                    foreach (Folder child in GetChildFolders(batch.Folders, folder.Id))
                    {
                        folderStack.Push(child);
                    }
                }
            }

            if (batch.Documents != null && batch.Documents.Count > 0)
            {
                foreach (DocumentLong document in batch.Documents)
                {
                    // Null entries in the document list are skipped rather than turned into empty
                    // nodes.
                    if (document != null)
                    {
                        var item = CreateDocumentItem(document);
                        // The new node takes the target's owner, replacing whatever owner
                        // CreateDocumentItem set.
                        item.EntityOwner = target.EntityOwner;
                        items.Add(item);
                    }
                }
            }

            // isUpdating is true only for this bulk change. The finally block clears it and ends
            // the tree update even if adding the nodes throws.
            isUpdating = true;
            TreeList.BeginUpdate();
            try
            {
                TreeList.AddArgsRange(items.ToArray(), false);
                // Selection and focus are cleared before the loop so that only the first added
                // item ends up selected.
                TreeList.Selection.Clear();
                TreeList.FocusedNode = null;
                for (int i = 0; i < items.Count; i++)
                {
                    DepotItem item = items[i];
                    DevExpress.XtraTreeList.Nodes.TreeListNode node = TreeList.FindNodeByKeyID(item.UID);
                    if (node != null)
                    {
                        // A document with a non-empty CheckoutUserId is shown with the Tick state
                        // image, marking it as checked out.
                        if (item.Document != null && item.Document.CheckoutUserId != Guid.Empty)
                            node.StateImageIndex = PELDEBEX.Client.Icon.ShellIconList.Tick;
                        // Only items[0] is selected and focused. If its node is not found, nothing
                        // is selected, and later items are not tried in its place.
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

            // Selection-change and edit-mode handlers are called directly, with null arguments,
            // once the update has ended, so the toolbar state matches the new selection.
            OnTreeSelectionChanged(this, null);
            ResetEditMode(this, null);
            TreeList.Focus();
        }

        public void AfterInit()
        {
        }

        /// <summary>
        /// Unhooks the language, module and document watcher events and the drop support before
        /// the components are disposed. The module disposing and disposed notices
        /// bracket this cleanup.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // The disposing notice goes out before any handler is removed, and the disposed
                // notice goes out only after all cleanup has finished.
                ModuleInfoCollection.OnModuleDisposing(this, LanguageService.GetString(StringResources.StringTable.GetString(14304)));

                LanguageService.LanguageChanged -= HandleLanguageChanged;
                // Each handler is removed with the same string-table key it was registered under.
                // A different key would leave the handler attached to the module.
                ModuleInfoCollection.DefaultModule.RemoveSupportedEvent(StringResources.StringTable.GetString(3668), HandleItemSynced);
                ModuleInfoCollection.DefaultModule.RemoveSupportedEvent(StringResources.StringTable.GetString(3740), HandleCategoryTreeRequested);
                ModuleInfoCollection.DefaultModule.RemoveSupportedEvent(StringResources.StringTable.GetString(3814), HandleItemUpdated);

                Facade.RemoveSupportedDrop(TreeList);

                // The watch manager is shared by every depot: only this control's handler is removed.
                documentWatchManager.DocumentChanged -= InvokeRefresh;

                // components is null when the designer created no components, so it is checked
                // before disposing.
                if (components != null)
                {
                    components.Dispose();
                }

                ModuleInfoCollection.OnModuleDisposed(this, null);
            }
            // The base class is disposed last, whether or not disposing is true.
            base.Dispose(disposing);
        }
    }
}
