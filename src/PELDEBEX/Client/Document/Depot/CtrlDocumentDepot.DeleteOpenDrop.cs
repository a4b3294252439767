/*
 * Handles deleting, opening and linking items in the depot tree, and dragging and dropping onto
 * it. Delete and the checkout check gather the same set of nodes: they push the selected nodes on
 * a stack, collect every loaded descendant once, and map the nodes back to DepotItem args in
 * reverse order. Every open request ends in OpenDocuments, which passes its list to an OpenWorker.
 * Drag-over picks the allowed effect. Drag-drop either moves same-entity documents through a batch
 * or hands off to the Facade handlers registered in RegisterDropTargets, each of which builds
 * associate args for a copy, move, link or associate routine.
 */
namespace PELDEBEX.Client.Document.Depot
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Windows.Forms;
    using DevExpress.XtraTreeList;
    using DevExpress.XtraTreeList.Nodes;
    using Global = PELDEBEX.Client.Global.Global;
    using PELDEBEX.Client.Framework;
    using PELDEBEX.Client.Framework.Documents.DocumentDepot.EventArgs;
    using PELDEBEX.Client.Framework.Documents.DocumentDepot.Types;
    using PELDEBEX.Client.Framework.DragDrop;
    using PELDEBEX.Client.Framework.Email.Action.EventArgs;
    using PELDEBEX.Client.Framework.Scan.LogPanel.EventArgs;
    using PELDEBEX.Client.Framework.Windows.DragItems;
    using PELDEBEX.ServerCluster.Document;
    using PELDEBEX.ServerCluster.Entity;
    using PELDEBEX.ServerCluster.Object;
    using PELDEBEX.Client.Access.Proxy;
    using static PELDEBEX.Client.Access.Cache.Shared;
    using PELDEBEX.Client.Config;
    using PELDEBEX.Client.DragDrop;
    using PELDEBEX.Client.Language;
    using PELDEBEX.Library.BaseTreeList;
    using PELDEBEX.Library.BaseWorker;
    using PELDEBEX.Library.FormLibrary;
    using PELDEBEX.Utils.Common;
    using Microsoft.Extensions.Logging;

    /// <summary>
    /// Control that displays the folder and document hierarchy and supports document operations.
    /// </summary>
    public sealed partial class CtrlDocumentDepot : BaseUserControl, ITreeListHost<DepotItem>
    {
        #region Controller Members

        /// <summary>
        /// Asks for confirmation, gathers the selection with all loaded descendants, and deletes
        /// them through a DeleteWorker. The selection must not be empty, because selectionArgs[0]
        /// is read without a check.
        /// </summary>
        private void DeleteSelectedItems()
        {
            IList<DepotItem> selectionArgs = this.TreeList.SelectionArgs;

            // The type word comes from the first selected item only, so a mixed selection of
            // folders and documents is worded by whichever comes first.
            string itemType = selectionArgs[0].Type == DepotItemType.Document
                ? LanguageService.GetString(LanguageConstant.Document)
                : LanguageService.GetString(LanguageConstant.Folder);
            string itemTypePlural = selectionArgs[0].Type == DepotItemType.Document
                ? LanguageService.GetString(LanguageConstant.DocumentPlural).ToLower()
                : LanguageService.GetString(LanguageConstant.FolderPlural).ToLower();

            // Example: with three items selected, the general text gets the count 3 and the
            // lower-case plural. With one item, the specific text gets the type word and the item
            // itself as its format arguments.
            string message = selectionArgs.Count > 1
                ? LanguageService.GetString(LanguageConstant.DeleteItemGeneral, selectionArgs.Count, itemTypePlural)
                : LanguageService.GetString(LanguageConstant.DeleteItemSpecific, itemType, selectionArgs[0]);

            // Any answer other than Yes leaves the tree untouched.
            if (PELDEBEXMessageBox.Show(this, message, LanguageService.GetString(LanguageConstant.Delete), MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
            {
                return;
            }

            // depth-first search to add all descendant nodes into the list
            Stack<TreeListNode> bfs = new Stack<TreeListNode>();
            // Seeds the stack with every selected node. A node selected together with its parent
            // is pushed twice, but the Contains check below collects it only once.
            foreach (TreeListNode node in this.TreeList.Selection)
            {
                bfs.Push(node);
            }
            IList<TreeListNode> bfsNodes = new List<TreeListNode>();
            while (bfs.Count != 0)
            {
                TreeListNode processNode = bfs.Pop();

                // A node that is already collected is skipped, so overlapping selections neither
                // duplicate entries nor push its children a second time.
                if (!bfsNodes.Contains(processNode))
                {
                    bfsNodes.Add(processNode);

                    // processNode.HasChildren when refreshed, processNode.Node.Count=0
                    for (int i = 0; i < processNode.Nodes.Count; i++)
                    {
                        // A child reached through its parent is always collected after that
                        // parent. Only children currently present in Nodes are pushed.
                        bfs.Push(processNode.Nodes[i]);
                    }
                }
            }

            // prompt for deletion of all descendants
            if (bfsNodes.Count >= PELDEBEX.Client.Config.ClientPrompt.Prompt.ListItemsConfirmDelete)
            {
                // The second prompt appears only when the total count, descendants included,
                // reaches the configured threshold. bfsNodes[0] is the node popped first, which is
                // the last node enumerated from Selection, so its folder or document name is used.
                DepotItem firstItem = this.TreeList.FindArgs(bfsNodes[0]);
                string firstItemName = firstItem.Type == DepotItemType.Folder ? firstItem.Folder.Name : firstItem.Document.Name;
                // The count includes folders and documents alike but is worded with the document
                // plural. Example: one folder holding four loaded documents gives a count of 5.
                string descendantMessage = bfsNodes.Count > 1
                    ? LanguageService.GetString(LanguageConstant.DeleteItems, bfsNodes.Count, LanguageService.GetString(LanguageConstant.DocumentPlural).ToLower())
                    : LanguageService.GetString(LanguageConstant.DeleteItemSpecific, LanguageService.GetString(LanguageConstant.Document).ToLower(), firstItemName);
                string deleteItemTitle = bfsNodes.Count > 1 ? LanguageService.GetString(LanguageConstant.DeleteItems) : LanguageService.GetString(LanguageConstant.Delete);
                if (PELDEBEXMessageBox.Show(this, descendantMessage, deleteItemTitle, MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
                {
                    return;
                }
            }

            IList<DepotItem> args = new List<DepotItem>();
            // Maps the nodes in reverse of collection order, so a child collected after its parent
            // is passed before it. Example: collected [F, D1, D2] becomes args [D2, D1, F].
            for (int i = 0; i < bfsNodes.Count; i++)
            {
                // reverse order so that if active platform (doc) is selected, inactive platform (folder)
                // does not assume the active document has been deleted, preventing the FindNodeByFieldValue error.
                args.Add(this.TreeList.FindArgs(bfsNodes[bfsNodes.Count - i - 1]));
            }

            try
            {
                // The whole collected list is passed in one DeleteParam with EntityLevel.Inherit,
                // together with the tree and this control's entityArgs.
                DeleteParam<DepotItem> param = new DeleteParam<DepotItem>
                {
                    Args = args,
                    EntityLevel = EntityLevel.Inherit
                };

                DeleteWorker worker = new DeleteWorker(this.TreeList, this.entityArgs);
                worker.Run(param, true, false, Global.FrmMain);
            }
            catch (Exception exception)
            {
                // Only exceptions thrown out of Run land here. The message picks singular or
                // plural from the collected count, which includes descendants.
                logger.LogError(exception, "DocumentDepot delete failed");
                PELDEBEXMessageBox.Show(LanguageService.GetString(LanguageConstant.FailedToDeleteItem, bfsNodes.Count > 1 ? LanguageService.GetString(LanguageConstant.DocumentPlural).ToLower() : LanguageService.GetString(LanguageConstant.Document).ToLower()), LanguageService.GetString(LanguageConstant.Error), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
        }

        /// <summary>
        /// Checks the selected nodes and their descendants if any documents are checked out by other users.
        /// </summary>
        /// <returns>true if all selected nodes are available for checkout, false if otherwise.</returns>
        private bool NoneCheckedOutByOthers()
        {
            // depth-first search
            Stack<TreeListNode> bfs = new Stack<TreeListNode>();
            // Gathers nodes exactly as DeleteSelectedItems does: the selection plus every loaded
            // descendant, each once.
            foreach (TreeListNode node in this.TreeList.Selection)
            {
                bfs.Push(node);
            }

            IList<TreeListNode> bfsNodes = new List<TreeListNode>();
            while (bfs.Count != 0)
            {
                TreeListNode processNode = bfs.Pop();

                if (!bfsNodes.Contains(processNode))
                {
                    bfsNodes.Add(processNode);

                    // processNode.HasChildren when refreshed, processNode.Node.Count=0
                    for (int i = 0; i < processNode.Nodes.Count; i++)
                    {
                        bfs.Push(processNode.Nodes[i]);
                    }
                }
            }

            // An empty selection gives an empty array, so the method returns true.
            DepotItem[] args = new DepotItem[bfsNodes.Count];
            for (int i = 0; i < args.Length; i++)
            {
                // Items are mapped in reverse and checked one by one; the first document checked
                // out by another user returns false at once. Guid.Empty means not checked out, and
                // folders never block. Example: a document checked out by the logged-in user
                // passes.
                args[i] = this.TreeList.FindArgs(bfsNodes[args.Length - i - 1]);
                if (args[i].Type == DepotItemType.Document && args[i].Document.CheckoutUserId != Guid.Empty && args[i].Document.CheckoutUserId != Global.LoginUserId)
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Open the selected items, asking first when many are selected.
        /// </summary>
        private void OpenSelection()
        {
            IList<DepotItem> args = this.TreeList.SelectionArgs;

            // Only more than three items trigger the question. Example: four selected items ask
            // with the count 4; three are opened directly.
            if (args.Count > 3)
            {
                if (PELDEBEXMessageBox.Show(this, LanguageService.GetString(LanguageConstant.RemoveMultiplePlayer, args.Count), LanguageService.GetString(LanguageConstant.RemovePlayer), MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
                {
                    return;
                }
            }

            // Selected folders are passed along as well, since nothing here filters by type.
            this.OpenDocuments(args);
        }

        /// <summary>
        /// Wraps the single id in a list so that single and batch opening share one path.
        /// </summary>
        private void OpenDocument(Guid id)
        {
            this.OpenDocumentsByIds(new List<Guid> { id });
        }

        private void OpenDocumentsByIds(IList<Guid> idList)
        {
            IList<DepotItem> searchList = new List<DepotItem>();
            // Each id is looked up in the tree first and loaded from the server only when the tree
            // has no match.
            foreach (Guid id in idList)
            {
                // The lookup key has the form "<type>_<id>", with the enum name as the type, e.g.
                // "Document_" followed by the id.
                string key = string.Format("{0}_{1}", DepotItemType.Document, id);
                DepotItem item = this.TreeList.FindArgs(key);

                if (item != null)
                {
                    // A tree match is kept only when it is a document.
                    if (item.Type == DepotItemType.Document)
                    {
                        searchList.Add(item);
                    }
                }
                else
                {
                    // A null result from the server is skipped, so searchList can be shorter than
                    // idList, or even empty.
                    Document document = ServerProvider.Server.DocumentDB.Load(id);
                    if (document != null)
                    {
                        // The filename formatting changes the Name of the loaded Document object
                        // before it is wrapped in a new DepotItem that carries its OwnerId.
                        document.Name = Format.FormatFilename(document.Name);
                        item = new DepotItem { Type = DepotItemType.Document, Document = document, OwnerId = document.OwnerId };
                        searchList.Add(item);
                    }
                }
            }

            // Called even when no id resolved, in which case OpenWorker gets an empty list.
            this.OpenDocuments(searchList);
        }

        /// <summary>
        /// Every open path ends here. Failures thrown by Run are logged and shown, with singular
        /// wording only when exactly one item was passed.
        /// </summary>
        private void OpenDocuments(IList<DepotItem> args)
        {
            try
            {
                OpenWorker worker = new OpenWorker(this.TreeList);
                worker.Run(args, true, true, Global.FrmMain);
            }
            catch (Exception exception)
            {
                logger.LogError(exception, "DocumentDepot remove failed");
                PELDEBEXMessageBox.Show(this, LanguageService.GetString(LanguageConstant.FailedToDeatchMessage, args.Count == 1 ? LanguageService.GetString(LanguageConstant.Document) : LanguageService.GetString(LanguageConstant.DocumentPlural)), LanguageService.GetString(LanguageConstant.FailedToDeatchCaption), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
        }
        #endregion

        #region Other Events

        /// <summary>
        /// Registers seven drop targets on the tree. DragItem&lt;DepotItem&gt; appears three times,
        /// once each for Copy, Link and Move, all sharing MoveDragEffect, so the drag's action
        /// decides which drop method runs. The email, scan and depot-item names use ?. before
        /// ToLower; the first two calls do not.
        /// </summary>
        private void RegisterDropTargets()
        {
            Facade.AddSupportedDrop(this.TreeList, typeof(OleFileDragItem), DragDropAction.Copy, 10, ItemName.Document.ToLower(), ItemName.DocumentPlural.ToLower(), this.CopyDragEffectForOleFile, this.DropOleFile);
            Facade.AddSupportedDrop(this.TreeList, typeof(OutlookAttachmentDragItem), DragDropAction.Copy, 10, ItemName.Document.ToLower(), ItemName.DocumentPlural.ToLower(), this.CopyDragEffectForOutlookAttachment, this.DropOutlookAttachment);
            Facade.AddSupportedDrop(this.TreeList, typeof(DragItem<NewEmailEventArgs>), DragDropAction.Copy, 10, ItemName.Email?.ToLower(), ItemName.EmailPlural?.ToLower(), this.CopyDragEffectForEmail, this.DropEmail);
            Facade.AddSupportedDrop(this.TreeList, typeof(DragItem<DepotItem>), DragDropAction.Copy, 10, ItemName.Document?.ToLower(), ItemName.DocumentPlural?.ToLower(), this.MoveDragEffect, this.DropDocumentCopy);
            Facade.AddSupportedDrop(this.TreeList, typeof(DragItem<DepotItem>), DragDropAction.Link, 10, ItemName.Document?.ToLower(), ItemName.DocumentPlural?.ToLower(), this.MoveDragEffect, this.DropDocumentLink);
            Facade.AddSupportedDrop(this.TreeList, typeof(DragItem<DepotItem>), DragDropAction.Move, 10, ItemName.Document?.ToLower(), ItemName.DocumentPlural?.ToLower(), this.MoveDragEffect, this.DropDocumentMove);
            Facade.AddSupportedDrop(this.TreeList, typeof(DragItem<NewScanEventArgs>), DragDropAction.Copy, 10, ItemName.Scan?.ToLower(), ItemName.ScanPlural?.ToLower(), this.CopyDragEffectForScan, this.DropScan);
        }

        /// <summary>
        /// Cancel default behavior of treeList when drag/dropping treeList nodes.
        /// Drag/drop of treeList nodes is handled as specified.
        /// </summary>
        private void OnBeforeDragNode(object sender, BeforeDragNodeEventArgs e)
        {
            e.CanDrag = false;
        }

        /// <summary>
        /// Check if drag drop of documents (copy or move) to folder nodes is possible.
        /// </summary>
        private void OnTreeListDragOver(object sender, DragEventArgs e)
        {
            // Without the Create right for the logged-in user, every drag is refused, whatever it
            // carries.
            if (!PermissionDB.IsAuthorized(new OwnerItem(ItemType.User, Global.LoginUserId), AccessRight.Create))
            {
                e.Effect = DragDropEffects.None;
                return;
            }

            // The screen coordinates in e are converted to client coordinates before the hit test.
            // The node is null over empty space.
            TreeListNode node = this.TreeList.CalcHitInfo(this.TreeList.PointToClient(new Point(e.X, e.Y))).Node;

            // Over empty space nothing can be dropped.
            if (node != null)
            {
                // document drag/drop
                DragItem<DepotItem> item = (DragItem<DepotItem>)e.Data.GetData(typeof(DragItem<DepotItem>));

                // Data of any other type gives null here and falls to the Facade drop effects
                // below.
                if (item != null)
                {
                    // accept to drop only into folder node
                    DepotItem destArgs = this.TreeList.FindArgs(node);
                    // Dragged depot items may land only on folder nodes.
                    if (destArgs.Type != DepotItemType.Folder)
                    {
                        e.Effect = DragDropEffects.None;
                        return;
                    }

                    // disallow drop into parents or drop into same folder
                    HashSet<Guid> selectedIds = new HashSet<Guid>();
                    // The whole drag is refused if any dragged item already sits directly in the
                    // target folder, that is, its ParentID equals the target's UID.
                    foreach (DepotItem arg in item.ListViews)
                    {
                        selectedIds.Add(arg.ItemId);
                        if (arg.ParentID == destArgs.UID)
                        {
                            e.Effect = DragDropEffects.None;
                            return;
                        }
                    }

                    // Walks from the target up to the root. If the target or any ancestor is one
                    // of the dragged items, the drop would put a folder into itself or its own
                    // subtree, so it is refused.
                    bool hasParent = false;
                    TreeListNode nodeParent = node;
                    while (nodeParent != null)
                    {
                        DepotItem arg = this.TreeList.FindArgs(nodeParent);
                        if (selectedIds.Contains(arg.ItemId))
                        {
                            hasParent = true;
                            break;
                        }

                        nodeParent = nodeParent.ParentNode;
                    }

                    // An accepted in-tree drag always shows Move, regardless of the key state.
                    e.Effect = hasParent ? DragDropEffects.None : DragDropEffects.Move;
                }
                else
                {
                    // Other drag data gets its effect from Facade, based on the drop types
                    // registered for the hovered node.
                    TreeListParam param = new TreeListParam(node);
                    e.Effect = Facade.GetDropEffect(this.TreeList, e, param);
                }
            }
            else
            {
                e.Effect = DragDropEffects.None;
            }
        }

        /// <summary>
        /// Link the selected documents.
        /// </summary>
        private void LinkSelectedDocuments(object sender, EventArgs e)
        {
            // Only document items are kept. Folders in the selection are dropped, and the worker
            // still runs if nothing remains.
            IList<DepotItem> args = new List<DepotItem>();
            foreach (DepotItem arg in this.TreeList.SelectionArgs)
            {
                if (arg.Type == DepotItemType.Document)
                {
                    args.Add(arg);
                }
            }

            try
            {
                LinkWorker worker = new LinkWorker(this.TreeList);
                worker.Run(args, true, false, Global.FrmMain);
            }
            catch (Exception exception)
            {
                // Only exceptions thrown out of Run are caught here, logged and reported to the
                // user.
                logger.LogError(exception, "DocumentDepot open failed");
                PELDEBEXMessageBox.Show(LanguageService.GetString(LanguageConstant.FailedToOpenItem, LanguageService.GetString(LanguageConstant.DocumentPlural)), LanguageService.GetString(LanguageConstant.OpenError), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
        }

        /// <summary>
        /// Perform drop actions such as move, copy and link of document
        /// </summary>
        private void OnTreeListDragDrop(object sender, DragEventArgs e)
        {
            // Uses the same hit test as drag-over. Over empty space, an empty TreeListParam is
            // passed on instead.
            TreeListNode node = this.TreeList.CalcHitInfo(this.TreeList.PointToClient(new Point(e.X, e.Y))).Node;
            TreeListParam args = node == null ? new TreeListParam() : new TreeListParam(node);

            // Only documents of this record are moved inside the tree; items dragged from another
            // record's depot go to the drops registered in RegisterDropTargets.
            DragItem<DepotItem> item = (DragItem<DepotItem>)e.Data.GetData(typeof(DragItem<DepotItem>));
            // Items move directly within the tree only when their source entity equals this
            // control's first entity. Depot items from another entity take the Facade path below.
            if (item != null && item.SrcEntity == this.entityArgs.Entities[0].Entity)
            {
                // In WinForms, DragDrop fires only when the last drag-over effect was not None.
                // Drag-over refused every target except folders outside the dragged set.
                DepotItem destArgs = this.TreeList.FindArgs(node);

                // The move batch is built from the dragged item's list, the items drag-over checked.
                IList<DepotItem> draggedArgs = item.ListViews;
                // The batch is built from the target node and the dragged list, then added under
                // the target folder's item.
                DepotContents batch = this.BuildMoveBatch(node, draggedArgs);
                this.AddBatchToTree(batch, destArgs);
            }
            else
            {
                // Facade receives the effect chosen during drag-over and dispatches to the handler
                // registered for that data type and action.
                Facade.DoDropAction(this.TreeList, e.Data, e.Effect, args);
            }
        }

        /// <summary>
        /// Every drop handler first builds AssociateEventArgs from the sender and the drag param.
        /// Files, Outlook attachments, emails and scans are associated; depot items are moved,
        /// linked or copied according to the drag action.
        /// </summary>
        private void DropOleFile(object sender, IDragParam param)
        {
            AssociateEventArgs args = this.CreateAssociateArgs(sender, param);
            this.AssociateDroppedItems(args);
        }

        private void DropOutlookAttachment(object sender, IDragParam param)
        {
            AssociateEventArgs args = this.CreateAssociateArgs(sender, param);
            this.AssociateDroppedItems(args);
        }

        /// <summary>
        /// Reached for a DepotItem drag whose action is Move.
        /// </summary>
        private void DropDocumentMove(object sender, IDragParam param)
        {
            AssociateEventArgs args = this.CreateAssociateArgs(sender, param);
            this.MoveDocuments(args);
        }

        /// <summary>
        /// Reached for a DepotItem drag whose action is Link.
        /// </summary>
        private void DropDocumentLink(object sender, IDragParam param)
        {
            AssociateEventArgs args = this.CreateAssociateArgs(sender, param);
            this.LinkDocuments(args);
        }

        /// <summary>
        /// Reached for a DepotItem drag whose action is Copy.
        /// </summary>
        private void DropDocumentCopy(object sender, IDragParam param)
        {
            AssociateEventArgs args = this.CreateAssociateArgs(sender, param);
            this.CopyDocuments(args);
        }

        private void DropEmail(object sender, IDragParam param)
        {
            AssociateEventArgs args = this.CreateAssociateArgs(sender, param);
            this.AssociateDroppedItems(args);
        }

        private void DropScan(object sender, IDragParam param)
        {
            AssociateEventArgs args = this.CreateAssociateArgs(sender, param);
            this.AssociateDroppedItems(args);
        }
        #endregion
    }
}
