/*
 * Handles the depot tree's events and does not load any data itself. An inline edit renames a
 * folder or document on the server. If the server refuses, the old name is put back. If it
 * succeeds, the cached full paths of the renamed subtree are rebuilt and a folder's icon may be
 * taken again from the document category tree. The paste and paste-as-copy menu entries are shown
 * or hidden from the focused node, the clipboard contents and the login user's rights. Arrow keys
 * move through the tree like a file explorer. Documents can be marked as modified from any thread,
 * and texts are applied again when the language changes.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using PELDEBEX.Client.Access.Proxy;
using PELDEBEX.Client.DragDrop;
using PELDEBEX.Client.Framework;
using PELDEBEX.Client.Framework.Attributes;
using PELDEBEX.Client.Framework.Business;
using PELDEBEX.Client.Framework.DragDrop;
using PELDEBEX.Client.Framework.Documents.DocumentDepot;
using PELDEBEX.Client.Framework.Documents.DocumentDepot.EventArgs;
using PELDEBEX.Client.Icon;
using PELDEBEX.Client.Language;
using PELDEBEX.Library.BaseTreeList;
using PELDEBEX.Library.FormLibrary;
using PELDEBEX.Client.Access.Cache;
using DevExpress.XtraBars;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;
using Microsoft.Extensions.Logging;
using PELDEBEX.ServerCluster.Entity;
using PELDEBEX.ServerCluster.Object;

namespace PELDEBEX.Client.Document.Depot
{
    using PELDEBEX.Client.Framework.Documents.DocumentDepot.Types;

    public sealed partial class CtrlDocumentDepot : BaseUserControl, ITreeListHost<DepotItem>
    {
        /// <summary>
        /// The editor's value is written into the item before the server call, so a failed rename
        /// has to undo it. A document's editor text has no extension, so the current extension is
        /// added back on.
        /// </summary>
        private void HandleCellValueChanged(object sender, CellValueChangedEventArgs e)
        {
            try
            {
                TreeListNode node = this.TreeList.FocusedNode;
                DepotItem depotItem = TreeList.FindArgs(node);
                string newNodeName = e.Value as string;
                // The old name is kept before any change so that the catch block can restore
                // exactly what the server still holds.
                string oldName = depotItem.Type == DepotItemType.Folder ? depotItem.Folder.Name : depotItem.Document.Name;
                if (depotItem.Type == DepotItemType.Folder)
                {
                    depotItem.Folder.Name = newNodeName;
                }
                else
                {
                    // For example, "plan.v2.xlsx" edited to "final" becomes "final.xlsx", because
                    // GetExtension returns only ".xlsx". A name with no extension gets nothing
                    // added.
                    depotItem.Document.Name = newNodeName + System.IO.Path.GetExtension(depotItem.Document.Name);
                }

                try
                {
                    if (depotItem.Type == DepotItemType.Folder)
                    {

                        // The server rename runs before any cached path changes; if it throws, the
                        // catch below gives the item its old name back and returns, skipping the
                        // icon update.
                        client.FolderDB.Rename(depotItem.Folder.FolderId, depotItem.Folder.Name);

                        // This is a depth-first walk with an explicit stack. A node's path is
                        // rebuilt before its children are pushed, so each child combines an
                        // already updated parent path. Renaming "A" to "B" under "Root" turns
                        // "Root\A\x.doc" into "Root\B\x.doc".
                        Stack<TreeListNode> stack = new Stack<TreeListNode>();
                        stack.Push(node);

                        while (stack.Count != 0)
                        {
                            TreeListNode curNode = stack.Pop();

                            // Only the focused node's subtree is walked; parentItem is null only for a
                            // top-level folder, whose path is its own name.
                            DepotItem parentItem = TreeList.FindArgs(curNode.ParentNode);
                            DepotItem item = TreeList.FindArgs(curNode);
                            if (item.Type == DepotItemType.Folder)
                            {
                                item.FullPath = parentItem == null ? item.Folder.Name : System.IO.Path.Combine(parentItem.FullPath, item.Folder.Name);
                                foreach (TreeListNode childNode in curNode.Nodes)
                                {
                                    stack.Push(childNode);
                                }
                            }
                            else
                            {
                                // Document nodes push no children. This line needs a document node
                                // to have a parent item, because parentItem.FullPath is read
                                // without a null check.
                                item.FullPath = System.IO.Path.Combine(parentItem.FullPath, item.Document.Name);
                            }
                        }
                    }
                    else
                    {
                        // Only the document's own path changes, since a document node has no
                        // subtree to walk.
                        client.DocumentDB.Rename(Global.Global.LoginUserId, depotItem.Document.Id, depotItem.Document.Name);
                        DepotItem parent = TreeList.FindArgs(node.ParentNode);
                        depotItem.FullPath = System.IO.Path.Combine(parent.FullPath, depotItem.Document.Name);
                    }
                }
                catch (System.Exception ex)
                {
                    // The same resource key is used for the log entry, the dialog text and the
                    // caption. The dialog text is filled with the lower-cased word for "folder" or
                    // "document" in the current language.
                    logger.LogError(ex, Strings.TreeListCellVlaueChanged_NameExist, System.Array.Empty<object>());
                    // The item and its row take back the name the server still holds.
                    if (depotItem.Type == DepotItemType.Folder)
                    {
                        depotItem.Folder.Name = oldName;
                    }
                    else
                    {
                        depotItem.Document.Name = oldName;
                    }
                    TreeList.UpdateArgs(depotItem, false, true);
                    PELDEBEXMessageBox.Show(LanguageService.GetString(Strings.TreeListCellVlaueChanged_NameExist, depotItem.Type == DepotItemType.Folder ? LanguageService.GetString(Strings.Folder).ToLower() : LanguageService.GetString(Strings.Document).ToLower()), LanguageService.GetString(Strings.TreeListCellVlaueChanged_NameExist), MessageBoxButtons.OK,
                                    MessageBoxIcon.Warning);
                    return;
                }
                // The icon is worked out again only for a folder whose parent exists and is not
                // showing the plain folder icon. A top-level folder, or one under a plain folder,
                // keeps the icon it has.
                TreeListNode parentNode = node.ParentNode;
                DepotItem parentItem_toUpdateIcon = null;
                if (parentNode != null)
                {
                    parentItem_toUpdateIcon = TreeList.FindArgs(parentNode);
                }
                if (depotItem.Type == DepotItemType.Folder && parentItem_toUpdateIcon != null && parentItem_toUpdateIcon.ImageIndex != ShellIconList.Folder)
                {
                    // The ancestors come nearest-first and exclude the focused node itself, which
                    // is the order GetFolderIconIndex expects.
                    var ancestorItems = GetAncestorItems(this.TreeList.FocusedNode);
                    var index = GetFolderIconIndex(ancestorItems, depotItem);
                    depotItem.ImageIndex = index;
                    TreeList.UpdateArgs(depotItem, false, true);
                }
            }
            finally
            {
                // editMode is reset on every way out, including the early return after a failed
                // rename.
                editMode = EditMode.Disabled;
            }
        }

        /// <summary>
        /// Finds a folder's category icon by matching folder names against the category tree,
        /// starting at its root. The result is ShellIconList.Folder unless the folder's own name
        /// matches a child of the category node that was reached.
        /// </summary>
        public int GetFolderIconIndex(DepotItem[] ancestorItems, DepotItem curItem)
        {
            int index;

            // Gets category tree.
            var tree = Shared.DocumentCategoryDB.ReadTree();
            ItemTreeNode node = tree.RootItem;
            int len = ancestorItems.Length;
            index = ShellIconList.Folder;

            // The walk starts with the outermost ancestor at the end of the array. For ancestors
            // [Sub, Top], step i=1 finds "Top" under the root and step i=0 finds "Sub" under Top.
            // An ancestor with no matching category leaves node unchanged, and the next name is
            // searched at the same level.
            for (int i = len - 1; i >= 0; i--)
            {
                var depotItem = ancestorItems[i];
                var childItems = tree.GetChildItems(node);

                foreach (var childNode in childItems)
                {
                    // The cast expects every child to be a DocumentCategoryItem; any other type
                    // throws InvalidCastException.
                    var childItem = (DocumentCategoryItem)childNode;
                    if (childItem.CategoryName == depotItem.Folder.Name)
                    {
                        node = childNode;
                        break;
                    }
                }
            }

            var itemNodes = tree.GetChildItems(node);
            foreach (var childNode in itemNodes)
            {
                var childItem = (DocumentCategoryItem)childNode;
                if (childItem.CategoryName == curItem.Folder.Name)
                {
                    // The category's stored icon number is mapped to its index in the shell icon
                    // list.
                    index = ShellIconList.InstanceOf().GetFolderIconIndex(childItem.IconIndex);
                    break;
                }
            }

            return index;
        }

        /// <summary>
        /// Collects the focused node's ancestors, nearest first. It stops at the root or at a node
        /// with no item, and returns an empty array for a top-level node.
        /// </summary>
        private DepotItem[] GetAncestorItems(TreeListNode focusedNode)
        {
            var ancestors = new List<DepotItem>();
            var node = focusedNode.ParentNode;
            while (node != null)
            {
                var item = TreeList.FindArgs(node);
                if (item == null)
                    break;

                ancestors.Add(item);
                node = node.ParentNode;
            }
            return ancestors.ToArray();
        }

        /// <summary>
        /// Paste is shown only when at most one node is selected, there is paste text and the login
        /// user holds FullPermit. The rules after that can only hide the buttons.
        /// </summary>
        private void UpdatePasteMenuState(object sender, System.EventArgs e)
        {
            TreeListNode currentNode = this.TreeList.FocusedNode;
            DepotItem depotItem = TreeList.FindArgs(currentNode);
            // This holds the ParentID of every clipboard item, so the folder the items came from
            // can be recognized as a paste target.
            HashSet<string> dragSrcIdHash = new HashSet<string>();

            TreeListParam dragParam = new TreeListParam(currentNode);
            string pasteText = Facade.GetPasteText(this.TreeList, dragParam);

            IDragItem clipBoardData = Facade.GetDragItem(this.TreeList, dragParam);
            DragItem<DepotItem> clipBoardDepotItems =
                clipBoardData as DragItem<DepotItem>;

            OwnerItem owner = new OwnerItem(ItemType.User, Global.Global.LoginUserId);
            pasteButton.Visibility =
                this.TreeList.Selection.Count <= 1 && pasteText != null
                    && Shared.PermissionDB.IsAuthorized(owner, AccessRight.FullPermit)
                    ? BarItemVisibility.Always
                    : BarItemVisibility.Never;

            if (clipBoardDepotItems != null)
            {
                foreach (DepotItem depotItemSrc in clipBoardDepotItems.ListViews)
                {
                    dragSrcIdHash.Add(depotItemSrc.ParentID);
                }

                // The test is exact equality, so an action that combines Copy with other flags
                // gets the plain paste caption.
                if (clipBoardDepotItems.DragDropAction == DragDropAction.Copy)
                {
                    pasteButton.Caption = LanguageService.GetString(Strings.TreeListPasteCopyCurNode) + " " + pasteText;
                }
                else
                {
                    pasteButton.Caption = LanguageService.GetString(Strings.TreeListPasteCurNode) + " " + pasteText;
                }
            }
            else
            {
                // For clipboard content that is not depot items, the caption is the paste text
                // alone. The default label is used only when pasteText is null, and in that case
                // the button is already hidden.
                pasteButton.Caption = pasteText ?? LanguageService.GetString(Strings.TreeListPasteCurNode);
            }

            // Pasting a copy (the copy drop) requires the clipboard action to include the Copy flag,
            // and paste must already be visible.
            pasteAsCopyButton.Visibility
                = (pasteButton.Visibility == BarItemVisibility.Always
                && clipBoardData != null
                && (clipBoardData.DragDropAction & DragDropAction.Copy) > 0
                && clipBoardDepotItems != null
                && Shared.PermissionDB.IsAuthorized(owner, AccessRight.FullPermit)
                   ? BarItemVisibility.Always
                   : BarItemVisibility.Never);

            // The caption is set even when the button stays hidden.
            pasteAsCopyButton.Caption = LanguageService.GetString(Strings.TreeListMoveCurNode) + " " + pasteText;

            if (clipBoardDepotItems != null && clipBoardDepotItems.SrcEntity == TreeList.LoadingEntity.Entity)  // Only when the copy source is the current TreeList does this operation have meaning.
            {
                // Within the same tree, only a cut (a move) is offered through paste, since a copied
                // document pasted here would be linked to the record it is already in; and never
                // into a source parent.
                if (clipBoardDepotItems.DragDropAction == DragDropAction.Copy
                    || dragSrcIdHash.Contains(depotItem.UID))
                {
                    pasteButton.Visibility = BarItemVisibility.Never;
                }
            }
            // This check ignores which tree the items came from, so pasting a copy back into any
            // source parent is hidden.
            if (dragSrcIdHash.Contains(depotItem.UID))
            {
                pasteAsCopyButton.Visibility = BarItemVisibility.Never;
            }
        }

        /// <summary>
        /// Returns true only when the clipboard holds depot items that include a document, and the
        /// first such document is already in this tree.
        /// </summary>
        private bool CanPasteFromClipboard()
        {
            TreeListParam dragParam = new TreeListParam(this.TreeList.FocusedNode);
            DragItem<DepotItem> dragData = Facade.GetClipBoardObject(this.TreeList, dragParam) as DragItem<DepotItem>;

            if (dragData == null)
            {
                return false;
            }

            // 드래그해온 아이템들 중에 하나만 확인한다.
            DepotItem firstDocument = dragData.ListViews.FirstOrDefault(item => item.Document != null);
            if (firstDocument == null)
            {
                return false;
            }
            Guid docId = firstDocument.Document.Id;
            // string.Format writes the enum by name, so the key has the form "Document_" followed
            // by the Guid in its default hyphenated form.
            string key = string.Format("{0}_{1}", DepotItemType.Document, docId);
            return TreeList.FindArgs(key) != null;
        }

        /// <summary>
        /// This does nothing while no node is focused or an in-place editor is open, so the arrows
        /// move the editor's caret instead. The selection is reduced to the target node before
        /// focus moves, which keeps the selection from growing.
        /// </summary>
        private void HandleTreeKeyUp(object sender, KeyEventArgs e)
        {
            if (this.TreeList.FocusedNode == null)
            {
                return;
            }

            if (this.TreeList.ActiveEditor != null)
            {
                return;
            }

            if (e.KeyCode == Keys.Left)
            {
                if (this.TreeList.FocusedNode.Expanded)
                {
                    this.TreeList.FocusedNode.Expanded = false;
                }
                else if (this.TreeList.FocusedNode.ParentNode != null)
                {
                    TreeList.Selection.Clear();
                    TreeList.Selection.Add(this.TreeList.FocusedNode.ParentNode);
                    this.TreeList.FocusedNode = this.TreeList.FocusedNode.ParentNode;
                }
            }
            else if (e.KeyCode == Keys.Right)
            {
                if (!this.TreeList.FocusedNode.Expanded)
                {
                    this.TreeList.FocusedNode.Expanded = true;
                }
                else if (this.TreeList.FocusedNode.HasChildren)
                {
                    TreeList.Selection.Clear();
                    TreeList.Selection.Add(this.TreeList.FocusedNode.Nodes[0]);
                    this.TreeList.FocusedNode = this.TreeList.FocusedNode.Nodes[0];
                }
            }
        }

        /// <summary>
        /// The delegate is created once and cached in depotState. Invoke is synchronous, so a
        /// caller off the UI thread waits until the marking is done.
        /// </summary>
        void InvokeRefresh(Guid sender)
        {
            if (depotState == null)
            {
                depotState = MarkModifiedItems;
            }

            if (InvokeRequired)
            {
                Invoke(depotState, sender);
            }
            else
            {
                depotState(sender);
            }
        }

        /// <summary>
        /// Only selected document nodes whose Id equals sender and that are not yet flagged get
        /// updated. An empty selection returns before the button states are refreshed.
        /// </summary>
        void MarkModifiedItems(Guid sender)
        {
            TreeListMultiSelection selections = TreeList.Selection;
            if (selections == null || selections.Count == 0)
            {
                return;
            }

            for (int i = 0; i < selections.Count; i++)
            {
                DepotItem item = TreeList.FindArgs(selections[i]);
                if (item.Type != DepotItemType.Document)
                {
                    continue;
                }

                if (item.Document.Id == sender && !item.IfModified)
                {
                    item.IfModified = true;
                    TreeList.UpdateArgs(item, false, true);
                }
            }
            UpdateButtonStates();
        }

        /// <summary>
        /// A single item goes through UpdateArgs. Any other count, including an empty array, goes
        /// through UpdateArgsRange.
        /// </summary>
        void RefreshItems(DepotItem[] items)
        {
            if (items.Length == 1)
            {
                TreeList.UpdateArgs(items[0], false, true);

            }
            else
            {
                TreeList.UpdateArgsRange(items, false, true);
            }
        }

        /// <summary>
        /// BeginInvoke is asynchronous, so the thread that raised the event does not wait for the
        /// localized texts to be applied.
        /// </summary>
        void HandleLanguageChanged(object sender, string e)
        {
            if (InvokeRequired)
            {
                BeginInvoke(new Action(ApplyLocalizedText));
            }
            else
            {
                ApplyLocalizedText();
            }
        }
    }
}
