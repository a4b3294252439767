/*
 * Event handlers for a tree of depot folders and documents. Drag-drop checks allow drops only onto
 * folders, and the paste commands hand the focused node to Facade with a chosen drop type. Inline
 * renaming is gated by m_editMode: ShowingEditor opens the editor only when the mode is not
 * Disabled, ValidatingEditor checks the name, and CellValueChanged renames on the server and rolls
 * back if that fails. Focus changes, validation errors and every finished commit set the mode back
 * to Disabled. Document-watcher and language callbacks are marshalled onto the UI thread before
 * they touch the tree.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.ComponentModel;
using System.Text;
using System.Windows.Forms;
using DevExpress.XtraEditors.Mask;
using DevExpress.XtraTreeList.Nodes;

using PELDEBEX.Library.BaseTreeList;
using PELDEBEX.Client.Framework;
using PELDEBEX.Client.Framework.Documents.DocumentDepot.Types;
using PELDEBEX.Client.Framework.Documents.DocumentDepot.EventArgs;

using PELDEBEX.Client.Icon;
using PELDEBEX.Library.FormLibrary;
using PELDEBEX.Library.CommonLibrary;
using PELDEBEX.Utils.Common;
using PELDEBEX.Client.Global;
using PELDEBEX.Client.Framework.Attributes;
using PELDEBEX.Client.Language;
using log4net;
using PELDEBEX.ServerCluster.Document;
using PELDEBEX.Client.DragDrop;
using PELDEBEX.Client.Framework.Business;
using PELDEBEX.Client.Framework.DragDrop;


namespace PELDEBEX.Client.Document.Depot
{
    public sealed partial class ctrlDocumentDepot : BaseUserControl, ITreeListHost<DepotItem>
    {
        #region Drop Outlook Object And File Support

        /// <summary>
        /// 只有选节点为文件夹时可拖放文件
        /// </summary>
        /// <param name="obj"></param>
        /// <param name="param"></param>
        /// <returns></returns>
        private System.Windows.Forms.DragDropEffects DropOutlookEffect(object obj, IBaseParam param)
        {
            // The param must be a TreeListParam or the cast throws. A Count of zero means nothing
            // is being dragged, so no drop effect is offered.
            TreeListParam tParam = (TreeListParam)param;
            if (tParam.Count == 0)
            {
                return DragDropEffects.None;

            }

            // A drop is valid only when the target row's DepotItem is a folder. A null target,
            // such as empty space below the rows, leaves ifValidDest false.
            TreeListNode destNode = tParam.DestItem;
            bool ifValidDest = false;

            if (destNode != null)
            {
                DepotItem destItem = m_lvwList.FindArgs(destNode);
                ifValidDest = (destItem.Type == DepotItemType.Folder);
            }

            // Copy is the only effect offered. For example, hovering over a document row returns
            // None and hovering over a folder returns Copy.
            if (ifValidDest)
                return DragDropEffects.Copy;

            return DragDropEffects.None;
        }

        /// <summary>
        /// 只有选节点为文件夹时可拖放文件
        /// </summary>
        /// <param name="obj"></param>
        /// <param name="param"></param>
        /// <returns></returns>
        private System.Windows.Forms.DragDropEffects DropScanEffect(object obj, IBaseParam param)
        {
            // Applies the same folder-only rule as DropOutlookEffect to scanned input.
            TreeListParam tParam = (TreeListParam)param;
            if (tParam.Count == 0)
            {
                return DragDropEffects.None;

            }

            TreeListNode destNode = tParam.DestItem;
            bool ifValidDest = false;

            if (destNode != null)
            {
                DepotItem destItem = m_lvwList.FindArgs(destNode);
                ifValidDest = (destItem.Type == DepotItemType.Folder);
            }

            if (ifValidDest)
                return DragDropEffects.Copy;

            return DragDropEffects.None;
        }
        #endregion

        #region mnuDepotDocumentPasteMove_Click
        /// <summary>
        /// Wraps the focused node, which may be null, in a TreeListParam and asks Facade to paste
        /// the clipboard content there as a move.
        /// </summary>
        void PasteMove()
        {
            TreeListNode focusedNode = m_lvwList.FocusedNode;
            TreeListParam param = new TreeListParam(focusedNode);

            Facade.DoDropAction(m_lvwList, param, DropType.Move);

        }
        #endregion


        #region mnuDepotDocumentPasteLink_Click
        /// <summary>
        /// Same as PasteMove, but the clipboard content is pasted as a link.
        /// </summary>
        void PasteLink()
        {
            TreeListNode focusedNode = m_lvwList.FocusedNode;
            TreeListParam param = new TreeListParam(focusedNode);

            Facade.DoDropAction(m_lvwList, param, DropType.Link);

        }
        #endregion


        #region mnuDepotDocumentPasteDup_Click
        /// <summary>
        /// Same as PasteMove, but the clipboard content is pasted as a duplicate.
        /// </summary>
        void PasteDuplicate()
        {

            TreeListNode focusedNode = m_lvwList.FocusedNode;
            TreeListParam param = new TreeListParam(focusedNode);

            Facade.DoDropAction(m_lvwList, param, DropType.Duplicate);
        }
        #endregion

        #region mnuPaste_Click
        /// <summary>
        /// Picks the drop type from the clipboard's copy type as reported by Facade.
        /// </summary>
        void OnPaste()
        {


            TreeListNode focusedNode = m_lvwList.FocusedNode;
            TreeListParam param = new TreeListParam(focusedNode);

            switch (Facade.GetCopyType(m_lvwList, param))
            {
                // Copy and Move use Facade's default drop type for the clipboard content.
                case CopyType.Copy:
                case CopyType.Move:
                    Facade.DoDropAction(m_lvwList, param);
                    break;
                // Referenced content is pasted as a move, not with the default type.
                case CopyType.Ref:
                    Facade.DoDropAction(m_lvwList, param, DropType.Move);
                    break;
                // Any other copy type leaves the tree unchanged.
                default:
                    break;
            }

        }
        #endregion


        #region Event Handler
        private void ctrlDocumentDepot_Load(object sender, EventArgs e)
        {
            // The control starts with the local-files panel hidden and neither toggle button
            // pressed.
            m_pnlLocalFiles.Visible = false;
            m_mnuMyComputer.Down = false;
            m_mnuMyDepot.Down = false;

        }

        /// <summary>
        /// Handle all menu item's click event using this method.
        /// For menu need dynamic addition, we can use methods in BarManager to realize it.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void menu_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            // Compares the clicked item by reference, and the first match wins. Both
            // m_mnuPasteAsCopy and m_mnuPasteDuplicate lead to PasteDuplicate. Items not listed
            // here are ignored.
            if (e.Item == m_mnuViewDocument)
                ViewDocument();
            else if (e.Item == m_mnuEditDocument)
                EditDocument();
            else if (e.Item == m_mnuRename)
                Rename();
            else if (e.Item == m_mnuNewFolder)
                NewFolder();
            else if (e.Item == m_mnuUploadDocument)
                UploadDocument();
            else if (e.Item == m_mnuDelete)
                Delete();
            else if (e.Item == m_mnuCopyLocal)
                CopyLocal();
            else if (e.Item == m_mnuCheckIn)
                CheckIn();
            else if (e.Item == m_mnuCheckOut)
                CheckOut();
            else if (e.Item == m_mnuRevert)
                Revert();
            else if (e.Item == m_mnuVersionHistory)
                VersionHistory();
            else if (e.Item == m_mnuDiff)
                Diff();

            else if (e.Item == m_mnuCopy)
                Copy();
            else if (e.Item == m_mnuPaste)
                OnPaste();
            else if (e.Item == m_mnuToPDF)
                ConvertToPDF();
            else if (e.Item == m_mnuArchive)
                Compress();
            else if (e.Item == m_mnuUpdateCategories)
                UpdateCategories();
            else if (e.Item == m_mnuSettingCategories)
                SettingCategories();
            else if (e.Item == m_mnuMyComputer || e.Item == m_mnuMyDepot)
                SwitchLocalFiles(e.Item);
            else if (e.Item == m_mnuPasteAsCopy)
                PasteDuplicate();
            else if (e.Item == m_mnuCut)
                Cut();
            else if (e.Item == m_mnuPasteDuplicate)
                PasteDuplicate();
            else if (e.Item == m_mnuPasteLink)
                PasteLink();
            else if (e.Item == m_mnuPasteMove)
                PasteMove();

        }

        private void m_lvwList_FocusedNodeChanged(object sender, DevExpress.XtraTreeList.FocusedNodeChangedEventArgs e)
        {
            // Moving focus to another row turns off inline editing, so ShowingEditor cancels any
            // editor until the mode is set to Rename or NewFolder again.
            m_editMode = EditMode.Disabled;

        }

        private void m_lvwList_SelectionChanged(object sender, EventArgs e)
        {
            // While m_ifLoading is set, buttons are not updated and no SelectionChanged event is
            // raised.
            if (m_ifLoading)
                return;

            // Buttons are updated before listeners are told about the new selection.
            this.SetButtons();

            //Pass the selected object when exactly 1 object is selected.
            //Otherwise clear the FileInfo Bar.
            if (m_lvwList.SelectionArgs.Count == 1)
                if (m_lvwList.SelectionArgs[0].Type == DepotItemType.Folder)
                    this.RaiseSupportedEvent("Documents.DocumentDepot.EventKeys.SelectionChanged", this, new PELDEBEX.Client.Framework.Documents.DocumentDepot.EventArgs.SelectionChangedEventArgs(m_lvwList.SelectionArgs[0].Folder));
                else
                    this.RaiseSupportedEvent("Documents.DocumentDepot.EventKeys.SelectionChanged", this, new PELDEBEX.Client.Framework.Documents.DocumentDepot.EventArgs.SelectionChangedEventArgs(m_lvwList.SelectionArgs[0].Document));
            else
                this.RaiseSupportedEvent("Documents.DocumentDepot.EventKeys.SelectionChanged", this, new PELDEBEX.Client.Framework.Documents.DocumentDepot.EventArgs.SelectionChangedEventArgs());
        }

        /// <summary>
        /// Opening items with the keyboard follows the same enabled state as the View menu item.
        /// The wait cursor is put back in the finally block even if ViewDocument throws.
        /// </summary>
        private void m_lvwList_KeyOpen(object sender, IList<DepotItem> objects, KeyEventArgs e)
        {
            Cursor old = Cursor.Current;
            Cursor.Current = Cursors.WaitCursor;
            try
            {
                if (m_mnuViewDocument.Enabled)
                    ViewDocument();
            }
            finally
            {
                Cursor.Current = old;
            }

        }

        private void m_lvwList_ShowingEditor(object sender, CancelEventArgs e)
        {
            // The editor opens only while a rename or new-folder edit is in progress.
            if (m_editMode == EditMode.Disabled)
            {
                e.Cancel = true;
                return;
            }

            // The first root node can never be renamed. The method does not return here, so the
            // column check below still runs.
            if (m_lvwList.FocusedNode != null &&
                m_lvwList.FocusedNode == m_lvwList.Nodes[0])
                e.Cancel = true;

            // Editing always takes place in the Name column, whichever cell was focused.
            if (m_lvwList.FocusedColumn != m_lvwList.Columns["Name"])
                m_lvwList.FocusedColumn = m_lvwList.Columns["Name"];
        }


        private void m_lvwList_ValidatingEditor(object sender, DevExpress.XtraEditors.Controls.BaseContainerValidateEditorEventArgs e)
        {
            // Checks run in order: empty name, invalid characters, then a duplicate in the same
            // parent. Each failure sets the mode to Disabled.
            string newText = (string)e.Value;

            if (string.IsNullOrEmpty(newText))
            {
                e.Valid = false;
                e.ErrorText = "Please type a name!";
                //anti repeated dialog
                m_editMode = EditMode.Disabled;
            }
            else if (!Format.IsValidFileName(newText))
            {
                e.Valid = false;
                e.ErrorText = "Please do not use invalid characters!";
                //防止重复弹出提示信息框
                m_editMode = EditMode.Disabled;
            }
            else
            {
                //check if folder already exist
                TreeListNode curNode = m_lvwList.FocusedNode;

                // Duplicates are checked only in Rename and NewFolder modes. In any other mode a
                // name that passed the checks above leaves e.Valid untouched.
                if (m_editMode == EditMode.Rename ||
                    m_editMode == EditMode.NewFolder)
                {
                    // docName stays empty for folders. For documents it supplies the extension,
                    // which the user does not type.
                    DepotItem curItem = m_lvwList.FindArgs(curNode);
                    string docName = string.Empty;
                    if (curItem.Document != null) docName = curItem.Document.Name;

                    // The check looks among the siblings under the parent node and passes the
                    // item's own UID along with the new text.
                    if (IsItemExists(curNode.ParentNode, curItem.Type, curItem.UID, docName, newText))
                    {
                        string message;

                        if (curItem.Type == DepotItemType.Folder)
                        {
                            message =
                                string.Format("This folder already contains a folder named '{0}'", newText);
                            e.Valid = false;
                            e.ErrorText = message;
                            //anti repeated dialog
                            m_editMode = EditMode.Disabled;
                        }
                        else
                        {
                            // The message shows the name the document would get. For example,
                            // typing "report" for "plan.docx" shows "report.docx".
                            string curItemFullName =
                                string.Format("{0}{1}", newText, System.IO.Path.GetExtension(docName));
                            message =
                                string.Format("This folder already contains a folder named '{0}'", curItemFullName);

                            e.Valid = false;
                            e.ErrorText = message;
                            //anti repeated dialog
                            m_editMode = EditMode.Disabled;
                        }
                    }
                    else
                        e.Valid = true;
                }

            }

        }

        /// <summary>
        /// 完成名称修改
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void m_lvwList_CellValueChanged(object sender, DevExpress.XtraTreeList.CellValueChangedEventArgs e)
        {
            try
            {
                // The new name is put on the in-memory item first and sent to the server after
                // that.
                TreeListNode curNode = m_lvwList.FocusedNode;
                DepotItem curItem = m_lvwList.FindArgs(curNode);

                string userInput = (string)e.Value;
                // The old name is captured before any change so it can be restored if the server
                // rename fails.
                string oldName = curItem.Type == DepotItemType.Folder ? curItem.Folder.Name : curItem.Document.Name;
                // A folder takes the raw input. A document keeps its old extension, so "notes" for
                // "a.txt" becomes "notes.txt".
                if (curItem.Type == DepotItemType.Folder)
                    curItem.Folder.Name = userInput;
                else
                    curItem.Document.Name = userInput + System.IO.Path.GetExtension(curItem.Document.Name);

                // If the server rename throws, the item and its row take the old name back and the
                // method returns before the icon update and row refresh. The finally block still
                // disables edit mode.
                try
                {
                    if (curItem.Type == DepotItemType.Folder)
                    {
                        // Folders are renamed by folder id. Documents are renamed by document id
                        // together with the logged-in user's id.
                        m_server.FolderDB.Rename(curItem.Folder.FolderId, curItem.Folder.Name);
                    }
                    else
                    {
                        m_server.DocumentDB.Rename(PELDEBEX.Client.Global.Global.LoginUserId, curItem.Document.Id, curItem.Document.Name);
                    }
                }
                catch (Exception ex)
                {
                    m_logger.Error("Failed to rename file or folder!", ex);
                    string message = PELDEBEX.Client.Language.LanguageService.GetString("Common.Dialog.35");
                    PELDEBEXMessageBox.Show(ex.Message, message);
                    if (curItem.Type == DepotItemType.Folder)
                        curItem.Folder.Name = oldName;
                    else
                        curItem.Document.Name = oldName;
                    // Refreshes the row so it shows the restored name again.
                    m_lvwList.UpdateArgs(curItem, false, false);
                    return;
                }

                //important， 如果父节点发生了改变，子节点的图标也将改变
                TreeListNode parentNode = curNode.ParentNode;
                // A top-level row has no parent, so parentItem stays null and its icon is left as
                // it is.
                DepotItem parentItem = null;
                if (parentNode != null)
                    parentItem = m_lvwList.FindArgs(parentNode);
                // The icon is recomputed only for a folder under a parent with a category icon,
                // because the new name may match a different category or none.
                if (curItem.Type == DepotItemType.Folder && parentItem != null && parentItem.ImageIndex != ShellIconList.Folder)
                {

                    // Ancestors come nearest-first, as GetFolderIconIndex expects.
                    DepotItem[] ancestorItems = this.GetAllAncesorItems(m_lvwList.FocusedNode);

                    int iconIndex = this.GetFolderIconIndex(ancestorItems, curItem);
                    curItem.ImageIndex = iconIndex;

                    m_lvwList.UpdateArgs(curItem, false, true);
                }

                //refresh the row
                m_lvwList.SetFocusedNode(null);
                // Clearing and then restoring focus makes the tree redraw the renamed row.
                m_lvwList.SetFocusedNode(curNode);


            }
            finally
            {
                // Runs on every path, including the rollback return, so the next edit must set the
                // mode again.
                m_editMode = EditMode.Disabled;
            }
        }



        /// <summary>
        /// get all root-parent-child item's folder iconIndex
        /// </summary>
        /// <param name="ancesorItems">DepotItem[] all ancesors item of curItem </param>
        /// <param name="curItem">depotItem current depotitem </param>
        /// <returns>folder icon index of current item</returns>
        public int GetFolderIconIndex(DepotItem[] ancesorItems, DepotItem curItem)
        {
            // Walks the shared category tree in step with the folder path, matching category names
            // to folder names. It starts at the category root, moves down one level for each
            // ancestor, from the farthest to the nearest, then looks for curItem's name among the
            // children of the category it reached.
            IItemTree tree = PELDEBEX.Client.Access.Cache.Shared.DocumentCategoryDB.ReadTree();
            ItemTreeNode categoryNode = tree.RootItem;
            ItemTreeNode[] childCategories = null;

            int length = ancesorItems.Length;

            // This plain folder icon is returned when curItem's name matches no category at the
            // level reached.
            int iconIndex = ShellIconList.Folder;

            while (true)
            {
                //到达根节点，退出循环
                if (length == 0)
                {
                    break;
                }

                // The array is nearest-first, so indexing from the end visits the top-level
                // ancestor first. For example, with [B, A, Top] the walk tries Top, then A, then
                // B. Every ancestor must be a folder, because its Folder.Name is read.
                DepotItem ancestor = ancesorItems[length - 1];

                childCategories = tree.GetChildItems(categoryNode);

                // If no category at this level has the ancestor's name, categoryNode stays where it
                // is and the next ancestor is searched among the same children, so a missing level
                // does not stop the walk.
                foreach (ItemTreeNode child in childCategories)
                {
                    DocumentCategoryItem category = (DocumentCategoryItem)child;
                    if (category.CategoryName == ancestor.Folder.Name)
                    {
                        categoryNode = child;
                        break;
                    }
                }

                length--;
            }

            // The matching category's IconIndex is mapped to an index in the shell icon list, and
            // the first match ends the search.
            childCategories = tree.GetChildItems(categoryNode);
            foreach (ItemTreeNode child in childCategories)
            {
                DocumentCategoryItem category = (DocumentCategoryItem)child;
                if (category.CategoryName == curItem.Folder.Name)
                {
                    iconIndex = ShellIconList.InstanceOf().GetFolderIconIndex(category.IconIndex);
                    break;
                }
            }

            return iconIndex;
        }

        /// <summary>
        /// 获得当前节点所有祖先节点包括根节点
        /// </summary>
        /// <param name="childNode"></param>
        /// <returns></returns>
        private DepotItem[] GetAllAncesorItems(TreeListNode childNode)
        {
            // Collects ancestors from the direct parent upward, so the nearest one is at index 0.
            // The walk stops at the top of the tree or at a node that has no DepotItem. A
            // top-level node returns an empty array.
            List<DepotItem> parentItems = new List<DepotItem>();
            TreeListNode curNode = childNode.ParentNode;

            while (true)
            {
                if (curNode == null)
                {
                    break;
                }

                DepotItem curItem = m_lvwList.FindArgs(curNode);

                if (curItem == null)
                    break;

                parentItems.Add(curItem);
                curNode = curNode.ParentNode;
            }

            return parentItems.ToArray();
        }



       

        #endregion




        /// <summary>
        /// 更具用户选择改变右键菜单的可见性
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void m_ppuMain_BeforePopup(object sender, EventArgs e)
        {
            // Button states are refreshed before the paste items are adjusted.
            this.SetButtons();

            TreeListNode node = m_lvwList.FocusedNode;
            TreeListParam param = new TreeListParam(node);

            // Pasting into several selected rows is not offered. With one row or none selected,
            // only m_mnuPaste is made visible here.
            if (m_lvwList.Selection.Count > 1)
            {
                m_mnuPaste.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
                m_mnuPasteAsCopy.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
                m_mnuPasteSpecial.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
            }
            else
            {
                m_mnuPaste.Visibility = DevExpress.XtraBars.BarItemVisibility.Always;
            }

            // A null paste text from Facade means there is nothing to paste, so Paste is disabled.
            string pasteText = Facade.GetPasteText(m_lvwList, param);
            m_mnuPaste.Enabled = (pasteText != null);

            CopyType copyType = Facade.GetCopyType(m_lvwList, param);

            // When the clipboard holds depot documents, the plain Paste caption gets the "as link"
            // wording. It falls back to the generic Paste caption when GetPasteText returns null.
            if (IsClipBoardDataDepotDocument())
                m_mnuPaste.Caption = GetPasteText(pasteText, LanguageService.GetString("Common.Button.AsLink")) ??
                                 LanguageService.GetString("Common.Button.Paste");
            else
                m_mnuPaste.Caption = pasteText ?? LanguageService.GetString("Common.Button.Paste");

            // Paste-as-copy is shown only when at most one row is selected, the copy type is Copy
            // and the clipboard holds depot documents.
            if (m_lvwList.Selection.Count <= 1 && copyType == CopyType.Copy && IsClipBoardDataDepotDocument())
                m_mnuPasteAsCopy.Visibility = DevExpress.XtraBars.BarItemVisibility.Always;
            else m_mnuPasteAsCopy.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;

            // Paste-as-copy is enabled only when Paste itself is enabled and the copy type is
            // Copy.
            m_mnuPasteAsCopy.Enabled = (m_mnuPaste.Enabled && copyType == CopyType.Copy);
            m_mnuPasteAsCopy.Caption = GetPasteText(pasteText, LanguageService.GetString("Common.Button.AsCopy")) ??
                                     LanguageService.GetString("Common.Button.Paste");

            // Paste Special is enabled only when Paste is enabled and the clipboard holds depot
            // documents.
            m_mnuPasteSpecial.Enabled = (m_mnuPaste.Enabled && IsClipBoardDataDepotDocument());
            // Pasting as a link is blocked when the clipboard document is already shown in this
            // tree.
            m_mnuPasteLink.Enabled = !IsClipBoardDataRelationToCurrentEntity();
        }

        /// <summary>
        /// 剪贴板类型是否为Document，且当前实体已关联
        /// </summary>
        /// <returns></returns>
        private bool IsClipBoardDataRelationToCurrentEntity()
        {

            // Only clipboard content that is a depot-document drag item counts. Anything else
            // returns false. Only the first document in the item is looked up.
            TreeListNode node = m_lvwList.FocusedNode;
            TreeListParam param = new TreeListParam(node);

            var dragItem = Facade.GetClipBoardObject(m_lvwList, param) as
                PELDEBEX.Client.Framework.Documents.DocumentDepot.DragItems.DepotDocumentDragItem;
            if (dragItem == null) return false;

            Guid id = dragItem.DepotDocuments[0].Document.Id;
            // The key has the same "Type_Id" form as the tree's item UIDs, so the lookup finds the
            // node showing this document.
            string uid = string.Format("{0}_{1}", DepotItemType.Document, id);

            var result = m_lvwList.FindArgs(uid);

            return result != null;
        }

        private void m_lvwList_KeyUp(object sender, KeyEventArgs e)
        {
            // Arrow keys are ignored when no row is focused or while the inline editor is open, so
            // they keep moving the caret inside the text.
            if (m_lvwList.FocusedNode == null)
                return;

            if (m_lvwList.ActiveEditor != null)
                return;

            // Left collapses an expanded node. Otherwise it selects and focuses the parent, except
            // on the first root node.
            if (e.KeyCode == Keys.Left)
            {
                if (m_lvwList.FocusedNode.Expanded)
                    m_lvwList.FocusedNode.Expanded = false;
                else
                if (m_lvwList.FocusedNode != m_lvwList.Nodes[0])
                {
                    m_lvwList.Selection.Clear();
                    m_lvwList.Selection.Add(m_lvwList.FocusedNode.ParentNode);
                    m_lvwList.FocusedNode = m_lvwList.FocusedNode.ParentNode;
                }
            }
            else if (e.KeyCode == Keys.Right)
            {
                if (!m_lvwList.FocusedNode.Expanded)
                    m_lvwList.FocusedNode.Expanded = true;
                else
                    if (m_lvwList.FocusedNode.HasChildren)
                    {
                        m_lvwList.Selection.Clear();
                        m_lvwList.Selection.Add(m_lvwList.FocusedNode.Nodes[0]);
                        m_lvwList.FocusedNode = m_lvwList.FocusedNode.Nodes[0];
                    }
            }

        }

        #region DocumentWatcher Events
        void m_documentWatcher_DocumentChanged(Guid documentItemId)
        {
            // The delegate is created the first time it is needed and reused after that.
            if (m_documentChanged == null)
                m_documentChanged = new DocumentChangedDelegate(DocumentChanged);

            // Watcher callbacks can arrive on another thread. Invoke runs DocumentChanged on the
            // UI thread and waits until it finishes.
            if (this.InvokeRequired) this.Invoke(m_documentChanged, new object[] { documentItemId });
            else
                m_documentChanged(documentItemId);
        }

        void DocumentChanged(Guid documentItemId)
        {
            // Only selected rows are checked. With no selection, the method returns before
            // SetButtons.
            DevExpress.XtraTreeList.TreeListMultiSelection list = m_lvwList.Selection;
            if (list == null || list.Count == 0)
                return;

            for (int i = 0; i < list.Count; i++)
            {
                DepotItem childItem = m_lvwList.FindArgs(list[i]);

                if (childItem.Type == DepotItemType.Document &&
                    childItem.Document.Id == documentItemId)
                {
                    // A matching document is marked modified and redrawn only the first time, so
                    // repeated change notices do not redraw the row.
                    if (!childItem.IfModified)
                    {
                        childItem.IfModified = true;
                        m_lvwList.UpdateArgs(childItem, false, true);
                    }
                }
            }

            // Runs whenever the selection is not empty, even if no selected row matched.
            this.SetButtons();
        }
        #endregion

        #region Local Methods
        void UpdateObjects(DepotItem[] items)
        {
            // A single item uses UpdateArgs. Any other count, including zero, goes through
            // UpdateArgsRange.
            if (items.Length == 1)
                m_lvwList.UpdateArgs(items[0], false, true);
            else
                m_lvwList.UpdateArgsRange(items, false, true);
        }

        #endregion


        void LanguageService_OnLanguageChanged(object sender, string newLanguage)
        {
            // Language changes are posted to the UI thread with BeginInvoke, so this handler does
            // not wait for the captions to be rewritten.
            if (this.InvokeRequired)
                this.BeginInvoke(new ChangeUILanguageDlg(ChangeUILanguage));
            else
                this.ChangeUILanguage();
        }
    }

}
