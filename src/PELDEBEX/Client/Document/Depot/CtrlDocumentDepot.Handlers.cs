/*
 * Handles the document depot tree's user actions: toolbar clicks, drag-and-drop feedback, paste,
 * in-place rename and the building of tree rows for folders and documents. Drag-effect callbacks
 * return Copy or Move only when the drop target is a folder node. Paste either hands the clipboard
 * to the Facade or moves items within the tree. Rows are placed by computing the parent folder's
 * node key and copying the owner and path from the parent's item. The editMode field controls
 * whether a name cell may be edited and validated, and isUpdating silences selection notifications
 * while the depot is refreshed.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;
using Microsoft.Extensions.Logging;
using PELDEBEX.Client.Config;
using PELDEBEX.Client.DragDrop;
using PELDEBEX.Client.Document.Depot.Properties;
using PELDEBEX.Client.Framework;
using PELDEBEX.Client.Framework.Business;
using PELDEBEX.Client.Framework.Default.EventArgs;
using PELDEBEX.Client.Framework.DragDrop;
using PELDEBEX.Client.Framework.Documents.DocumentDepot;
using PELDEBEX.Client.Framework.Documents.DocumentDepot.EventArgs;
using PELDEBEX.Client.Framework.Documents.DocumentDepot.Types;
using PELDEBEX.Client.Framework.Main.BusinessPanel.EventArgs;
using PELDEBEX.Client.Framework.Task;
using PELDEBEX.Client.Global;
using PELDEBEX.Client.Icon;
using PELDEBEX.Client.Language;
using PELDEBEX.Library.BaseTreeList;
using PELDEBEX.Library.FormLibrary;
using PELDEBEX.ServerCluster.Document;
using PELDEBEX.ServerCluster.Object;
using PELDEBEX.Utils.Common;

namespace PELDEBEX.Client.Document.Depot
{
    /// <summary>
    /// The main document depot control
    /// </summary>
    public sealed partial class CtrlDocumentDepot : BaseUserControl, ITreeListHost<DepotItem>
    {
        private bool RenameItems(AssociateItem[] items, IEntityItem entity, string dest)
        {
            try
            {
                AutoNamingGenerator autoNamingGenerator = null;
                List<AutoNamingInfo> infoList = new List<AutoNamingInfo>();

                // The three cases differ only in the naming provider; each reads the format string
                // from DocumentAutoNaming.Rules keyed by the entity type.
                switch (entity.EntityType)
                {
                    case EntityType.Contact:
                        autoNamingGenerator = new AutoNamingGenerator(
                            DocumentAutoNaming.Rules[entity.EntityType].FormatString,
                            entity.Entity,
                            items, dest, new ContactAutoNamingProvider());
                        infoList.AddRange(autoNamingGenerator.GenerateItems());
                        break;
                    case EntityType.Company:
                        autoNamingGenerator = new AutoNamingGenerator(
                            DocumentAutoNaming.Rules[entity.EntityType].FormatString,
                            entity.Entity,
                            items, dest, new CompanyAutoNamingProvider());
                        infoList.AddRange(autoNamingGenerator.GenerateItems());
                        break;
                    case EntityType.Project:
                        autoNamingGenerator = new AutoNamingGenerator(
                            DocumentAutoNaming.Rules[entity.EntityType].FormatString,
                            entity.Entity,
                            items, dest, new ProjectAutoNamingProvider());
                        infoList.AddRange(autoNamingGenerator.GenerateItems());
                        break;
                    default:
                        break;
                }

                // The using declaration disposes the dialog when the method returns, so its
                // ItemList is read before that happens.
                using var dlg = new FrmFileRename()
                {
                    AutoNamingGenerator = autoNamingGenerator,
                    ItemList = infoList
                };

                var dr = dlg.ShowDialog();
                // Cancel tells the caller to stop. Any result other than Cancel or OK still
                // returns true, with the filenames left unchanged.
                if (dr == DialogResult.Cancel)
                    return false;

                if (dr == DialogResult.OK)
                {
                    // New names are taken from the dialog's ItemList, not from the local infoList,
                    // so edits made in the dialog are what get applied to each associated item.
                    foreach (var autoNamingInfo in dlg.ItemList)
                    {
                        autoNamingInfo.AssociatedItem.Filename = autoNamingInfo.NewFilename;
                    }
                }

                return true;
            }
            catch (Exception e)
            {
                // The user sees a generic error and the exception is logged; false tells the
                // caller to abort.
                PELDEBEXMessageBox.Show(this, Resources.UnknownErrorMsg, Resources.DocumentDepotTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
                LoggerExtensions.LogError(logger, e, "Exception on AutoNated file rename: ");
                return false;
            }
        }

        /// <summary>
        /// creates a depot item from a given folder instance
        /// </summary>
        /// <param name="folder">The folder</param>
        /// <returns>The depot item or null</returns>
        private DepotItem GetFolderItem(Folder folder)
        {
            // The parent node is found by rebuilding its key from the folder's ParentId and the
            // logged-in user, then the new folder row is added under it.
            var uid = GetFolderNodeKey(folder.ParentId);
            var node = TreeList.FindNode(uid);
            return AddFolderItem(node, folder);
        }

        /// <summary>
        /// creates a depot item from a given Folder.
        /// </summary>
        /// <param name="node">The tree list node</param>
        /// <param name="folder">The Folder</param>
        /// <returns>The depot item or null</returns>
        private DepotItem AddFolderItem(TreeListNode node, Folder folder)
        {
            // The new row inherits EntityOwner and its ParentID from the parent row, so it stays
            // in the same entity and under that node. FullPath extends the parent path, e.g.
            // "Contracts" plus folder "Offers" gives "Contracts\Offers". The row is registered
            // with AddArgs before it is returned.
            var parentArgs = TreeList.FindArgs(node);
            var args = new DepotItem
            {
                Type = DepotItemType.Folder,
                Folder = new FolderShort(folder),
                EntityOwner = parentArgs.EntityOwner,
                OwnerId = Global.Global.LoginUserId,
                ParentID = parentArgs.UID,
                ImageIndex = ShellIconList.Folder,
                FullPath = Path.Combine(parentArgs.FullPath, folder.Name)
            };
            TreeList.AddArgs(args);
            return args;
        }

        /// <summary>
        /// Gets the folder uid
        /// </summary>
        /// <param name="parentId">The parent id</param>
        /// <returns>The folder uid</returns>
        static private string GetFolderNodeKey(Guid parentId)
        {
            // A throwaway DepotItem is built only to read its UID. The key therefore comes from
            // the folder type, the folder id and the logged-in user as owner, and FindNode matches
            // only rows whose item was built from those same values.
            var args = new DepotItem
            {
                Type = DepotItemType.Folder,
                Folder = new FolderShort
                {
                    FolderId = parentId
                },
                OwnerId = Global.Global.LoginUserId
            };
            return args.UID;
        }

        /// <summary>
        /// creates a depot item from a given DocumentLong.
        /// </summary>
        /// <param name="docVerEntity">The DocumentLong</param>
        /// <returns>The depot item or null</returns>
        private DepotItem CreateDocumentItem(DocumentLong docVerEntity)
        {
            // Unlike AddFolderItem, this only builds the row and does not add it to the tree. The
            // icon index comes from shellIcons keyed by the document name, and the owner is the
            // document's own owner.
            var args = new DepotItem
            {
                Type = DepotItemType.Document,
                Folder = docVerEntity.FolderShort,
                Document = docVerEntity.Document,
                ImageIndex = shellIcons.AddIcon(docVerEntity.Document.Name),
                OwnerId = docVerEntity.Document.OwnerId
            };

            // The parent folder row supplies ParentID, EntityOwner, EntityName and the base of
            // FullPath, so a document lands under its folder's node with the same entity context.
            var uid = GetFolderNodeKey(args.Folder.FolderId);
            var parentNode = TreeList.FindNode(uid);
            var parentArgs = TreeList.FindArgs(parentNode);

            args.ParentID = parentArgs.UID;
            args.EntityOwner = parentArgs.EntityOwner;
            args.FullPath = Path.Combine(parentArgs.FullPath, docVerEntity.Document.Name);
            args.EntityName = parentArgs.EntityName;
            return args;
        }

        /// <summary>
        /// gets the sub folders of a given parent id
        /// </summary>
        /// <param name="folders">The all folders</param>
        /// <param name="parentId">the parent id</param>
        /// <returns>the sub folders</returns>
        static private IList<Folder> GetChildFolders(IEnumerable<Folder> folders, Guid parentId)
        {
            // Keeps only the direct children of parentId, in the input order; returns an empty
            // list when none match.
            var subFolders = new List<Folder>();
            foreach (var folder in folders)
            {
                if (folder.ParentId == parentId)
                    subFolders.Add(folder);
            }
            return subFolders;
        }

        /// <summary>
        /// Always uses the first entity in entityArgs as the association target. The destination
        /// folder is null when the paste or drop has no target node.
        /// </summary>
        private AssociateEventArgs CreateAssociateArgs(object drag, IDragParam param)
        {
            var destNode = ((TreeListParam)param).DestItem;

            return new AssociateEventArgs(drag,
                entityArgs.Entities[0],
                entityArgs.Entities[0].ToString(),
                destNode == null ? null : TreeList.FindArgs(destNode).Folder,
                destNode);
        }

        /// <summary>
        /// Allows Copy only when something is dragged and the target node is a folder. No target, a
        /// document target or an empty drag gives None. The OLE file, Outlook attachment and scan
        /// callbacks below apply the same rule.
        /// </summary>
        private DragDropEffects CopyDragEffectForEmail(object sender, IDragParam param)
        {
            var treeListParam = (TreeListParam)param;
            if (treeListParam.Count == 0)
                return DragDropEffects.None;

            var destNode = treeListParam.DestItem;

            bool isFolder = false;
            if (destNode != null)
            {
                var args = TreeList.FindArgs(destNode);
                isFolder = args.Type == DepotItemType.Folder;
            }

            return isFolder
                ? DragDropEffects.Copy
                : DragDropEffects.None;
        }

        private DragDropEffects CopyDragEffectForOleFile(object sender, IDragParam param)
        {
            var treeListParam = (TreeListParam)param;
            if (treeListParam.Count == 0)
                return DragDropEffects.None;

            var destNode = treeListParam.DestItem;

            bool isFolder = false;
            if (destNode != null)
            {
                var args = TreeList.FindArgs(destNode);
                isFolder = args.Type == DepotItemType.Folder;
            }

            return isFolder
                ? DragDropEffects.Copy
                : DragDropEffects.None;
        }

        /// <summary>
        /// Same folder-only rule as the copy callbacks, but it reports Move.
        /// </summary>
        private DragDropEffects MoveDragEffect(object sender, IDragParam param)
        {
            var treeListParam = (TreeListParam)param;
            if (treeListParam.Count == 0)
                return DragDropEffects.None;

            var destNode = treeListParam.DestItem;
            if (destNode == null)
                return DragDropEffects.None;

            var destArgs = TreeList.FindArgs(destNode);
            if (destArgs.Type != DepotItemType.Folder)
                return DragDropEffects.None;

            return DragDropEffects.Move;
        }

        private DragDropEffects CopyDragEffectForOutlookAttachment(object sender, IDragParam param)
        {
            var treeListParam = (TreeListParam)param;
            if (treeListParam.Count == 0)
                return DragDropEffects.None;

            var destNode = treeListParam.DestItem;

            bool isFolder = false;
            if (destNode != null)
            {
                var args = TreeList.FindArgs(destNode);
                isFolder = args.Type == DepotItemType.Folder;
            }

            return isFolder
                ? DragDropEffects.Copy
                : DragDropEffects.None;
        }

        private DragDropEffects CopyDragEffectForScan(object sender, IDragParam param)
        {
            var treeListParam = (TreeListParam)param;
            if (treeListParam.Count == 0)
                return DragDropEffects.None;

            var destNode = treeListParam.DestItem;

            bool isFolder = false;
            if (destNode != null)
            {
                var args = TreeList.FindArgs(destNode);
                isFolder = args.Type == DepotItemType.Folder;
            }

            return isFolder
                ? DragDropEffects.Copy
                : DragDropEffects.None;
        }

        /// <summary>
        /// handles the "drop get action" event
        /// </summary>
        private void PasteAsCopy()
        {
            // Uses the focused node as the drop target and always runs the Copy action, whatever
            // the clipboard holds.
            var destNode = TreeList.FocusedNode;
            var param = new TreeListParam(destNode);
            Facade.DoDropAction(TreeList, param, DragDropAction.Copy);
        }

        /// <summary>
        /// handles the "drop paste action" event
        /// </summary>
        private void PasteSelected()
        {
            // Chooses the paste path by the clipboard content: a depot move from another entity, a
            // depot move within this entity, a depot copy (pasted as a link), or anything else
            // (pasted as a copy).
            var destNode = TreeList.FocusedNode;
            var param = new TreeListParam(destNode);
            DragItem<DepotItem> clipBoardObject = Facade.GetClipBoardObject(TreeList, param) as DragItem<DepotItem>;

            if (clipBoardObject != null)
            {
                if (clipBoardObject.DragDropAction == DragDropAction.Move)
                {
                    // Items cut from a different entity are moved through MoveDocuments, then the
                    // whole depot is reloaded. isUpdating is set during the reload so
                    // OnTreeSelectionChanged skips its work, and the finally block clears it even
                    // if the refresh throws.
                    if (clipBoardObject.SrcEntity != entityArgs.Entities[0].Entity)
                    {
                        var args = CreateAssociateArgs(clipBoardObject, param);
                        MoveDocuments(args);
                        try
                        {
                            isUpdating = true;
                            RefreshDepot(entityArgs);
                        }
                        finally
                        {
                            isUpdating = false;
                        }
                    }
                    else
                    {
                        // Items cut within the same entity are moved by building a batch against
                        // the focused node and adding it to the tree, with no depot reload.
                        var batch = BuildMoveBatch(destNode, clipBoardObject.ListViews);
                        var dest = TreeList.FindArgs(destNode);
                        AddBatchToTree(batch, dest);
                        return;
                    }
                }
                else
                {
                    // A depot clipboard object whose action is not Move is pasted as a link, not
                    // as a copy.
                    Facade.DoDropAction(TreeList, param, DragDropAction.CreateLink);
                    return;
                }
            }
            else
            {
                // Clipboard content that is not a DepotItem drag item, such as external data, goes
                // through the Copy action.
                Facade.DoDropAction(TreeList, param, DragDropAction.Copy);
            }
        }

        /// <summary>
        /// handles the "get custom node display value" event to 
        /// bind null values if a minvalue date time is in the cell.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void FormatDateCell(object sender, GetNodeDisplayValueEventArgs e)
        {
            // Date cells holding DateTime.MinValue are shown blank by setting the display value to
            // null. Non-DateTime values and other columns are left unchanged.
            if (e.Column == TreeList.Columns[Constants.Columns.ModifyDateTime] ||
                e.Column == TreeList.Columns[Constants.Columns.CreateDateTime])
            {
                DateTime dt;
                var value = e.Value;
                if (value is DateTime)
                {
                    dt = (DateTime)value;
                }
                else
                {
                    return;
                }
                if (dt == DateTime.MinValue)
                    e.Value = null;
            }
        }

        /// <summary>
        /// The two date columns get dateEditor and the Name column gets nameEditor; every other
        /// column keeps its default editor.
        /// </summary>
        private void SetCellRepositoryItem(object sender, GetCustomNodeCellEditEventArgs e)
        {
            if (e.Column == TreeList.Columns[Constants.Columns.ModifyDateTime] ||
                e.Column == TreeList.Columns[Constants.Columns.CreateDateTime])
            {
                e.RepositoryItem = dateEditor;
            }

            if (e.Column == TreeList.Columns[Constants.Columns.Name])
            {
                e.RepositoryItem = nameEditor;
            }
        }

        /// <summary>
        /// Hides the local files panel and releases both view toggle buttons, so neither stays
        /// pressed while the panel is closed.
        /// </summary>
        private void HideLocalFilesPanel(object sender, EventArgs e)
        {
            m_pnlLocalFiles.Visible = false;
            viewFilesButton.Down = false;
            viewAttachmentsButton.Down = false;
        }

        /// <summary>
        /// Dispatches on the clicked item by reference. Items that match no branch are ignored. The
        /// two view buttons share SwitchView, which receives the clicked item.
        /// </summary>
        private void OnToolbarItemClick(object sender, ItemClickEventArgs e)
        {
            if (e.Item == viewButton)
            {
                OpenSelection();
            }
            else if (e.Item == editButton)
            {
                OpenSelectedItems();
            }
            else if (e.Item == renameButton)
            {
                BeginRename();
            }
            else if (e.Item == newFolderButton)
            {
                CreateFolder();
            }
            else if (e.Item == uploadButton)
            {
                ImportFiles();
            }
            else if (e.Item == deleteButton)
            {
                DeleteSelectedItems();
            }
            else if (e.Item == saveAsButton)
            {
                DownloadSelectedDocuments();
            }
            else if (e.Item == checkInButton)
            {
                CheckInSelectedDocuments();
            }
            else if (e.Item == checkOutButton)
            {
                CheckOutItems();
            }
            else if (e.Item == revertButton)
            {
                RevertItems();
            }
            else if (e.Item == versionHistoryButton)
            {
                ShowVersionHistory();
            }
            else if (e.Item == diffButton)
            {
                Diff();
            }
            else if (e.Item == copyButton)
            {
                CopyItems();
            }
            else if (e.Item == pasteButton)
            {
                PasteSelected();
            }
            else if (e.Item == zipButton)
            {
                CompressSelection();
            }
            else if (e.Item == syncCategoryFoldersButton)
            {
                SyncCategoryFolders();
            }
            else if (e.Item == preferencesButton)
            {
                ShowPreferences();
            }
            else if (e.Item == viewFilesButton || e.Item == viewAttachmentsButton)
            {
                SwitchView(e.Item);
            }
            else if (e.Item == pasteAsCopyButton)
            {
                PasteAsCopy();
            }
            else if (e.Item == cutButton)
            {
                Cut();
            }
            else if (e.Item == createTaskButton)
            {
                CreateTaskFromDocument();
            }
            else if (e.Item == openTaskButton)
            {
                OpenTaskOfDocument();
            }
        }

        /// <summary>
        /// Creates the task.
        /// </summary>
        private void CreateTaskFromDocument()
        {
            // Runs only with exactly one selected row, and reads item.Document from it. The start
            // is the current UTC hour, rounded down, plus one hour, e.g. 14:37 gives 15:00, and
            // the end is one hour later, 16:00.
            if (TreeList.SelectionArgs == null ||
                TreeList.SelectionArgs.Count != 1)
                return;

            DateTime utcDT = DateTime.UtcNow;
            var item = TreeList.SelectionArgs[0];
            string filename = item.ToString();

            var entityItems = entityArgs.Entities.Select(e => e.Entity).ToList();

            var param = new CreateTaskEventArgs(filename, entityItems)
            {
                DocumentId = item.Document.Id,
                StartDate = new DateTime(utcDT.Year, utcDT.Month, utcDT.Day, utcDT.Hour, 0, 0).AddHours(1),
            };
            param.EndDate = param.StartDate.AddHours(1);
            param.Description = "Creates a task for Document [" + param.Title + "] with following note.";

            // create attachment
            var docVer = Access.Proxy.ServerProvider.Server.VersionDB.Read(item.Document.LatestVersionId);
            param.TaskAttachment = new TaskAttachment
            {
                BinaryFileId = docVer.Version.BinaryFileId,
                AttachmentName = item.Document.Name
            };

            // Uses the primary Tasks.Task module if there is one, otherwise creates it, then asks
            // it to insert a task with the attachment.
            var module = ModuleInfoCollection.InstanceOf()["Tasks.Task"].PrimaryModule;
            if (module == null)
            {
                module = ModuleInfoCollection.InstanceOf()["Tasks.Task"].CreateModule(true);
            }

            module.PerformAction(TaskActions.CmdInsertTaskWithDocumentAttachment, Global.Global.FrmMain, param);
        }

        private void OpenTaskOfDocument()
        {
            // Returns unless exactly one row is selected and its document carries a task id;
            // Guid.Empty means no linked task.
            if (TreeList.SelectionArgs == null ||
                TreeList.SelectionArgs.Count != 1 ||
                TreeList.SelectionArgs[0].Document.TaskId == Guid.Empty)
                return;

            var taskId = TreeList.SelectionArgs[0].Document.TaskId;
            var module = ModuleInfoCollection.InstanceOf()["Tasks.Task"].PrimaryModule;
            if (module == null)
            {
                module = ModuleInfoCollection.InstanceOf()["Tasks.Task"].CreateModule(true);
            }

            var arg = new IdEventArgs(taskId);
            module.PerformAction("FocusTask", Global.Global.FrmMain, arg);
        }

        /// <summary>
        /// Moving focus to another node turns editing off, so a pending rename does not carry over
        /// to the next node.
        /// </summary>
        private void ResetEditMode(object sender, FocusedNodeChangedEventArgs e)
        {
            editMode = EditMode.Disabled;
        }

        private void OnTreeSelectionChanged(object sender, EventArgs e)
        {
            // Skips button updates and notifications while isUpdating is set during a depot
            // refresh.
            if (isUpdating)
            {
                return;
            }

            UpdateButtonStates();

            // A single selection sends its folder or its document. No selection or several rows
            // sends empty event args.
            if (TreeList.SelectionArgs.Count == 1)
            {
                if (TreeList.SelectionArgs[0].Type == DepotItemType.Folder)
                {
                    RaiseSupportedEvent("SelectionChanged", this,
                        new SelectionChangedEventArgs(TreeList.SelectionArgs[0].Folder));
                }
                else
                {
                    RaiseSupportedEvent("SelectionChanged", this,
                        new SelectionChangedEventArgs(TreeList.SelectionArgs[0].Document));
                }
            }
            else
            {
                RaiseSupportedEvent("SelectionChanged", this, new SelectionChangedEventArgs());
            }
        }

        private void HandleOpenKey(object sender, IList<DepotItem> list, KeyEventArgs e)
        {
            // Shows a wait cursor and restores it in finally, even if opening throws. Opening only
            // happens when the view button is visible, so the key follows what the toolbar allows.
            var oldCursor = Cursor.Current;
            Cursor.Current = Cursors.WaitCursor;
            try
            {
                if (viewButton.Visibility == BarItemVisibility.Always)
                    OpenSelection();
            }
            finally
            {
                Cursor.Current = oldCursor;
            }
        }

        /// <summary>
        /// Editing is cancelled unless editMode is not Disabled, as set by the rename or new-folder
        /// actions. The first root node is never editable, and the focused column is always forced
        /// to Name.
        /// </summary>
        private void OnNodeEditing(object sender, CancelEventArgs e)
        {
            if (editMode == EditMode.Disabled)
            {
                e.Cancel = true;
                return;
            }

            if (TreeList.FocusedNode != null && TreeList.FocusedNode == TreeList.Nodes[0])
            {
                e.Cancel = true;
            }

            if (TreeList.FocusedColumn != TreeList.Columns[Constants.Columns.Name])
            {
                TreeList.FocusedColumn = TreeList.Columns[Constants.Columns.Name];
            }
        }

        /// <summary>
        /// Empty or invalid names fail validation with a message, and editMode returns to Disabled
        /// so the next edit has to be started again.
        /// </summary>
        private void ValidateEditedName(object sender, BaseContainerValidateEditorEventArgs e)
        {
            var newValue = (string)e.Value;

            if (string.IsNullOrEmpty(newValue))
            {
                e.Valid = false;
                e.ErrorText = LanguageService.GetString(Resources.FileFolderNameCannotBeEmptyMsg);
                editMode = EditMode.Disabled;
                return;
            }

            if (!Format.IsValidFileName(newValue))
            {
                e.Valid = false;
                e.ErrorText = LanguageService.GetString(Resources.FileFolderNameIsInvalidMsg);
                editMode = EditMode.Disabled;
                return;
            }

            // Sibling duplicates are checked only in Rename or NewFolder mode. Exist is given the
            // parent node, the item type, its UID, its current name and the new value.
            if (editMode == EditMode.Rename || editMode == EditMode.NewFolder)
            {
                var node = TreeList.FocusedNode;
                var oldArgs = TreeList.FindArgs(node);
                string oldDocumentName = string.Empty;
                if (oldArgs.Document != null)
                    oldDocumentName = oldArgs.Document.Name;
                if (Exist(node.ParentNode, oldArgs.Type, oldArgs.UID, oldDocumentName, newValue))
                {
                    if (oldArgs.Type == DepotItemType.Folder)
                    {
                        var msg = LanguageService.GetString(Resources.CreateFolderExistsMsg, newValue);
                        e.Valid = false;
                        e.ErrorText = msg;
                        editMode = EditMode.Disabled;
                        return;
                    }

                    // For documents the message adds the old extension to the edited value, e.g.
                    // old "Offer.pdf" edited to "Quote" reports "Quote.pdf", since the edited
                    // value holds no extension.
                    string filename = newValue + System.IO.Path.GetExtension(oldDocumentName);
                    var fileExistsMsg = LanguageService.GetString(Resources.FileExistsMsg, filename);
                    e.Valid = false;
                    e.ErrorText = fileExistsMsg;
                    editMode = EditMode.Disabled;
                    return;
                }
                // Valid is set explicitly only in Rename or NewFolder mode; in other modes the
                // editor's own result stands.
                e.Valid = true;
            }
        }
    }
}
