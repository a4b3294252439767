/*
 * Handles drag-and-drop, deletion checks and opening for the document depot tree `m_lvwList`.
 * `InitDrop` registers with `Facade` a pair of delegates for each dragged item type, and
 * optionally a `DropType`: an effect delegate that picks the cursor effect and an action delegate
 * that performs the drop. `DragOver` and `DragDrop` hit-test the pointer first. They handle a
 * `TreeListNode` dragged inside this same tree themselves and pass every other drag to `Facade`.
 * Most action delegates wrap the dropped object into `AssociateEventArgs` through
 * `ConstructAssociateArgs` and then call an associate, link, copy or move routine. `MoveEmail`
 * builds move items, filters out duplicates and asks for confirmation before `MoveItems` runs the
 * worker and inserts the resulting documents into the tree.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Text;
using System.Windows.Forms;

using log4net;

using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;

using PELDEBEX.Client.Global;
using PELDEBEX.Client.Icon;
using PELDEBEX.Client.Language;

using PELDEBEX.Client.DragDrop;

using PELDEBEX.Client.Framework;
using PELDEBEX.Client.Framework.Attributes;
using PELDEBEX.Client.Framework.DragDrop;
using PELDEBEX.Client.Framework.Documents.DocumentDepot;
using PELDEBEX.Client.Framework.Documents.DocumentDepot.EventArgs;
using PELDEBEX.Client.Framework.Documents.DocumentDepot.Types;
using PELDEBEX.Client.Framework.Main.BusinessPanel;
using PELDEBEX.Client.Framework.Main.BusinessPanel.EventArgs;
using PELDEBEX.Client.Framework.Windows.DragItems;

using PELDEBEX.Library.BaseTreeList;
using PELDEBEX.Library.ClientLibrary;
using PELDEBEX.Library.CommonLibrary;
using PELDEBEX.Utils.Common;
using PELDEBEX.Library.FormLibrary;

using PELDEBEX.ServerCluster.Document;
using PELDEBEX.ServerCluster.Relation;
using ItemType = PELDEBEX.ServerCluster.Object.ItemType;
using PELDEBEX.ServerCluster.Common;
using PELDEBEX.Client.Document.Depot.Components;

#endregion

namespace PELDEBEX.Client.Document.Depot
{
    public sealed partial class ctrlDocumentDepot : BaseUserControl, ITreeListHost<DepotItem>
    {
        #region 私有方法

        #region 文档删除检查

        /// <summary>
        /// 获取是否可以删除
        /// </summary>
        /// <returns>如果选中的节点中有被其他人签出的文档，则返回false，否则返回true</returns>
        private bool CanDelete()
        {
            TreeListNode[] nodes = new TreeListNode[m_lvwList.Selection.Count];
            for (int i = 0; i < m_lvwList.Selection.Count; i++)
                nodes[i] = m_lvwList.Selection[i];

            // Walks depth-first from every selected node and collects whole subtrees. A document
            // checked out by someone else inside a selected folder therefore also blocks deletion,
            // not just a selected document.
            Stack<TreeListNode> stack = new Stack<TreeListNode>();
            for (int i = 0; i < m_lvwList.Selection.Count; i++)
                stack.Push(m_lvwList.Selection[i]);

            IList<TreeListNode> visitedNodes = new List<TreeListNode>();
            while (stack.Count != 0)
            {
                TreeListNode temp = stack.Pop();
                // Skips nodes already seen, because a node can be both selected itself and a
                // descendant of another selected node. For example, selecting folder A and its
                // child B pushes B twice, but B is checked only once.
                if (visitedNodes.Contains(temp))
                    continue;

                visitedNodes.Add(temp);

                for (int i = 0; i < temp.Nodes.Count; i++)
                    stack.Push(temp.Nodes[i]);
            }

            DepotItem[] items = new DepotItem[visitedNodes.Count];
            for (int i = 0; i < items.Length; i++)
            {
                // Fills `items` in reverse visit order: with three visited nodes, `items[0]` maps
                // `visitedNodes[2]`, `items[1]` maps `visitedNodes[1]` and `items[2]` maps
                // `visitedNodes[0]`. Folders are passed over, and the method returns false at the
                // first blocking document.
                items[i] = m_lvwList.FindArgs(visitedNodes[items.Length - i - 1]);

                if (items[i].Type == DepotItemType.Document)
                {
                    // `Guid.Empty` means the document is not checked out. A checkout by the
                    // logged-in user does not block deletion; only a checkout by another user
                    // does.
                    if (items[i].Document.CheckoutUserId != Guid.Empty &&
                        items[i].Document.CheckoutUserId != Global.Global.LoginUserId)
                        return false;
                }
            }

            // Reached when no document in the selected subtrees is checked out by another user,
            // which includes an empty selection.
            return true;
        }

        #endregion

        #region 浏览文档

        /// <summary>
        /// 浏览选中的节点
        /// </summary>
        private void ViewDocument()
        {
            IList<DepotItem> items = m_lvwList.SelectionArgs;

            // More than three items need confirmation. For example, four selected items show the
            // message formatted with 4, and any answer but Yes returns without opening anything.
            if (items.Count > 3)
            {
                if (PELDEBEXMessageBox.Show(this,
                                       string.Format(LanguageService.GetString("Message.Depot.08"), items.Count),
                                       LanguageService.GetString("Message.Depot.09"),
                                       MessageBoxButtons.YesNo,
                                       MessageBoxIcon.Question) != DialogResult.Yes)
                {
                    return;
                }
            }

            try
            {
                // The worker opens the selected items against this tree, with the main form passed
                // as the owner window.
                OpenWorker worker = new OpenWorker(m_lvwList);

                worker.Run(items, true, true, Global.Global.FrmMain);
            }
            catch (Exception ex)
            {
                // Open failures are logged and shown to the user with the exception text; they are
                // not rethrown.
                m_logger.Error("Failed to open items!", ex);
                string title = LanguageService.GetString("Common.Message.OpenFailed.Caption");
                PELDEBEXMessageBox.Show(this, ex.Message, title, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        #endregion

        #region 拖拽相关操作

        /// <summary>
        /// 初始化拖拽处理方法
        /// </summary>
        private void InitDrop()
        {
            #region OleFileDropItem
            // Each registration binds a dragged item type, sometimes with an explicit `DropType`,
            // to an effect delegate and an action delegate. All of them pass the same value 10 and
            // the singular and plural names the framework uses for that kind of item.
            Facade.AddSupportedDrop(
                m_lvwList,
                typeof(OleFileDragItem),
                10,
                "file",
                "files",
                new DropEffectDelegate(DropOleFileEffect),
                new DropActionDelegate(DropOleFile));
            #endregion

            #region OutlookAttachmentDragItem
            Facade.AddSupportedDrop(
                m_lvwList,
                typeof(OutlookAttachmentDragItem),
                10,
                "file",
                "files",
                new DropEffectDelegate(DropOutlookEffect),
                new DropActionDelegate(DropOutlookAttachment));
            #endregion

            #region NewEmailEventArgs
            Facade.AddSupportedDrop(
                m_lvwList,
                typeof(Framework.Email.Action.EventArgs.NewEmailEventArgs),
                10,
                "email",
                "emails",
                new DropEffectDelegate(DropEmailEffect),
                new DropActionDelegate(DropEmail));
            #endregion

            #region EmailDragItem Move
            // Email drag items are registered here only for `DropType.Move`, handled by
            // `MoveEmail`. New-email event args registered above go through `DropEmail` instead.
            Facade.AddSupportedDrop(
                m_lvwList,
                typeof(Framework.Email.Action.DragItems.EmailDragItem),
                DropType.Move,
                10,
                "email",
                "emails",
                new DropEffectDelegate(DropEmailEffect),
                new DropActionDelegate(MoveEmail));
            #endregion

            #region DepotItem
            // `DepotItem` and `DepotDocumentDragItem` are each registered four times. The default
            // registration and `Link` both end in `AssociateLink`, `Copy` ends in `AssociateCopy`
            // and `Move` ends in `SpecialMove`.
            Facade.AddSupportedDrop(
                m_lvwList,
                typeof(DepotItem),
                10,
                "document",
                "documents",
                new DropEffectDelegate(DropDocumentDepotEffect),
                new DropActionDelegate(DropDocumentDepot));
            #endregion

            #region DepotDocumentDragItem
            Facade.AddSupportedDrop(
                m_lvwList,
                typeof(Framework.Documents.DocumentDepot.DragItems.DepotDocumentDragItem),
                10,
                "document",
                "documents",
                new DropEffectDelegate(DropDocumentDepotEffect),
                new DropActionDelegate(DropDocumentDepot));
            #endregion

            #region DepotItem 复制
            Facade.AddSupportedDrop(
                m_lvwList,
                typeof(DepotItem),
                DropType.Copy,
                10,
                "document",
                "documents",
                new DropEffectDelegate(DropDocumentDepotEffect),
                new DropActionDelegate(DuplicateDocumentDepot));
            #endregion

            #region DepotDocumentDragItem 复制
            Facade.AddSupportedDrop(
                m_lvwList,
                typeof(Framework.Documents.DocumentDepot.DragItems.DepotDocumentDragItem),
                DropType.Copy,
                10,
                "document",
                "documents",
                new DropEffectDelegate(DropDocumentDepotEffect),
                new DropActionDelegate(DuplicateDocumentDepot));
            #endregion

            #region DepotItem 关联
            Facade.AddSupportedDrop(
                m_lvwList,
                typeof(DepotItem),
                DropType.Link,
                10,
                "document",
                "documents",
                new DropEffectDelegate(DropDocumentDepotEffect),
                new DropActionDelegate(LinkDocumentDepot));
            #endregion

            #region DepotDocumentDragItem 关联
            Facade.AddSupportedDrop(
                m_lvwList,
                typeof(Framework.Documents.DocumentDepot.DragItems.DepotDocumentDragItem),
                DropType.Link,
                10,
                "document",
                "documents",
                new DropEffectDelegate(DropDocumentDepotEffect),
                new DropActionDelegate(LinkDocumentDepot));
            #endregion

            #region DepotItem 移动
            Facade.AddSupportedDrop(
                m_lvwList,
                typeof(DepotItem),
                DropType.Move,
                10,
                "document",
                "documents",
                new DropEffectDelegate(DropDocumentDepotEffect),
                new DropActionDelegate(MoveDocumentDepot));
            #endregion

            #region DepotDocumentDragItem 移动
            Facade.AddSupportedDrop(
                m_lvwList,
                typeof(Framework.Documents.DocumentDepot.DragItems.DepotDocumentDragItem),
                DropType.Move,
                10,
                "document",
                "documents",
                new DropEffectDelegate(DropDocumentDepotEffect),
                new DropActionDelegate(MoveDocumentDepot));
            #endregion

            #region RecordingDragItem
            // Recording drag items have a default registration that calls `DropRecording` and a
            // `Move` registration that calls `MoveRecording`; both share `DropRecordingEffect`.
            Facade.AddSupportedDrop(
                m_lvwList,
                typeof(Framework.Recording.Action.DragItems.RecordingDragItem),
                10,
                "recording",
                "recordings",
                new DropEffectDelegate(DropRecordingEffect),
                new DropActionDelegate(DropRecording));
            #endregion

            #region NewRecordingEventArgs
            Facade.AddSupportedDrop(
                m_lvwList,
                typeof(Framework.Recording.Action.EventArgs.NewRecordingEventArgs),
                10,
                "recording",
                "recordings",
                new DropEffectDelegate(DropRecordingEffect),
                new DropActionDelegate(DropRecording));
            #endregion

            #region MoveRecording
            Facade.AddSupportedDrop(
                m_lvwList,
                typeof(Framework.Recording.Action.DragItems.RecordingDragItem),
                DropType.Move,
                10,
                "recording",
                "recordings",
                new DropEffectDelegate(DropRecordingEffect),
                new DropActionDelegate(MoveRecording));
            #endregion

            #region NewFaxEventArgs
            Facade.AddSupportedDrop(
                m_lvwList,
                typeof(Framework.Fax.Action.EventArgs.NewFaxEventArgs),
                10,
                "fax",
                "faxes",
                new DropEffectDelegate(DropFaxEffect),
                new DropActionDelegate(DropFax));
            #endregion

            #region FaxDragItem
            Facade.AddSupportedDrop(
                m_lvwList,
                typeof(Framework.Fax.Action.DragItems.FaxDragItem),
                10,
                "fax",
                "faxes",
                new DropEffectDelegate(DropFaxEffect),
                new DropActionDelegate(DropFax));
            #endregion

            #region NewScanEventArgs
            Facade.AddSupportedDrop(
                m_lvwList,
                typeof(Framework.Scan.LogPanel.EventArgs.NewScanEventArgs),
                10,
                "scan",
                "scans",
                new DropEffectDelegate(DropScanEffect),
                new DropActionDelegate(DropScan));
            #endregion

            #region MoveNote
            // Notes and calendar items accept only `Move` drops and reuse `DropRecordingEffect` to
            // decide the cursor effect.
            Facade.AddSupportedDrop(
                m_lvwList,
                typeof(Framework.Note.Action.DragItems.NoteDragItem),
                DropType.Move,
                10,
                "note",
                "notes",
                new DropEffectDelegate(DropRecordingEffect),
                new DropActionDelegate(MoveNote));
            #endregion

            #region MoveCalendar
            Facade.AddSupportedDrop(
                m_lvwList,
                typeof(Framework.Calendar.Action.DragItems.CalendarDragItem),
                DropType.Move,
                10,
                "calendar",
                "calendars",
                new DropEffectDelegate(DropRecordingEffect),
                new DropActionDelegate(MoveCalendar));
            #endregion
        }

        /// <summary>
        /// The first root node can never be dragged. Every other dragged node is tagged with
        /// `LoadingEntity`, which `DragDrop` later compares against to recognise a drag that
        /// started in this tree.
        /// </summary>
        private void m_lvwList_BeforeDragNode(object sender, BeforeDragNodeEventArgs e)
        {
            if (e.Node == m_lvwList.Nodes[0])
            {
                e.CanDrag = false;
                return;
            }

            e.Node.Tag = m_lvwList.LoadingEntity;
        }

        private void m_lvwList_DragEnter(object sender, DragEventArgs e)
        {
        }

        private void m_lvwList_DragOver(object sender, DragEventArgs e)
        {
            // Drag coordinates arrive in screen space and must be converted to client space for
            // the hit test. `node` is null when the pointer is over empty space.
            TreeListHitInfo hit = m_lvwList.CalcHitInfo(m_lvwList.PointToClient(new Point(e.X, e.Y)));

            TreeListNode node = hit.Node;

            IList<string> types = new List<string>(e.Data.GetFormats());
            // Handles a node dragged within this same tree over a real node. Only a folder is a
            // valid target, and only when it is not inside the dragged node's own subtree.
            if (types.Contains(typeof(TreeListNode).FullName))
            {
                TreeListNode srcNode = (TreeListNode)e.Data.GetData(typeof(TreeListNode));
                if (srcNode.TreeList == m_lvwList && node != null)
                {
                    DepotItem arg = m_lvwList.FindArgs(node);

                    if (arg.Type != DepotItemType.Folder)
                    {
                        e.Effect = DragDropEffects.None;
                        return;
                    }

                    // Searches depth-first from the dragged node for the target. For example,
                    // dragging folder A over its grandchild C finds C, so the effect becomes None,
                    // because moving A into C would place a folder inside itself.
                    bool ifTargetInSubtree = false;
                    Stack<TreeListNode> stack = new Stack<TreeListNode>();

                    stack.Push(srcNode);
                    while (stack.Count != 0)
                    {
                        TreeListNode temp = stack.Pop();
                        if (temp == node)
                        {
                            ifTargetInSubtree = true;
                            break;
                        }

                        foreach (TreeListNode child in temp.Nodes)
                            stack.Push(child);
                    }

                    // An internal drag only ever offers Move.
                    e.Effect = ifTargetInSubtree ? DragDropEffects.None : DragDropEffects.Move;
                    return;
                }
            }

            // Every other case goes to `Facade`: other data formats, nodes from another tree, or a
            // same-tree drag over empty space. An empty `TreeListParam` stands for "no node under
            // the pointer".
            TreeListParam param = (node == null) ? new TreeListParam() : new TreeListParam(node);

            e.Effect = Facade.GetDropEffect(m_lvwList, e, param);
        }

        private void m_lvwList_DragLeave(object sender, EventArgs e)
        {
            // Keeps only the selected items of type Document, so selected folders are left out of
            // the link run.
            IList<DepotItem> documents = new List<DepotItem>();
            foreach (DepotItem arg in m_lvwList.SelectionArgs)
            {
                if (arg.Type == DepotItemType.Document)
                    documents.Add(arg);
            }

            try
            {
                // Runs the link worker over the selected documents when a drag leaves the control.
                // Failures are logged and reported with the exception text.
                LinkWorker worker = new LinkWorker(m_lvwList);

                worker.Run(documents, true, false, Global.Global.FrmMain);
            }
            catch (Exception ex)
            {
                m_logger.Error(ex);
                string title = LanguageService.GetString("Common.Dialog.4");
                PELDEBEXMessageBox.Show(ex.Message, title);
            }
        }

        private void m_lvwList_DragDrop(object sender, DragEventArgs e)
        {
            // The effect starts as None; the branches below only act on the data and never set an
            // effect.
            e.Effect = DragDropEffects.None;

            TreeListHitInfo hit = m_lvwList.CalcHitInfo(m_lvwList.PointToClient(new Point(e.X, e.Y)));

            TreeListNode node = hit.Node;
            TreeListParam param = (node == null) ? new TreeListParam() : new TreeListParam(node);

            IList<string> types = new List<string>(e.Data.GetFormats());
            // A `TreeListNode` payload is routed by its `Tag`. A null tag sends the data to
            // `Facade`. The `LoadingEntity` tag set in `BeforeDragNode` marks an internal move of
            // the current selection. Any other tag is handled by `Facade` as a `Link` drop.
            if (types.Contains(typeof(TreeListNode).FullName))
            {
                TreeListNode srcNode = (TreeListNode)e.Data.GetData(typeof(TreeListNode));

                if (srcNode.Tag == null)
                {
                    Facade.DoDropAction(m_lvwList, e.Data, param);
                }
                else if (srcNode.Tag == m_lvwList.LoadingEntity)   // 来自文档树
                {
                    DepotItem destArgs = m_lvwList.FindArgs(node);
                    IList<DepotItem> srcArgs = m_lvwList.SelectionArgs;

                    // `Drop` moves the selected items under the hit node, and its results,
                    // together with the target's item, drive the GUI refresh.
                    DragDropInternalResults results = Drop(node, srcArgs);

                    UpdateGuiAfterDrop(results, destArgs);
                }
                else
                {
                    Facade.DoDropAction(m_lvwList, param, DropType.Link);
                }
            }
            else
                Facade.DoDropAction(m_lvwList, e.Data, param);
        }

        /// <summary>
        /// Each action delegate below follows one pattern: the dropped object and the target param
        /// become `AssociateEventArgs`, which are then passed to the matching associate routine.
        /// </summary>
        private void DropOleFile(object obj, IBaseParam param)
        {
            AssociateEventArgs e = ConstructAssociateArgs(obj, param);

            Associate(e);
        }

        private void DropOutlookAttachment(object obj, IBaseParam param)
        {
            AssociateEventArgs e = ConstructAssociateArgs(obj, param);

            Associate(e);
        }

        /// <summary>
        /// A default drop of depot items performs the same link association as an explicit `Link`
        /// drop.
        /// </summary>
        private void DropDocumentDepot(object obj, IBaseParam param)
        {
            AssociateEventArgs e = ConstructAssociateArgs(obj, param);

            AssociateLink(e);
        }

        /// <summary>
        /// A `Move` drop of depot items goes through `SpecialMove` rather than the plain associate
        /// path.
        /// </summary>
        private void MoveDocumentDepot(object obj, IBaseParam param)
        {
            AssociateEventArgs e = ConstructAssociateArgs(obj, param);

            SpecialMove(e);
        }

        private void LinkDocumentDepot(object obj, IBaseParam param)
        {
            AssociateEventArgs e = ConstructAssociateArgs(obj, param);

            AssociateLink(e);
        }

        /// <summary>
        /// A `Copy` drop of depot items creates copies through `AssociateCopy`.
        /// </summary>
        private void DuplicateDocumentDepot(object obj, IBaseParam param)
        {
            AssociateEventArgs e = ConstructAssociateArgs(obj, param);

            AssociateCopy(e);
        }

        private void DropEmail(object obj, IBaseParam param)
        {
            AssociateEventArgs e = ConstructAssociateArgs(obj, param);

            Associate(e);
        }

        private void DropFax(object obj, IBaseParam param)
        {
            AssociateEventArgs e = ConstructAssociateArgs(obj, param);

            Associate(e);
        }

        private void DropFileTransfer(object obj, IBaseParam param)
        {
            AssociateEventArgs e = ConstructAssociateArgs(obj, param);

            Associate(e);
        }

        private void DropRecording(object obj, IBaseParam param)
        {
            AssociateEventArgs e = ConstructAssociateArgs(obj, param);

            Associate(e);
        }

        private void DropScan(object obj, IBaseParam param)
        {
            AssociateEventArgs e = ConstructAssociateArgs(obj, param);

            Associate(e);
        }

        private void MoveItems(MoveAssociateItem[] associateItems)
        {
            try
            {
                // The worker runs against `m_lastRequest`, whose first entity becomes the owner of
                // the new items. A null result means the assembly dialog was cancelled, and
                // nothing changes.
                MoveAssociateWorker worker = new MoveAssociateWorker(m_lvwList, m_lastRequest);

                AssociateReturnArgs results =
                    worker.Run(associateItems, true, true, Global.Global.FrmMain);

                if (results == null)   // 装配界面被取消
                    return;

                foreach (DocumentLong doc in results.DocumentItems)
                {
                    if (doc == null)
                        continue;
                    // Ends the depot path with exactly one separator so the prefix test matches
                    // only files inside that directory. For example, `C:\Depot` becomes
                    // `C:\Depot\`, which does not match `C:\DepotOld\a.eml`. Temporary files under
                    // the depot are deleted after the move, and a failed delete is only logged.
                    string myDepotFullPath = Path.GetFullPath(Global.Global.MyDepotPath).TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar;
                    string tempFullPath = Path.GetFullPath(doc.TempLoc);

                    if (tempFullPath.StartsWith(myDepotFullPath))
                    {
                        if (File.Exists(tempFullPath))
                        {
                            try
                            {
                                File.Delete(tempFullPath);
                            }
                            catch (Exception ex)
                            {
                                m_logger.Error("Failed to delete file!", ex);
                            }
                        }
                    }
                }

                List<DepotItem> newItems = new List<DepotItem>();
                if (results != null)
                {
                    IList<DocumentLong> docs = results.DocumentItems;
                    if (docs == null)
                        return;
                    for (int i = 0; i < docs.Count; i++)
                    {
                        DocumentLong doc = docs[i];
                        if (doc == null)
                            continue;

                        // Each non-null returned document becomes a depot node owned by the first
                        // entity of the last request; null entries are skipped.
                        DepotItem newItem = CreateDocumentItemNode(doc);
                        newItem.EntityOwner = m_lastRequest.Entities[0].Entity;
                        newItems.Add(newItem);
                    }
                }

                // `m_ifLoading` and `BeginUpdate` wrap the batch insert. The `finally` block
                // clears both even if adding nodes throws.
                m_ifLoading = true;
                m_lvwList.BeginUpdate();
                try
                {
                    m_lvwList.AddArgsRange(newItems.ToArray());
        
                    // Clears the old selection and focus. Among the new nodes, the first one found
                    // is selected and focused, and a checked-out document gets the `Tick` state
                    // image.
                    m_lvwList.Selection.Clear();
                    m_lvwList.FocusedNode = null;

                    for (int i = 0; i < newItems.Count; i++)
                    {
                        DepotItem arg = newItems[i];
                        TreeListNode node = m_lvwList.FindNodeByKeyID(arg.UID);

                        if (node == null)
                            continue;

                        if (arg.Document != null && arg.Document.CheckoutUserId != Guid.Empty)
                        {
                            node.StateImageIndex = ShellIconList.Tick;
                        }

                        if (i == 0)
                        {
                            m_lvwList.Selection.Add(node);
                            m_lvwList.FocusedNode = node;
                        }
                    }
    
                }
                finally
                {
                    m_lvwList.EndUpdate();

                    m_ifLoading = false;
                }

                // The selection and focus handlers are called by hand with null args after the
                // batch, so dependent UI refreshes once for the final state.
                m_lvwList_SelectionChanged(this, null);
                m_lvwList_FocusedNodeChanged(this, null);
                
                m_lvwList.Focus();
            }
            catch (Exception ex)
            {
                // Any failure in the worker or in updating the tree is logged and shown as an
                // association error.
                m_logger.Error("Failed to associate items!", ex);
                string title = LanguageService.GetString("Common.Message.AssociateFailed.Caption");
                PELDEBEXMessageBox.Show(this, ex.Message, title, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        
        private void MoveEmail(object obj, IBaseParam param)
        {
            // Requires a last request with at least one entity, because every move item and every
            // confirmation message uses `Entities[0]`.
            if (m_lastRequest == null)
                return;

            if (m_lastRequest.Entities.Count == 0)
                return;

            // The param is cast to `TreeListParam`. The depot item of the destination node
            // supplies the target folder for every email.
            TreeListNode node = (param as TreeListParam).DestItem;
            DepotItem arg = m_lvwList.FindArgs(node);
            Framework.Email.Action.DragItems.EmailDragItem dropItem =
                obj as Framework.Email.Action.DragItems.EmailDragItem;

            Framework.Email.Action.EventArgs.NewEmailEventArgs[] args = dropItem.Emails;

            MoveAssociateItem[] moveItems = new MoveAssociateItem[args.Length];
            for (int i = 0; i < args.Length; i++)
            {
                // The relation records the source entity's type and id, the email id and the
                // email's direction.
                ItemRelation relation = new ItemRelation(dropItem.FromEntity.EntityType, dropItem.FromEntity.Id,
                                                           ItemType.Email, args[i].Email.Id,
                                                           args[i].ItemDirection);

                // The file name is the formatted subject plus `.eml`. The item also carries the
                // email's binary path, size, binary file id, target entity, target folder and
                // relation.
                moveItems[i] = new MoveAssociateItem(
                    Format.FormatSubject(args[i].Email.Subject, args[i].Email.Size, true) + ".eml",
                    args[i].BinaryFilePath,
                    args[i].Email.Size,
                    args[i].Email.BinaryFileId,
                    m_lastRequest.Entities[0].Entity,
                    arg.Folder,
                    relation);
            }

            if (moveItems.Length == 0)
                return;

            string message;

            // Emails whose name already exists under the target node are warned about one by one
            // and skipped. The rest are switched to `AssociateMode.Copy`. For example, with three
            // emails and one duplicate, two items remain and replace the array.
            List<MoveAssociateItem> validItems = new List<MoveAssociateItem>();
            foreach (MoveAssociateItem moveItem in moveItems)
            {
                string nameWithoutExtension = Path.GetFileNameWithoutExtension(moveItem.Filename);
                bool ifExists = IsItemExists(node, DepotItemType.Document, string.Empty, moveItem.Filename, nameWithoutExtension);
                if (ifExists)
                {
                    message = string.Format(LanguageService.GetString("Message.Depot.29"), moveItem.Filename);

                    PELDEBEXMessageBox.Show(message, LanguageService.GetString("Message.Depot.30"),
                                       MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    continue;
                }

                moveItem.Mode = AssociateMode.Copy;
                validItems.Add(moveItem);
            }

            if (validItems.Count == 0)
                return;

            if (validItems.Count != moveItems.Length)
                moveItems = validItems.ToArray();

            // A single item is named in the confirmation message, while several are reported by
            // count. Both forms name the entity type, the entity name and the target folder.
            if (moveItems.Length == 1)
            {
                message = string.Format(LanguageService.GetString("Message.Depot.64"), moveItems[0].Filename,
                                        Entity.GetCurrentEntityName(m_lastRequest.Entities[0].EntityType, true, false),
                                        m_lastRequest.Entities[0].Name, arg.Folder.Name);
            }
            else
            {
                message = string.Format(LanguageService.GetString("Message.Depot.65"), moveItems.Length,
                                        Entity.GetCurrentEntityName(m_lastRequest.Entities[0].EntityType, true, false),
                                        m_lastRequest.Entities[0].Name, arg.Folder.Name);
            }

            string title = LanguageService.GetString("Message.Depot.63");
            
            // The move only runs when the user answers Yes.
            if (PELDEBEXMessageBox.Show(this, message, title, MessageBoxButtons.YesNo, MessageBoxIcon.Question)
                == DialogResult.Yes)
            {
                MoveItems(moveItems);
            }
        }

        #endregion

        #endregion
    }
}
