/*
 * Configures the columns of the depot tree list and reacts to application events: entity
 * selection, single-entity refreshes, item sync, item updates, category tree requests, and
 * association, move, link, copy and open requests. A selection goes through HandleEntitySelected
 * or RefreshForSingleEntity, which store it in entityArgs and call RefreshDepot. RefreshDepot
 * clears the tree, builds queryParam from the first entity and starts the query worker.
 * OnQueryCompleted either restarts a stale query or highlights the selected item. The handlers
 * share entityArgs, queryParam, queryWorker and the isBusy, isLoading and isUpdating flags, so
 * RefreshDepot expects entityArgs to be set before it is called.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;
using System.Windows.Forms;

using PELDEBEX.Client.Framework;
using PELDEBEX.Client.Framework.Attributes;
using PELDEBEX.Client.Framework.Business;
using PELDEBEX.Client.Framework.Default;
using PELDEBEX.Client.Framework.Default.EventArgs;
using PELDEBEX.Client.Framework.Default.Types;
using PELDEBEX.Client.Framework.Documents.DocumentDepot;
using PELDEBEX.Client.Framework.Documents.DocumentDepot.EventArgs;
using PELDEBEX.Client.Framework.Documents.DocumentDepot.Types;
using PELDEBEX.Client.Framework.Main.BusinessPanel.EventArgs;
using PELDEBEX.Client.Framework.Synchronization.EventArgs;
using PELDEBEX.Client.Global;
using static PELDEBEX.Client.Global.Constants;
using PELDEBEX.Client.Icon;
using PELDEBEX.Client.Language;
using PELDEBEX.Library.BaseTreeList;
using PELDEBEX.Library.BaseWorker;
using PELDEBEX.Library.FormLibrary;

using DevExpress.Utils;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Nodes;
using System.Threading.Tasks;

using PELDEBEX.Client.Access.Proxy;
using PELDEBEX.Library.LogList;
using PELDEBEX.ServerCluster.Object;
using Microsoft.Extensions.Logging;

namespace PELDEBEX.Client.Document.Depot
{
    public sealed partial class CtrlDocumentDepot : BaseUserControl, ITreeListHost<DepotItem>
    {
        /// <summary>
        /// Customizes the columns.
        /// </summary>
        public void CustomizeColumns()
        {
            // Rename.

            TreeList.Columns[PELDEBEX.Client.Global.Constants.Columns.Name].Caption = LanguageService.GetString(PELDEBEX.Client.Global.Constants.LanguageToken.ItemText);
            TreeList.Columns[PELDEBEX.Client.Global.Constants.Columns.Name].Width = 250;
            TreeList.Columns[PELDEBEX.Client.Global.Constants.Columns.FileName].Caption = LanguageService.GetString(PELDEBEX.Client.Global.Constants.LanguageToken.DocFileName);
            TreeList.Columns[PELDEBEX.Client.Global.Constants.Columns.FileName].Width = 100;
            TreeList.Columns[PELDEBEX.Client.Global.Constants.Columns.Location].Caption = LanguageService.GetString(PELDEBEX.Client.Global.Constants.LanguageToken.DocLocation);
            TreeList.Columns[PELDEBEX.Client.Global.Constants.Columns.Location].Width = 180;

            TreeList.Columns[PELDEBEX.Client.Global.Constants.Columns.Creator].Caption = LanguageService.GetString(PELDEBEX.Client.Global.Constants.LanguageToken.DocCreator);
            TreeList.Columns[PELDEBEX.Client.Global.Constants.Columns.Creator].Width = 175;

            TreeList.Columns[PELDEBEX.Client.Global.Constants.Columns.CreateDateTime].Caption = LanguageService.GetString(PELDEBEX.Client.Global.Constants.LanguageToken.DocCreateDateTime);
            TreeList.Columns[PELDEBEX.Client.Global.Constants.Columns.CreateDateTime].Width = 175;
            // Both date columns use a DateTime format with the shared offset format string.
            // AllowEdit and ReadOnly together keep them display-only.
            TreeList.Columns[PELDEBEX.Client.Global.Constants.Columns.CreateDateTime].Format.FormatType = DevExpress.Utils.FormatType.DateTime;
            TreeList.Columns[PELDEBEX.Client.Global.Constants.Columns.CreateDateTime].Format.FormatString = PELDEBEX.Client.Global.Constants.Formats.offsetDateAndTime;
            TreeList.Columns[PELDEBEX.Client.Global.Constants.Columns.CreateDateTime].OptionsColumn.AllowEdit = false;
            TreeList.Columns[PELDEBEX.Client.Global.Constants.Columns.CreateDateTime].OptionsColumn.ReadOnly = true;

            TreeList.Columns[PELDEBEX.Client.Global.Constants.Columns.ModifyDateTime].Caption = LanguageService.GetString(PELDEBEX.Client.Global.Constants.LanguageToken.DocModifyDateTime);
            TreeList.Columns[PELDEBEX.Client.Global.Constants.Columns.ModifyDateTime].Width = 175;
            TreeList.Columns[PELDEBEX.Client.Global.Constants.Columns.ModifyDateTime].Format.FormatType = DevExpress.Utils.FormatType.DateTime;
            TreeList.Columns[PELDEBEX.Client.Global.Constants.Columns.ModifyDateTime].Format.FormatString = PELDEBEX.Client.Global.Constants.Formats.offsetDateAndTime;
            TreeList.Columns[PELDEBEX.Client.Global.Constants.Columns.ModifyDateTime].OptionsColumn.AllowEdit = false;
            TreeList.Columns[PELDEBEX.Client.Global.Constants.Columns.ModifyDateTime].OptionsColumn.ReadOnly = true;

            TreeList.Columns[PELDEBEX.Client.Global.Constants.Columns.Version].Caption = LanguageService.GetString(PELDEBEX.Client.Global.Constants.LanguageToken.DocVersion);
            TreeList.Columns[PELDEBEX.Client.Global.Constants.Columns.Version].Width = 100;

            // New image column.
            pictureEdit = new RepositoryItemPictureEdit() { BorderStyle = BorderStyles.NoBorder, SizeMode = PictureSizeMode.Clip, Name = "pictureEdit" };

            // The State caption is the column key itself rather than a localized string.
            // pictureEdit draws the cell value as a clipped image. The column is pinned at 20
            // pixels and cannot be focused, moved, resized or shown in the customization form.
            TreeList.Columns[PELDEBEX.Client.Global.Constants.Columns.State].Caption = PELDEBEX.Client.Global.Constants.Columns.State;
            TreeList.Columns[PELDEBEX.Client.Global.Constants.Columns.State].ColumnEdit = this.pictureEdit;
            TreeList.Columns[PELDEBEX.Client.Global.Constants.Columns.State].Width = 20;
            TreeList.Columns[PELDEBEX.Client.Global.Constants.Columns.State].OptionsColumn.AllowEdit = false;
            TreeList.Columns[PELDEBEX.Client.Global.Constants.Columns.State].OptionsColumn.AllowFocus = false;
            TreeList.Columns[PELDEBEX.Client.Global.Constants.Columns.State].OptionsColumn.AllowMove = false;
            TreeList.Columns[PELDEBEX.Client.Global.Constants.Columns.State].OptionsColumn.AllowMoveToCustomizationForm = false;
            TreeList.Columns[PELDEBEX.Client.Global.Constants.Columns.State].OptionsColumn.AllowSize = false;
            TreeList.Columns[PELDEBEX.Client.Global.Constants.Columns.State].OptionsColumn.FixedWidth = true;
            TreeList.Columns[PELDEBEX.Client.Global.Constants.Columns.State].OptionsColumn.ReadOnly = true;
            TreeList.Columns[PELDEBEX.Client.Global.Constants.Columns.State].OptionsColumn.ShowInCustomizationForm = false;

            TreeList.Columns[PELDEBEX.Client.Global.Constants.Columns.Status].Caption = LanguageService.GetString(PELDEBEX.Client.Global.Constants.LanguageToken.DocStatus);
            TreeList.Columns[PELDEBEX.Client.Global.Constants.Columns.Status].Width = 30;

            // Name is sorted ascending and is the only column this method marks as editable.
            TreeList.Columns[PELDEBEX.Client.Global.Constants.Columns.Name].SortOrder = SortOrder.Ascending;
            TreeList.Columns[PELDEBEX.Client.Global.Constants.Columns.Name].OptionsColumn.AllowEdit = true;
        }

        /// <summary>
        /// Returning true for every item means this host hides no DepotItem.
        /// </summary>
        public bool IsArgsVisible(DepotItem args)
        {
            return true;
        }
        
        /// <summary>
        /// Turns the filtering feature off.
        /// </summary>
        /// <returns>A boolean indicating whether the filtering of DepotItems is allowed.</returns>
        public bool IsFilteringAllowed()
        {
            // Returning false switches filtering off for this tree list host.
            return false;
        }

        #region Event Handling

        /// <summary>
        /// Deals with when the multi-entity is updated.
        /// </summary>
        /// <param name="eventName">A string indicating the event's origin.</param>
        /// <param name="sender">The object which is the event's source.</param>
        /// <param name="e">The multi-entity being currently passed.</param>
        /// <returns></returns>
        private EventArgs HandleEntitySelected(string eventName, object sender, EventArgs e)
        {
            // The cast throws InvalidCastException if the event carries anything other than
            // MultiEntityArgs.
            MultiEntityArgs multiEntityArgs = (MultiEntityArgs)e;

            // entityArgs holds the last selection that was handled. It is null on the first call,
            // so the first selection always reaches RefreshDepot.
            if (entityArgs != null)
            {
                // For args identical to the stored ones, only the SelectingItem is highlighted
                // again and no new query runs. Invoke moves the call onto the UI thread when the
                // event arrives from another thread.
                if (multiEntityArgs.Equals(entityArgs))
                {
                    // Does not need to run everything if the passed arguments are exactly the same.
                    if (InvokeRequired)
                        Invoke(new Action<MultiEntityArgs>(SelectItemNode), new object[] { multiEntityArgs });
                    else
                        SelectItemNode(multiEntityArgs);

                    return null;
                }

                // The skip below applies only when neither the new nor the previous selection has
                // an Item-typed parent. If either one does, the depot is refreshed even when the
                // entities and SelectingItem match.
                if (!(multiEntityArgs.ParentEntity != null && multiEntityArgs.ParentEntity.EntityType == EntityType.Item) && !(entityArgs.ParentEntity != null && entityArgs.ParentEntity.EntityType == EntityType.Item))
                    if (multiEntityArgs.EqualsEntities(entityArgs.Entities) && entityArgs.SelectingItem == multiEntityArgs.SelectingItem)
                        return null;
            }

            // This must be stored before RefreshDepot runs, because RefreshDepot reads entityArgs,
            // not its parameter, for LoadingEntity and queryParam.
            entityArgs = multiEntityArgs;

            // isUpdating brackets the refresh. The finally block resets it even if RefreshDepot
            // throws.
            isUpdating = true;
            try
            {
                RefreshDepot(multiEntityArgs);
            }
            finally
            {
                isUpdating = false;
            }

            return null;
        }

        /// <summary>
        /// Clears the tree list and queries the depot items of the current multi-entity.
        /// </summary>
        /// <param name="e">The multi-entity being currently passed.</param>
        void RefreshDepot(MultiEntityArgs e)
        {
            // The tree is cleared before the empty check, so a null or empty selection leaves an
            // empty tree and starts no query.
            ClearTree();

            if (e == null || e.Entities.Count == 0)
                return;

            // This reads entityArgs rather than e. Every caller assigns entityArgs = e beforehand,
            // so both refer to the same selection.
            if (entityArgs.Entities != null && entityArgs.Entities.Count > 0)
                TreeList.LoadingEntity = entityArgs.Entities[0];

            // The worker is created once and its handlers are attached once. Creating it again on
            // every refresh would subscribe OnQueryCompleted and OnQueryFailed repeatedly.
            if (queryWorker == null)
            {
                queryWorker = new QueryWorker(TreeList);
                queryWorker.WorkerCompleted += OnQueryCompleted;
                queryWorker.WorkerException += OnQueryFailed;
            }

            // queryParam is rebuilt on every refresh from the first entity only, with a date range
            // spanning DateTime.MinValue to DateTime.MaxValue.
            queryParam = new QueryParam(entityArgs.Entities[0].Entity, null, DateTime.MinValue, DateTime.MaxValue);

            // Once isBusy is set, refreshes use BeginRun. While isLoading is true, a refresh only
            // replaces queryParam, and OnQueryCompleted detects the change and restarts the query.
            if (isBusy)
            {
                if (isLoading)
                    return;

                isLoading = true;
                StartQueryAsync();
            }
            else
            {
                try
                {
                    // The first refresh goes through Run. Any exception is logged and shown as a
                    // warning, and isBusy is still set afterwards, whether or not the query
                    // succeeded.
                    queryWorker.Run(queryParam, false, false, null);
                }
                catch (Exception exc)
                {
                    logger.LogError(exc, Constants.Log4netErrorLoading);
                    PELDEBEXMessageBox.Show(this, LanguageService.GetString(LanguageToken.DepotQueryDocumentErrorText), LanguageService.GetString(LanguageToken.DepotQueryDocumentErrorCaption), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }

                // Because isBusy is set here, every later refresh takes the BeginRun path above.
                isBusy = true;
                UpdateButtonStates();
            }
        }
        /// <summary>
        /// Both the isBusy branch and the restart in OnQueryCompleted call this, so each run sends
        /// whatever queryParam is current at that moment.
        /// </summary>
        private void StartQueryAsync() => queryWorker.BeginRun(queryParam, true, false, Client.Global.Global.FrmMain);

        /// <summary>
        /// Restarts the query when the parameters changed meanwhile, otherwise highlights the selected item.
        /// </summary>
        private void OnQueryCompleted(object sender, bool isCanceled, IList<DepotItem> results)
        {
            // queryWorker.Param is the parameter of the finished run. If a refresh replaced
            // queryParam meanwhile, the results are stale and the query restarts on taskScheduler
            // while isLoading stays true. Example: select A and loading starts; select B during
            // loading, so queryParam becomes B; when A completes, A differs from B and B is
            // queried.
            if (!queryWorker.Param.Equals(queryParam))
            {
                Task.Factory.StartNew(StartQueryAsync, Task.Factory.CancellationToken, TaskCreationOptions.None, taskScheduler);
                return;
            }

            // isLoading is cleared only when the finished run matches the current queryParam.
            isLoading = false;

            // The highlight runs after loading because SelectItemNode finds nothing until the
            // nodes exist.
            if (InvokeRequired)
                Invoke(new Action<MultiEntityArgs>(SelectItemNode), new object[] { entityArgs });
            else
                SelectItemNode(entityArgs);

            isUpdating = false;
            isUpdating = false;
        }

        /// <summary>
        /// Informs the user that the query failed.
        /// </summary>
        private void OnQueryFailed(object sender, Exception exception)
        {
            // Resetting isLoading lets the next refresh call BeginRun again instead of only
            // replacing queryParam.
            isLoading = false;
            PELDEBEXMessageBox.Show(LanguageService.GetString(LanguageToken.DepotQueryDocumentErrorText, LanguageService.GetString(LanguageToken.ViewListQuery).ToLower()), LanguageService.GetString(LanguageToken.DepotQueryDocumentErrorCaption), MessageBoxButtons.OK, MessageBoxIcon.Warning);
        }

        /// <summary>
        /// Deals with what to do when a multi-entity is updated.
        /// </summary>
        /// <param name="e">The multi-entity in question.</param>
        void SelectItemNode(MultiEntityArgs e)
        {
            // Nothing happens when e is null or when no item is being selected.
            if (e?.SelectingItem != null)
            {
                // The key is the enum name followed by the item id. For example, ItemId 42 gives
                // "Depot_42".
                string uid = string.Format("{0}_{1}", DepotItemType.Depot, e.SelectingItem.ItemId);
                // A node that is not loaded yet is not found here. OnQueryCompleted calls this
                // method again once loading finishes.
                TreeListNode node = TreeList.FindNodeByKeyID(uid);
                if (node != null)
                {
                    // Clearing first leaves exactly one selected node, which also receives focus
                    // before the button states are updated.
                    TreeList.Selection.Clear();
                    TreeList.Selection.Add(node);
                    TreeList.FocusedNode = node;
                    UpdateButtonStates();

                    logger.LogDebug($"Highlighting applied through SelectItemNode");
                }
            }
        }

        /// <summary>
        /// Refreshes the Treelist when a single entity is updated while a single entity is shown.
        /// </summary>
        /// <param name="eventName">A string indicating the event's origin.</param>
        /// <param name="sender">The object which is the event's source.</param>
        /// <param name="e">The multi-entity being currently passed.</param>
        /// <returns></returns>
        private EventArgs RefreshForSingleEntity(string eventName, object sender, EventArgs e)
        {
            MultiEntityArgs multiEntityArgs = (MultiEntityArgs)e;

            // The depot is refreshed only when both the stored and the new args hold exactly one
            // entity. Unlike HandleEntitySelected, there is no equality check, so the same entity
            // is queried again.
            if (entityArgs?.Entities != null && entityArgs.Entities.Count == 1)
                if (multiEntityArgs?.Entities != null && multiEntityArgs.Entities.Count == 1)
                {
                    entityArgs = multiEntityArgs;
                    try
                    {
                        isUpdating = true;

                        RefreshDepot(multiEntityArgs);
                    }
                    finally
                    {
                        isUpdating = false;
                    }

                    return null;
                }


            return null;
        }

        /// <summary>
        /// Deals with a passed association.
        /// </summary>
        /// <param name="eventName">The received event.</param>
        /// <param name="sender">The object which is the event's source.</param>
        /// <param name="e">The event in and of itself.</param>
        /// <returns>An eventargs object.</returns>
        private EventArgs HandleAssociateRequested(string eventName, object sender, EventArgs e)
        {
            AssociateEventArgs associateArgs = (AssociateEventArgs)e;

            // The association result is passed back to the event caller. The move, open and link
            // handlers return EventArgs.Empty, and the copy handler returns null.
            return AssociateDroppedItems(associateArgs);
        }

        /// <summary>
        /// Deals with a new association.
        /// </summary>
        /// <param name="eventName">The received event.</param>
        /// <param name="sender">The object which is the event's source.</param>
        /// <param name="e">The event in and of itself.</param>
        /// <returns>An eventargs object.</returns>
        private EventArgs HandleMoveRequested(string eventName, object sender, EventArgs e)
        {
            AssociateEventArgs associateArgs = (AssociateEventArgs)e;

            MoveDocuments(associateArgs);

            return EventArgs.Empty;
        }

        /// <summary>
        /// Opens the document with the passed id.
        /// </summary>
        /// <param name="eventName">The received event.</param>
        /// <param name="sender">The object which is the event's source.</param>
        /// <param name="e">The event in and of itself.</param>
        /// <returns>An eventargs object.</returns>
        private EventArgs HandleIdRequested(string eventName, object sender, EventArgs e)
        {
            IdEventArgs idArgs = (IdEventArgs)e;

            OpenDocument(idArgs.Id);

            return EventArgs.Empty;
        }

        /// <summary>
        /// Links the documents of the passed association.
        /// </summary>
        /// <param name="eventName">The received event.</param>
        /// <param name="sender">The object which is the event's source.</param>
        /// <param name="e">The event in and of itself.</param>
        /// <returns>An eventargs object.</returns>
        private EventArgs HandleLinkRequested(string eventName, object sender, EventArgs e)
        {
            AssociateEventArgs associateArgs = (AssociateEventArgs)e;

            LinkDocuments(associateArgs);

            return EventArgs.Empty;
        }

        /// <summary>
        /// Copies the documents of the passed association.
        /// </summary>
        /// <param name="eventName">The received event.</param>
        /// <param name="sender">The object which is the event's source.</param>
        /// <param name="e">The event in and of itself.</param>
        /// <returns>An eventargs object.</returns>
        private EventArgs HandleCopyRequested(string eventName, object sender, EventArgs e)
        {
            AssociateEventArgs associateArgs = (AssociateEventArgs)e;

            CopyDocuments(associateArgs);

            return null;
        }

        private EventArgs HandleItemSynced(string eventName, object sender, EventArgs e)
        {
            // With no shown entity there is nothing a sync could affect.
            if (entityArgs == null || entityArgs.Entities.Count == 0)
                return null;

            SyncEventArgs syncArgs = (SyncEventArgs)e;

            // Only Document and DocumentRevision sync records can change the depot.
            if (syncArgs.ItemSyncRecord.ItemType != ItemType.Document && syncArgs.ItemSyncRecord.ItemType != ItemType.DocumentRevision)
                return null;

            try
            {
                // The depot is refreshed when any relation's left side matches the type and id of
                // the first shown entity. The break keeps several matching relations to a single
                // refresh.
                foreach (PELDEBEX.ServerCluster.Relation.ItemRelation relation in syncArgs.ItemSyncRecord.ItemRelations)
                    if (entityArgs.Entities[0].Id == relation.LeftId && entityArgs.Entities[0].EntityType == relation.LeftType)
                    {
                        RefreshDepot(entityArgs);
                        break;
                    }
            }
            catch (Exception ex)
            {
                // Failures while parsing relations or refreshing are logged and reported. The
                // handler returns null either way.
                logger.LogError(ex, Constants.Log4netErrorParse);
                PELDEBEXMessageBox.Show(LanguageService.GetString(LanguageToken.SyncActionFailed), LanguageService.GetString(LanguageToken.SyncActionFailedTitle), MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }

            return null;
        }

        /// <summary>
        /// Applies the passed changes of depot items to the matching items within the Treelist.
        /// </summary>
        /// <param name="eventName">The received event.</param>
        /// <param name="sender">The object which is the event's source.</param>
        /// <param name="e">The event in and of itself.</param>
        /// <returns>An eventargs object.</returns>
        private EventArgs HandleItemUpdated(string eventName, object sender, EventArgs e)
        {
            // Updates raised by this tree list itself are ignored, so its own changes are not
            // applied twice.
            if (sender == TreeList)
                return null;

            // This is an exact type check, so args of a derived type are ignored.
            if (e.GetType() != typeof(ItemUpdatedEventArgs<DepotItem>))
                return null;

            ItemUpdatedEventArgs<DepotItem> updatedArgs = (ItemUpdatedEventArgs<DepotItem>)e;

            foreach (DepotItem item in updatedArgs.Args)
            {
                // Items are matched by UID, and updated items not present in this tree are
                // skipped.
                DepotItem depotItem = TreeList.FindArgs(item.UID);
                if (depotItem != null)
                {
                    switch (updatedArgs.Type)
                    {
                        // A new relation copies only the document's TaskId onto the shown item.
                        case ItemUpdatedType.RelationCreate:
                            depotItem.Document.TaskId = item.Document.TaskId;
                            TreeList.UpdateArgs(depotItem, false, true);
                            break;
                        // A new action copies BinaryFilePath and marks the item as read. Both
                        // branches then call UpdateArgs with the same flags.
                        case ItemUpdatedType.ActionCreate:
                            depotItem.BinaryFilePath = item.BinaryFilePath;
                            if (!depotItem.IsRead)
                            {
                                depotItem.IsRead = true;
                                TreeList.UpdateArgs(depotItem, false, false);
                            }
                            else
                            {
                                TreeList.UpdateArgs(depotItem, false, false);
                            }

                            break;
                        // All other update types leave the tree unchanged.
                        default:
                            break;
                    }
                }
            }

            return null;
        }

        private EventArgs HandleCategoryTreeRequested(string eventName, object sender, EventArgs e)
        {
            // An empty tree has no root node to align the category tree with.
            if (TreeList.Nodes.Count == 0)
                return null;

            // The category tree is read from the shared cache on every request.
            IItemTree tree = PELDEBEX.Client.Access.Cache.Shared.DocumentCategoryDB.ReadTree();
            // The category root is paired with the first tree list root, and only folders whose
            // icon changed are refreshed.
            DepotItem[] changedFolders = ApplyCategoryIcons(tree.RootItem, TreeList.Nodes[0]);
            if (changedFolders.Length > 0)
            {
                RefreshItems(changedFolders);
            }

            return null;
        }

        /// <summary>
        /// Walks the category tree and the folder nodes in parallel using two stacks. A category
        /// child is paired with the first folder child of the same name, and the pairs are pushed
        /// together. The roots are excluded from both lists, so index k in treeNodes is always the
        /// category matched to nodes[k].
        /// </summary>
        private DepotItem[] ApplyCategoryIcons(ItemTreeNode treeNode, TreeListNode node)
        {
            IList<ItemTreeNode> treeNodes = new List<ItemTreeNode>();
            IList<TreeListNode> nodes = new List<TreeListNode>();
            List<DepotItem> difference = new List<DepotItem>();

            Stack<ItemTreeNode> treeStack = new Stack<ItemTreeNode>();
            Stack<TreeListNode> nodeStack = new Stack<TreeListNode>();
            treeStack.Push(treeNode);
            nodeStack.Push(node);

            while (treeStack.Count > 0 && nodeStack.Count > 0)
            {
                ItemTreeNode treeTopNode = treeStack.Pop();
                TreeListNode topNode = nodeStack.Pop();

                if (treeTopNode != treeNode)
                    treeNodes.Add(treeTopNode);
                if (topNode != node)
                    nodes.Add(topNode);

                for (int i = 0; i < treeTopNode.Nodes.Count; i++)
                {
                    DocumentCategoryItem item = (DocumentCategoryItem)treeTopNode.Nodes[i];

                    // Only folder children are compared, and the break pairs a category with the
                    // first folder of that name only.
                    for (int j = 0; j < topNode.Nodes.Count; j++)
                    {
                        DepotItem itemArgs = TreeList.FindArgs(topNode.Nodes[j]);
                        if (itemArgs.Type == DepotItemType.Folder && itemArgs.Folder.Name == item.CategoryName)
                        {
                            treeStack.Push((ItemTreeNode)treeTopNode.Nodes[i]);
                            nodeStack.Push(topNode.Nodes[j]);
                            break;
                        }
                    }
                }
            }

            // The second pass visits every item in the tree. Folders with no matching category get
            // the plain folder icon, and matched folders take their category's icon.
            foreach (IBaseTreeListArgs args in TreeList.FindAllArgs())
            {
                TreeListNode itemNode = TreeList.FindNode(args.UID);
                if (itemNode != null)
                {
                    DepotItem depotItem = TreeList.FindArgs(itemNode);
                    if (depotItem != null && depotItem.Type == DepotItemType.Folder)
                    {
                        // Because the pairs were appended together, the same index in treeNodes
                        // gives the matched category. For example, nodes[2] belongs to
                        // treeNodes[2].
                        int nodeIndex = nodes.IndexOf(itemNode);

                        // Unmatched folders that already show the Folder or Depot icon are left
                        // alone, so only real changes are collected.
                        if (nodeIndex == -1 && depotItem.ImageIndex != ShellIconList.Folder && depotItem.ImageIndex != ShellIconList.Depot)
                        {
                            depotItem.ImageIndex = ShellIconList.Folder;
                            difference.Add(depotItem);
                        }
                        else
                            if (nodeIndex >= 0)
                        {
                            DocumentCategoryItem treeItem = (DocumentCategoryItem)treeNodes[nodeIndex];
                            // The category's IconIndex is mapped to a folder icon index through
                            // ShellIconList. An item is collected only if its index actually
                            // differs.
                            int iconIndex = ShellIconList.InstanceOf().GetFolderIconIndex(treeItem.IconIndex);

                            if (depotItem.ImageIndex != iconIndex)
                            {
                                depotItem.ImageIndex = iconIndex;
                                difference.Add(depotItem);
                            }
                        }
                    }
                }
            }

            // The caller refreshes only these items. An empty array means no icon changed.
            return difference.ToArray();
        }

        private void ClearTree()
        {
            // Resets the tree list, removes all nodes and clears the selection, so SelectItemNode
            // cannot keep a stale node.
            TreeList.ResetAll();
            TreeList.ClearNodes();
            TreeList.Selection.Clear();
        }

        #endregion
    }
}
