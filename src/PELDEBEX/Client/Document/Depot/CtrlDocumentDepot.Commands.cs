using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraBars;
using DevExpress.XtraTreeList.Nodes;
using Microsoft.Extensions.Logging;
using CheckInModels;
using CheckInWorkers;
using static PELDEBEX.Client.Access.Cache.Shared;
using PELDEBEX.Client.Access.Proxy;
using PELDEBEX.Client.Framework;
using PELDEBEX.Client.Framework.Documents.DocumentDepot.EventArgs;
using PELDEBEX.Client.Framework.Documents.DocumentDepot.Types;
using PELDEBEX.Client.Framework.Main.BusinessPanel.EventArgs;
using PELDEBEX.Client.Global;
using PELDEBEX.Client.Icon;
using PELDEBEX.Client.Language;
using PELDEBEX.Library.BaseTreeList;
using PELDEBEX.Library.FormLibrary;
using PELDEBEX.ServerCluster.Document;
using PELDEBEX.ServerCluster.Entity;
using PELDEBEX.ServerCluster.License;
using PELDEBEX.ServerCluster.Object;

namespace PELDEBEX.Client.Document.Depot
{
    public sealed partial class CtrlDocumentDepot : BaseUserControl, ITreeListHost<DepotItem>
    {
        #region Operational Methods
        /// <summary>
        /// Recomputes every toolbar item's visibility from the current selection, the login user's
        /// rights and licensed features. All changes sit between BeginUpdate and EndUpdate so the
        /// bar redraws once, and the finally block keeps the manager from staying locked if a
        /// permission check throws.
        /// </summary>
        private void UpdateButtonStates()
        {
            m_barManager.BeginUpdate();
            try
            {
            IList<DepotItem> args = TreeList.SelectionArgs;
            int folders = 0;
            int documents = 0;
            int checkedOutByUser = 0;
            int notCheckedOut = 0;
            bool isRoot = false;
            foreach(DepotItem depotItem in args)
            {
                // Selected nodes without an item are skipped, so they count as neither folder nor
                // document.
                if(depotItem is null)
                {
                    continue;
                }
                switch (depotItem.Type)
                {
                    case DepotItemType.File:
                        documents++;
                        // A document is counted as checkedOutByUser only when it is checked out by the
                        // login user, and as notCheckedOut only when nobody holds it. A document
                        // checked out by another user falls in neither count, which hides the
                        // commands that require every selected document to be in one state.
                        if (depotItem.Document.CheckoutUserId != Guid.Empty)
                        {
                            if (depotItem.Document.CheckoutUserId == Global.Global.LoginUserId)
                            {
                                checkedOutByUser++;
                            }
                        }
                        if (depotItem.Document.CheckoutUserId == Guid.Empty)
                        {
                            notCheckedOut++;
                        }
                            break;
                    default:
                        // Every non-file type is counted as a folder.
                        folders++;
                        // The root is recognised by comparing with the item of the first top-level
                        // node, so this assumes the tree has at least one node whenever a folder
                        // is selected.
                        if (depotItem.Equals(TreeList.FindArgs(TreeList.Nodes[0])))
                        {
                            isRoot = true;
                        }

                        break;
                }
            }

            uploadButton.Visibility = folders == 1 && documents == 0 && PermissionDB.IsAuthorized(new OwnerItem(ItemType.Employee, Global.Global.LoginUserId), AccessRight.ReadWrite) ? BarItemVisibility.Always : BarItemVisibility.Never;
            newFolderButton.Visibility = folders == 1 && documents == 0 && PermissionDB.IsAuthorized(new OwnerItem(ItemType.User, Global.Global.LoginUserId), AccessRight.ReadWrite) ? BarItemVisibility.Always : BarItemVisibility.Never;
            // Delete needs exactly one folder or exactly one document that is not held by another
            // user, and never applies to the root. Example: one file checked out by someone else
            // gives checkedOutByUser + notCheckedOut = 0, so the button stays hidden.
            renameButton.Visibility = isRoot == false && (folders == 1 && documents == 0 || folders == 0 && documents == 1 && (checkedOutByUser + notCheckedOut == 1)) && PermissionDB.IsAuthorized(TreeList.SelectionArgs.ToArray(), AccessRight.Read) ? BarItemVisibility.Always : BarItemVisibility.Never;
            // These commands need a selection made only of documents that are all checked out by
            // the login user; checkedOutByUser == documents fails as soon as one file is free or held by
            // someone else.
            editButton.Visibility = folders == 0 && documents != 0 && checkedOutByUser == documents && PermissionDB.IsAuthorized(TreeList.SelectionArgs.ToArray(), AccessRight.Read) ? BarItemVisibility.Always : BarItemVisibility.Never;
            checkInButton.Visibility = revertButton.Visibility = folders == 0 && documents != 0 && checkedOutByUser == documents && PermissionDB.IsAuthorized(TreeList.SelectionArgs.ToArray(), AccessRight.Read) ? BarItemVisibility.Always : BarItemVisibility.Never;
            // This command needs a selection made only of documents that nobody has checked out.
            checkOutButton.Visibility = folders == 0 && documents != 0 && notCheckedOut == documents && PermissionDB.IsAuthorized(TreeList.SelectionArgs.ToArray(), AccessRight.Read) ? BarItemVisibility.Always : BarItemVisibility.Never;
            viewButton.Visibility = versionHistoryButton.Visibility = folders == 0 && documents == 1 ? BarItemVisibility.Always : BarItemVisibility.Never;
            saveAsButton.Visibility = folders == 0 && documents != 0 ? BarItemVisibility.Always : BarItemVisibility.Never;
            copyButton.Visibility = folders == 0 && documents != 0 ? BarItemVisibility.Always : BarItemVisibility.Never;
            zipButton.Visibility = folders != 0 || documents != 0 ? BarItemVisibility.Always : BarItemVisibility.Never;
            cutButton.Visibility = folders == 0 && documents != 0 && PermissionDB.IsAuthorized(TreeList.SelectionArgs.ToArray(), AccessRight.Export) ? BarItemVisibility.Always : BarItemVisibility.Never;

            // Without the full scanning feature, these commands stay hidden whatever the selection
            // and rights computed above.
            if (!Global.Global.IsEnabled(ClientFeatureType.ScanFull))
            {
                editButton.Visibility = BarItemVisibility.Never;
                revertButton.Visibility = BarItemVisibility.Never;
                checkInButton.Visibility = BarItemVisibility.Never;
                checkOutButton.Visibility = BarItemVisibility.Never;
                versionHistoryButton.Visibility = BarItemVisibility.Never;
                zipButton.Visibility = BarItemVisibility.Never;
            }

            diffButton.Visibility = BarItemVisibility.Never;
            deleteButton.Visibility = !isRoot && (documents != 0 || folders != 0) && (NoneCheckedOutByOthers() && PermissionDB.IsAuthorized(TreeList.SelectionArgs.ToArray(), AccessRight.Export)) ? BarItemVisibility.Always : BarItemVisibility.Never;
            syncCategoryFoldersButton.Visibility = PermissionDB.IsAuthorized(new OwnerItem(ItemType.User, Global.Global.LoginUserId), AccessRight.Manages) ? BarItemVisibility.Always : BarItemVisibility.Never;
            preferencesButton.Visibility = PermissionDB.AllowSystemConfig() ? BarItemVisibility.Always : BarItemVisibility.Never;
            // The submenu is shown only when at least one of its two entries is visible, so it is
            // set after both of them.
            categoriesMenu.Visibility = syncCategoryFoldersButton.Visibility == BarItemVisibility.Always || preferencesButton.Visibility == BarItemVisibility.Always ? BarItemVisibility.Always : BarItemVisibility.Never;

            if (Global.Global.IsEnabled(ClientFeatureType.Scanning) && folders == 0 && documents == 1)
            {
                createTaskButton.Visibility = BarItemVisibility.Always;
                // Exactly one document and no folder is selected; entries without an item were
                // skipped in the count, so the first entry with an item is that document.
                var depotItem = TreeList.SelectionArgs.First(item => item != null);
                openTaskButton.Visibility = depotItem.Document.TaskId != Guid.Empty ? BarItemVisibility.Always : BarItemVisibility.Never;
            }
            else
            {
                createTaskButton.Visibility = BarItemVisibility.Never;
                openTaskButton.Visibility = BarItemVisibility.Never;
            }

            }
            finally
            {
                m_barManager.EndUpdate();
            }
        }

        /// <summary>
        /// Opens the selected node(s).
        /// </summary>
        private void OpenSelectedItems()
        {
            var depotItems = TreeList.SelectionArgs;
            // For more than three items the user must confirm first; any answer other than Yes
            // cancels the whole operation.
            if(depotItems.Count > 3 && PELDEBEXMessageBox.Show(this, string.Format(LanguageService.GetString("Message.Depot.08"), depotItems.Count), LanguageService.GetString(LanguageConstant.TITLE_CONFIRM), MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
            {
                return;
            }
            try
            {
                var openWorker = new OpenWorker(TreeList);
                openWorker.Run(depotItems, true, true, Global.Global.FrmMain);
            }
            catch (Exception exc)
            {
                // Any exception from the open worker is reported here and the remaining items are
                // not retried.
                logger.LogError(exc, "Exception in open document");
                PELDEBEXMessageBox.Show(this, LanguageService.GetString(LanguageConstant.FailedToOpenItem, LanguageService.GetString(LanguageConstant.DocumentPlural)), LanguageService.GetString(LanguageConstant.OpenError), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
        }

        /// <summary>
        /// Renames the selected item.
        /// </summary>
        private void BeginRename()
        {
            // The mode is set before the editor opens so the edit-end handling knows this is a
            // rename and not a new folder.
            editMode = EditMode.Rename;

            TreeList.FocusedColumn = TreeList.Columns[Constants.Columns.Name];
            TreeList.ShowEditor();
        }

        /// <summary>
        /// Creates a new folder.
        /// </summary>
        private void CreateFolder()
        {
            // The focused node is preferred; the first selected node is the fallback. Without
            // either, no folder is created.
            var depotItem = TreeList.FindArgs(TreeList.FocusedNode);
            if(depotItem is null && TreeList.Selection.Count != 0)
            {
                depotItem = TreeList.FindArgs(TreeList.Selection[0]);
            }
            if(depotItem is null)
            {
                return;
            }
            // The name is made unique among the folders of the item found above, the new folder's
            // parent.
            var newFolderName = GenerateFolderName(LanguageService.GetString(LanguageConstant.NEW_FOLDER), TreeList.FindNode(depotItem.UID));
            var newFolder = new DepotItem
            {
                Type = DepotItemType.Folder,
                Folder = new FolderShort
                {
                    Name = newFolderName,
                    OwnerId = Global.Global.LoginUserId
                },
                EntityOwner = depotItem.EntityOwner,
                OwnerId = Global.Global.LoginUserId,
                ParentID = depotItem.UID,
                ImageIndex = ShellIconList.Folder
            };
            newFolder.FullPath = Path.Combine(depotItem.FullPath, newFolder.Folder.Name);

            var f = new Folder
            {
                Name = newFolder.Folder.Name,
                ParentId = depotItem.Folder.FolderId,
                OwnerId = Global.Global.LoginUserId
            };

            try
            {
                // The folder is stored on the server first; the tree node is added only after that
                // succeeds, so a failed insert leaves the tree unchanged.
                newFolder.Folder.FolderId = client.FolderDB.Insert(f, entityArgs.Entities[0].Entity);
            }
            catch(Exception ex)
            {
                logger.LogError(ex, "Exception in create new folder");
                PELDEBEXMessageBox.Show(LanguageService.GetString(LanguageConstant.MSG_CREATE_FOLDER_FAIL), LanguageService.GetString(LanguageConstant.TITLE_ERROR), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return;
            }

            TreeList.AddArgs(newFolder);

            //Selecting a new node.
            var nodeNewFolder = TreeList.FindNode(newFolder.UID);
            TreeList.Selection.Clear();
            TreeList.Selection.Add(nodeNewFolder);
            TreeList.SetFocusedNode(nodeNewFolder);

            int visibleIndex = TreeList.GetVisibleIndexByNode(nodeNewFolder);
            // Scrolling happens only when the new row lies outside the visible window of rows.
            if(visibleIndex < TreeList.TopVisibleNodeIndex || visibleIndex >= TreeList.TopVisibleNodeIndex + TreeList.ViewInfo.VisibleRowCount)
            {
                TreeList.MakeNodeVisible(nodeNewFolder);
            }
            // NewFolder mode tells the edit-end handling that the name being edited belongs to a
            // just-created folder.
            editMode = EditMode.NewFolder;
            TreeList.Focus();

            TreeList.FocusedColumn = TreeList.Columns[Constants.Columns.Name];
            TreeList.ShowEditor();
        }

        /// <summary>
        /// Generates a new folder name.
        /// </summary>
        /// <param name="baseName">Base name of the new folder.</param>
        /// <param name="parentNode">Specified parent node.</param>
        /// <returns>New folder name.</returns>
        private string GenerateFolderName(string baseName, TreeListNode parentNode)
        {
            var candidate = baseName;
            var i = 1;
            // Passing an empty uid means no existing folder is excluded from the comparison. The
            // counter starts at 1 after the plain base name is taken.
            while(this.Exist(parentNode, DepotItemType.Folder, string.Empty, string.Empty, candidate))
            {
                // The numbered pattern is looked up through LanguageService like the base name.
                candidate = string.Format(LanguageService.GetString(LanguageConstant.NEW_FOLDER_N), baseName, i++);
            }
            return candidate;
        }

        /// <summary>
        /// Calculates the new name of a document or folder.
        /// </summary>
        /// <param name="parentNode">Specified parent node.</param>
        /// <param name="candidate">A candidate of new document or folder name.</param>
        /// <param name="type">A type of new document or folder.</param>
        /// <param name="uid">UID of a document or folder.</param>
        /// <returns>A suitable new name to be given to a document or folder.</returns>
        private string GenerateDocumentName(TreeListNode parentNode, DepotItemType type, string uid, string candidate)
        {
            // Without a parent node the candidate name is returned unchanged.
            if (parentNode is null)
            {
                return candidate;
            }
            var i = 0;
            var rtn = candidate;
            bool exists;
            do
            {
                exists = false;
                foreach (TreeListNode node in parentNode.Nodes)
                {
                    var item = TreeList.FindArgs(node);
                    //only worry about existing d file which has different UID with the input.
                    if (item.Type != type || item.UID == uid || type == DepotItemType.Folder || item.Document.Name != rtn)
                    {
                        continue;
                    }
                    exists = true;
                    // The first clash yields the single copy pattern and later ones the numbered
                    // pattern. Each pass rescans all siblings against the new name until none
                    // matches.
                    rtn = i == 0
                              ? string.Format(LanguageService.GetString(LanguageConstant.COPY_OF_N), candidate)
                              : string.Format(LanguageService.GetString(LanguageConstant.COPY_OF_N_M), i, candidate);
                    i++;
                    break;
                }
            } while (exists);
            return rtn;
        }

        /// <summary>
        /// Checks whether a specified fold or document already exists considering its UID.
        /// </summary>
        /// <param name="parentNode">Specified parent node.</param>
        /// <param name="type">A type of item.</param>
        /// <param name="uid">UID of item.</param>
        /// <param name="orginalName">Original name whose extension is appended to a document name.</param>
        /// <param name="newName">Specified folder or document name.</param>
        private bool Exist(TreeListNode parentNode, DepotItemType type, string uid, string orginalName,
                            string newName)
        {
            if (parentNode is null)
            {
                return false;
            }
            foreach (TreeListNode node in parentNode.Nodes)
            {
                var item = TreeList.FindArgs(node);
                //only worry about existing item which has different UID with the input.
                if (item.Type != type || item.UID == uid)
                {
                    continue;
                }
                if (type == DepotItemType.Folder)
                {
                    if (item.Folder.Name != newName)
                    {
                        continue;
                    }
                    return true;
                }
                // A document counts as a duplicate when its name equals the new name plus the
                // original file's extension.
                if (item.Document.Name == newName + Path.GetExtension(orginalName))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Associates a document.
        /// </summary>
        private void ImportFiles()
        {
            if (openFileDialog.ShowDialog(this) != DialogResult.Cancel)
            {
                // The target folder is the focused item's folder, so a node must be focused and
                // the entity list must hold at least one entity.
                var args = new AssociateEventArgs(openFileDialog.FileNames, entityArgs.Entities[0], entityArgs.Entities[0].ToString(), TreeList.FocusedArgs.Folder, TreeList.FocusedNode);
                AssociateDroppedItems(args);
            }
        }

        /// <summary>
        /// Saves the selected node(s) as new file(s) with different location.
        /// </summary>
        private void DownloadSelectedDocuments()
        {
            // Each selected document gets its own save dialog; cancelling one stops the remaining
            // ones, while a failed item only shows an error and the loop moves on.
            if (TreeList.Selection.Count > 3 && PELDEBEXMessageBox.Show(this, string.Format(LanguageService.GetString(LanguageConstant.MSG_COMFIRM_SAVE_AS), TreeList.Selection.Count), LanguageService.GetString(LanguageConstant.TITLE_CONFIRM), MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
            {
                return;
            }
            foreach (TreeListNode node in TreeList.Selection)
            {
                var selectedArgs = TreeList.FindArgs(node);
                saveFileDialog.FileName = selectedArgs.Document.Name;
                if (saveFileDialog.ShowDialog(this) == DialogResult.Cancel)
                {
                    break;
                }
                try
                {
                    var worker = new DownloadWorker(TreeList);
                    // The downloaded file is moved, not copied, to the chosen path and then marked
                    // read-only. A file the user chose to overwrite (it may be read-only from an
                    // earlier save) is removed only once the download has succeeded.
                    var downloaded = worker.Run(new List<DepotItem>{ selectedArgs }, true, true, Global.Global.FrmMain)[0].BinaryFilePath;
                    if (File.Exists(saveFileDialog.FileName))
                    {
                        File.SetAttributes(saveFileDialog.FileName, FileAttributes.Normal);
                        File.Delete(saveFileDialog.FileName);
                    }
                    File.Move(downloaded, saveFileDialog.FileName);
                    File.SetAttributes(saveFileDialog.FileName, FileAttributes.ReadOnly);
                }
                catch (Exception exc)
                {
                    logger.LogError( exc, "Exception in save as document or folder to another location");
                    PELDEBEXMessageBox.Show(this, LanguageService.GetString(LanguageConstant.MSG_SAVE_AS_FAIL), LanguageService.GetString(LanguageConstant.TITLE_ERROR), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                }
            }
        }

        /// <summary>
        /// Checks in selected document(s).
        /// </summary>
        private void CheckInSelectedDocuments()
        {
            if (TreeList.Selection.Count > 3 && PELDEBEXMessageBox.Show(this, string.Format(LanguageService.GetString(LanguageConstant.MSG_COMFIRM_CHECKIN), TreeList.Selection.Count), LanguageService.GetString(LanguageConstant.TITLE_CONFIRM), MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
            {
                return;
            }
            // Selection and SelectionArgs are read by the same index, which assumes both lists
            // keep the same order.
            for (var i = 0; i < TreeList.Selection.Count; i++)
            {
                var node = TreeList.Selection[i];
                var selectedItem = TreeList.SelectionArgs[i];
                using var frmCheckIn = new PELDEBEX.Client.Document.Depot.frmCheckIn();
                frmCheckIn.LoadData(selectedItem.Document);
                if(frmCheckIn.ShowDialog(this) == DialogResult.Cancel)
                {
                    break;
                }
                var request = new VersionRequest
                              {
                                  DocumentId = selectedItem.Document.Id,
                                  DocumentName = selectedItem.Document.Name,
                                  OldVersionId = selectedItem.Document.VersionId
                              };
                // Without a new version, the label and comment of the latest version are reused;
                // with one, the comment is stored first so its id can go into the request.
                if (frmCheckIn.EnableVersion == false)
                {
                    var oldVersion = client.VersionDB.Read(selectedItem.Document.LatestVersionId);
                    request.VersionLabel = oldVersion.Version.Label;
                    request.CommentId = oldVersion.Version.CommentId;
                }
                else
                {
                    request.VersionLabel = frmCheckIn.VersionLabel;
                    request.CommentId = client.CommentDB.SetComment(frmCheckIn.Comment, entityArgs.Entities[0].Entity);
                }
                request.CreateNewVersion = frmCheckIn.EnableVersion;

                var checkInItem = new CheckInItem();
                checkInItem.SetItem(selectedItem);
                checkInItem.SetVersionRequest(request);
                try
                {
                    new CheckInWorkers.CheckInWorker(TreeList, client.DocumentDB).Run(checkInItem, true, false, Global.Global.FrmMain);
                    // The state icon is cleared only after a successful check-in.
                    node.StateImageIndex = -1;
                }
                catch (Exception exc)
                {
                    logger.LogError( exc, "Exception in check-in document");
                    PELDEBEXMessageBox.Show(LanguageService.GetString(LanguageConstant.MSG_CHECKIN_FAIL), LanguageService.GetString(LanguageConstant.TITLE_ERROR), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                }
            }
            UpdateButtonStates();
        }
        #endregion
    }
}
