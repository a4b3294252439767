/*
 * Takes items dropped or pasted into the document depot tree and adds them to the current entity's
 * folders. Recordings, notes and calendar entries dragged from elsewhere become Copy-mode
 * MoveAssociateItems handed to MoveItems. Depot documents are either copied through
 * SpecialMoveWorker or linked through AssociateLinkWorker. Each path builds its items, removes
 * rejected ones, asks for Yes/No confirmation, and only then runs the transfer. The paths share
 * m_lastRequest (the entity being shown), the tree m_lvwList and the m_ifLoading flag. After a
 * worker returns, new nodes are added to the tree only if the entity shown is still the one the
 * paste targeted.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using System.IO;

using DevExpress.XtraTreeList.Nodes;

using PELDEBEX.Client.Framework;
using PELDEBEX.Client.Framework.Attributes;
using PELDEBEX.Client.Framework.Main.BusinessPanel.EventArgs;
using PELDEBEX.Client.Framework.Documents.DocumentDepot.EventArgs;
using PELDEBEX.Client.Framework.DragDrop;
using PELDEBEX.Client.Framework.Documents.DocumentDepot.DragItems;
using PELDEBEX.Client.Framework.Documents.DocumentDepot.Types;

using PELDEBEX.Library.BaseTreeList;

using PELDEBEX.Client.Icon;
using PELDEBEX.Client.Language;
using PELDEBEX.Library.ClientLibrary;
using PELDEBEX.Client.Document.Depot.Components;

using PELDEBEX.ServerCluster.Common;
using PELDEBEX.ServerCluster.Document;
using PELDEBEX.ServerCluster.Relation;
using ItemType = PELDEBEX.ServerCluster.Object.ItemType;
using PELDEBEX.Library.FormLibrary;
using PELDEBEX.Client.Framework.Note.Action.DragItems;
using PELDEBEX.Client.Framework.Note.Action.EventArgs;
using PELDEBEX.Client.Framework.Recording.Action.DragItems;
using PELDEBEX.Client.Framework.Recording.Action.EventArgs;
using PELDEBEX.Client.Framework.Calendar.Action.DragItems;
using PELDEBEX.Client.Framework.Calendar.Action.EventArgs;
using PELDEBEX.Client.Framework.Documents;

namespace PELDEBEX.Client.Document.Depot
{
    public sealed partial class ctrlDocumentDepot : BaseUserControl, ITreeListHost<DepotItem>
    {
        /// <summary>
        /// 移动录音
        /// </summary>
        /// <param name="obj"></param>
        /// <param name="param"></param>
        private void MoveRecording(object obj, IBaseParam param)
        {
            // Entities[0] of the current request is the owner given to every new item, so without
            // a loaded entity there is nowhere to add the recordings.
            if ((m_lastRequest == null) || (m_lastRequest.Entities.Count == 0))
            {
                return;
            }

            // DestItem is the tree node the recordings were dropped on; FindArgs maps it to its
            // DepotItem, whose Folder becomes the destination for every item.
            TreeListNode destNode = (param as TreeListParam).DestItem;
            //获取文件夹节点的类实例
            DepotItem destItem = m_lvwList.FindArgs(destNode);

            // The dragged payload carries the source entity in FromEntity and one
            // NewRecordingEventArgs per dragged recording.
            RecordingDragItem info = obj as RecordingDragItem;
            NewRecordingEventArgs[] rows = info.Recordings;

            MoveAssociateItem[] items = new MoveAssociateItem[rows.Length];
            for (int i = 0; i < rows.Length; ++i)
            {
                // The relation ties the source entity (type and id) to this recording id, keeping
                // the direction the dragged row carried.
                ItemRelation relation = new ItemRelation(info.FromEntity.EntityType, info.FromEntity.Id,
                                                         ItemType.Recording, rows[i].Recording.Id,
                                                         rows[i].ItemDirection);

                // The document name is the recording name with ".wma" appended, e.g. "Interview"
                // becomes "Interview.wma"; this name drives the duplicate check and the messages
                // below.
                items[i] = new MoveAssociateItem(rows[i].Recording.Name + ".wma", rows[i].BinaryFilePath,
                                                 rows[i].Recording.Size, rows[i].Recording.BinaryFileId,
                                                 m_lastRequest.Entities[0].Entity, destItem.Folder, relation);
            }

            // An empty drag leaves nothing to add, so it returns before any dialog appears.
            if (items.Length == 0)
            {
                return;
            }

            string message;
            List<MoveAssociateItem> newLst = new List<MoveAssociateItem>();
            foreach (MoveAssociateItem item in items)
            {
                // The bare name is passed with the full name to IsItemExists, e.g. "Interview.wma"
                // also yields "Interview", so the check against documents under destNode can match
                // either form.
                String fileNamefromOldFile = Path.GetFileNameWithoutExtension(item.Filename);
                bool ifExists = IsItemExists(destNode, DepotItemType.Document, String.Empty, item.Filename, fileNamefromOldFile);

                // A clash only skips that file after a warning naming it; the remaining recordings
                // are still processed.
                if (ifExists == true)
                {
                    //'{0}'文档已被添加在同一目录下。
                    message = "Message.Depot.29";
                    message = string.Format(LanguageService.GetString(message), item.Filename);
                    PELDEBEXMessageBox.Show(message, LanguageService.GetString("Message.Depot.30"),
                                MessageBoxButtons.OK,
                                MessageBoxIcon.Warning);
                    continue;
                }

                // Every accepted item is switched to Copy mode before it reaches MoveItems.
                item.Mode = AssociateMode.Copy;
                newLst.Add(item);
            }

            // When every item clashed, the user has already seen a warning for each, so no
            // confirmation is shown.
            if (newLst.Count == 0)
            {
                return;
            }

            // The array is replaced only when some items were skipped, so the counts and names
            // below reflect what will actually be added.
            if (newLst.Count != items.Length)
            {
                items = newLst.ToArray();
            }

            //“{0}”文档被{1}“{2}”添加到根文件夹“{3}”。
            //{0}个文档已被{1}“{2}”添加到根文件夹“{3}”。
            if (items.Length == 1)
            {
                // The single-item text names the file, the multi-item text gives the count: three
                // accepted recordings yield a message with 3, the entity kind, its name and the
                // destination folder name.
                message = "Message.Depot.64";
                message = string.Format(LanguageService.GetString(message), items[0].Filename,
                            Entity.GetCurrentEntityName(m_lastRequest.Entities[0].EntityType, true, false),
                                m_lastRequest.Entities[0].Name, destItem.Folder.Name);
            }
            else
            {
                message = "Message.Depot.65";
                message = string.Format(LanguageService.GetString(message), items.Length,
                            Entity.GetCurrentEntityName(m_lastRequest.Entities[0].EntityType, true, false),
                                m_lastRequest.Entities[0].Name, destItem.Folder.Name);
            }

            //添加文档确认
            string caption = "Message.Depot.63";
            // Anything but Yes cancels; nothing has been changed up to this point.
            if (PELDEBEXMessageBox.Show(this, message, LanguageService.GetString(caption),
                                        MessageBoxButtons.YesNo,
                                        MessageBoxIcon.Question) != DialogResult.Yes)
            {
                return;
            }
            // MoveItems performs the actual transfer of the filtered, confirmed items.
            MoveItems(items);
        }

        /// <summary>
        /// 移动便签
        /// </summary>
        /// <param name="obj"></param>
        /// <param name="param"></param>
        private void MoveNote(object obj, IBaseParam param)
        {
            // The same guard as for recordings: new notes need the current entity as their owner.
            if ((m_lastRequest == null) || (m_lastRequest.Entities.Count == 0))
            {
                return;
            }

            // A direct cast here throws InvalidCastException for a different parameter type, where
            // the recording path's "as" would yield null.
            TreeListNode destNode = ((TreeListParam)param).DestItem;
            //获取文件夹节点的类实例
            DepotItem destItem = m_lvwList.FindArgs(destNode);

            // Notes arrive as NewNoteEventArgs rows together with the entity they were dragged
            // from.
            NoteDragItem info = obj as NoteDragItem;
            NewNoteEventArgs[] rows = info.Notes;

            MoveAssociateItem[] items = new MoveAssociateItem[rows.Length];
            for (int i = 0; i < rows.Length; ++i)
            {
                // The relation records the link from the source entity to the note, typed
                // MultimediaNote.
                ItemRelation relation = new ItemRelation(info.FromEntity.EntityType, info.FromEntity.Id, 
                                                         ItemType.MultimediaNote, rows[i].Note.Id, 
                                                         rows[i].ItemDirection);

                // The note subject plus ".mhtml" becomes the document name, and Int64.MinValue is
                // passed in the size slot instead of a real size.
                items[i] = new MoveAssociateItem(rows[i].Note.Subject + ".mhtml", rows[i].BinaryFilePath,
                                                 Int64.MinValue, rows[i].Note.BinaryFileId, 
                                                 m_lastRequest.Entities[0].Entity, destItem.Folder, relation);
            }

            if (items.Length == 0)
            {
                return;
            }

            string message;
            List<MoveAssociateItem> newLst = new List<MoveAssociateItem>();
            foreach (MoveAssociateItem item in items)
            {
                String fileNamefromOldFile = Path.GetFileNameWithoutExtension(item.Filename);
                // Duplicates are checked against documents under the drop node exactly as for
                // recordings.
                bool ifExists = IsItemExists(destNode, DepotItemType.Document, String.Empty, item.Filename, fileNamefromOldFile);

                // A clash only skips that note after a warning naming it; the other notes
                // continue.
                if (ifExists == true)
                {
                    //'{0}'文档已被添加在同一目录下。
                    message = "Message.Depot.29";
                    message = string.Format(LanguageService.GetString(message), item.Filename);
                    PELDEBEXMessageBox.Show(message, LanguageService.GetString("Message.Depot.30"),
                                MessageBoxButtons.OK,
                                MessageBoxIcon.Warning);
                    continue;
                }

                // Accepted notes are also added as copies.
                item.Mode = AssociateMode.Copy;
                newLst.Add(item);
            }

            if (newLst.Count == 0)
            {
                return;
            }

            // Trimming to the accepted notes keeps the confirmation count accurate.
            if (newLst.Count != items.Length)
            {
                items = newLst.ToArray();
            }

            //“{0}”文档被{1}“{2}”添加到根文件夹“{3}”。
            //{0}个文档已被{1}“{2}”添加到根文件夹“{3}”。
            if (items.Length == 1)
            {
                // Choose the singular or plural confirmation text from the number of notes left.
                message = "Message.Depot.64";
                message = string.Format(LanguageService.GetString(message), items[0].Filename,
                            Entity.GetCurrentEntityName(m_lastRequest.Entities[0].EntityType, true, false),
                                m_lastRequest.Entities[0].Name, destItem.Folder.Name);
            }
            else
            {
                message = "Message.Depot.65";
                message = string.Format(LanguageService.GetString(message), items.Length,
                            Entity.GetCurrentEntityName(m_lastRequest.Entities[0].EntityType, true, false),
                                m_lastRequest.Entities[0].Name, destItem.Folder.Name);
            }

            //添加文档确认
            string caption = "Message.Depot.63";
            // Declining leaves the depot untouched.
            if (PELDEBEXMessageBox.Show(this, message, LanguageService.GetString(caption),
                                        MessageBoxButtons.YesNo,
                                        MessageBoxIcon.Question) != DialogResult.Yes)
            {
                return;
            }
            MoveItems(items);
        }

        /// <summary>
        /// 移动日历
        /// </summary>
        /// <param name="obj"></param>
        /// <param name="param"></param>
        private void MoveCalendar(object obj, IBaseParam param)
        {
            // Calendar items also need a loaded entity to own the new documents.
            if ((m_lastRequest == null) || (m_lastRequest.Entities.Count == 0))
            {
                return;
            }

            TreeListNode destNode = (param as TreeListParam).DestItem;
            //获取文件夹节点的类实例
            DepotItem destItem = m_lvwList.FindArgs(destNode);

            // Calendar entries arrive as NewCalendarEventArgs rows with their source entity.
            CalendarDragItem info = obj as CalendarDragItem;
            NewCalendarEventArgs[] rows = info.Calendars;

            MoveAssociateItem[] items = new MoveAssociateItem[rows.Length];
            for (int i = 0; i < rows.Length; ++i)
            {
                // The relation is typed Calendar and uses each entry's own id and direction.
                ItemRelation relation = new ItemRelation(info.FromEntity.EntityType, info.FromEntity.Id,
                                                        ItemType.Calendar, rows[i].Calendar.Id,
                                                        rows[i].ItemDirection);

                // The subject plus ".mhtml" is the document name; unlike notes, Guid.Empty is
                // passed as the binary file id, along with Int64.MinValue as the size.
                items[i] = new MoveAssociateItem(rows[i].Calendar.Subject + ".mhtml", rows[i].BinaryFilePath,
                                                 Int64.MinValue, Guid.Empty, m_lastRequest.Entities[0].Entity, destItem.Folder, relation);
            }

            if (items.Length == 0)
            {
                return;
            }

            string message;
            List<MoveAssociateItem> newLst = new List<MoveAssociateItem>();
            foreach (MoveAssociateItem item in items)
            {
                String fileNamefromOldFile = Path.GetFileNameWithoutExtension(item.Filename);
                // A calendar entry whose name already exists under the drop node is rejected the
                // same way.
                bool ifExists = IsItemExists(destNode, DepotItemType.Document, String.Empty, item.Filename, fileNamefromOldFile);

                if (ifExists == true)
                {
                    //'{0}'文档已被添加在同一目录下。
                    message = "Message.Depot.29";
                    message = string.Format(LanguageService.GetString(message), item.Filename);
                    PELDEBEXMessageBox.Show(message, LanguageService.GetString("Message.Depot.30"),
                                MessageBoxButtons.OK,
                                MessageBoxIcon.Warning);
                    continue;
                }

                // Accepted calendar entries are copied, as with notes and recordings.
                item.Mode = AssociateMode.Copy;
                newLst.Add(item);
            }

            if (newLst.Count == 0)
            {
                return;
            }

            // Only the accepted entries are confirmed and moved.
            if (newLst.Count != items.Length)
            {
                items = newLst.ToArray();
            }

            //“{0}”文档被{1}“{2}”添加到根文件夹“{3}”。
            //{0}个文档已被{1}“{2}”添加到根文件夹“{3}”。
            if (items.Length == 1)
            {
                // One entry is named in the message; several are counted.
                message = "Message.Depot.64";
                message = string.Format(LanguageService.GetString(message), items[0].Filename,
                            Entity.GetCurrentEntityName(m_lastRequest.Entities[0].EntityType, true, false),
                                m_lastRequest.Entities[0].Name, destItem.Folder.Name);
            }
            else
            {
                message = "Message.Depot.65";
                message = string.Format(LanguageService.GetString(message), items.Length,
                            Entity.GetCurrentEntityName(m_lastRequest.Entities[0].EntityType, true, false),
                                m_lastRequest.Entities[0].Name, destItem.Folder.Name);
            }

            //添加文档确认
            string caption = "Message.Depot.63";
            // The move runs only after an explicit Yes.
            if (PELDEBEXMessageBox.Show(this, message, LanguageService.GetString(caption),
                                        MessageBoxButtons.YesNo,
                                        MessageBoxIcon.Question) != DialogResult.Yes)
            {
                return;
            }
            MoveItems(items);
        }

        /// <summary>
        /// 特殊粘贴
        /// </summary>
        /// <param name="args"></param>
        private void SpecialMove(AssociateEventArgs args)
        {
            // Computed once before the items are built, and passed to the validator so it can
            // judge them against the current entity.
            bool isRelation = IsClipBoardDataRelationToCurrentEntity();

            SpecialMoveItem[] items;
            // Exact type comparison: a subclass of either type does not match and falls through to
            // the silent return.
            if (args.ItemObj.GetType() == typeof(DepotDocumentDragItem))
            {
                DepotDocumentDragItem info = (DepotDocumentDragItem)args.ItemObj;

                IList<DepotItem> rows = info.DepotDocuments;
                items = new SpecialMoveItem[rows.Count];
                for (int i = 0; i < rows.Count; ++i)
                {
                    // Each SpecialMoveItem carries the source document, its owner entity and
                    // folder, plus the target entity and args.Folder as the destination.
                    items[i] = new SpecialMoveItem(rows[i].Document.Name, rows[i].BinaryFilePath,
                                                    rows[i].Document.Size, Guid.Empty,
                                                    args.Entity.Entity,
                                                    rows[i].Document, args.Folder, rows[i].EntityOwner, rows[i].Folder);
                }
            }
            else if (args.ItemObj.GetType() == typeof(DepotItem))
            {
                DepotItem info = (DepotItem)args.ItemObj;

                // A single pasted DepotItem becomes a one-element array so the rest of the method
                // handles both shapes alike.
                items = new SpecialMoveItem[]{new SpecialMoveItem(info.Document.Name, info.BinaryFilePath,
                                                       info.Document.Size, Guid.Empty,
                                                       args.Entity.Entity,
                                                       info.Document, args.Folder, info.EntityOwner, info.Folder)};
            }
            else
            {
                // Any other clipboard payload is ignored without a message.
                return;
            }

            if (items.Length == 0)
            {
                return;
            }

            // ValidateSpecialMoveItems returns the items that may be copied; rejected ones are
            // dropped from the list.
            List<SpecialMoveItem> newLst = ValidateSpecialMoveItems(args, items, isRelation);

            if (newLst.Count == 0)
            {
                return;
            }

            // If some were rejected, the array shrinks so the message and the worker see only
            // accepted items.
            if (newLst.Count != items.Length)
            {
                items = newLst.ToArray();
            }

            //“{0}”文档被{1}“{2}”添加到根文件夹“{3}”。
            //{0}个文档已被{1}“{2}”添加到根文件夹“{3}”。
            string message;
            if (items.Length == 1)
            {
                //"“{0}”被复制{1}“{2}”添加到根文件夹“{3}”。"
                message = "Message.Depot.61";
                // One item shows its file name; several show their count, with the target entity
                // kind, args.EntityName and the destination folder name.
                message = string.Format(LanguageService.GetString(message), items[0].Filename,
                            Entity.GetCurrentEntityName(args.Entity.EntityType, true, false),
                                args.EntityName, args.Folder.Name);
            }
            else
            {
                //"{0}个文档被复制{1}“{2}”添加到根文件夹“{3}”."
                message = "Message.Depot.62";
                message = string.Format(LanguageService.GetString(message), items.Length,
                            Entity.GetCurrentEntityName(args.Entity.EntityType, true, false),
                                args.EntityName, args.Folder.Name);
            }

            //添加文档确认
            string confirmCaption = "Message.Depot.63";
            // Declining returns before the worker is created.
            if (PELDEBEXMessageBox.Show(this, message, LanguageService.GetString(confirmCaption),
                                        MessageBoxButtons.YesNo,
                                        MessageBoxIcon.Question) != DialogResult.Yes)
            {
                return;
            }

            try
            {
                //创建移动工作线程
                SpecialMoveWorker worker = new SpecialMoveWorker(m_lvwList, m_lastRequest);
                //开始特殊移动
                AssociateReturnArgs returnArgs = worker.Run(items, true, true,
                                                                Global.Global.FrmMain);
                // A null result leaves the tree unchanged.
                if (returnArgs == null)
                {
                    return;
                }

                #region 清除目录下的内容
                // Each returned document's TempLoc is a local file used during the copy; those
                // under the user's depot path are deleted here.
                foreach (DocumentLong documentLong in returnArgs.DocumentItems)
                {
                    // The trailing separator keeps the prefix test exact: with a depot at
                    // C:\Depot, a file in C:\Depot2 does not start with "C:\Depot\" and is left
                    // alone.
                    string myDepotFullPath = System.IO.Path.GetFullPath(Global.Global.MyDepotPath).TrimEnd(System.IO.Path.DirectorySeparatorChar) + System.IO.Path.DirectorySeparatorChar;
                    string tempFullPath = System.IO.Path.GetFullPath(documentLong.TempLoc);
                    // Files outside the depot path are never deleted by this loop.
                    if (tempFullPath.StartsWith(myDepotFullPath))
                    {
                        if (File.Exists(tempFullPath))
                        {
                            try
                            {
                                File.Delete(tempFullPath);
                            }
                            catch (System.Exception ex)
                            {
                                // A failed delete is logged but not rethrown, so the other files
                                // and the tree refresh still proceed.
                                m_logger.Error("Failed to delete file!", ex);
                            }
                        }
                    }
                }
                #endregion

                // If the entity shown now differs from the one pasted into, its tree is not
                // touched; the copy itself has already happened.
                if (m_lastRequest == null ||
                    m_lastRequest.Entities.Count == 0 ||
                    !args.Entity.Equals(m_lastRequest.Entities[0]))
                {
                    return;
                }

                List<DepotItem> lstItems = new List<DepotItem>();
                if (returnArgs != null)
                {
                    List<Folder> folders = returnArgs.Folders;
                    List<DocumentLong> newDocItems = returnArgs.DocumentItems;

                    // Created folders are gathered depth-first below the destination folder: with
                    // children A and B, and C under A, the stack pops B, then A (pushing C), then
                    // C, so lstItems holds B, A, C.
                    if (folders != null && folders.Count > 0)
                    {
                        DepotItem destItem = m_lvwList.FindArgs(args.DestNode);
                        // The drop node's folder id is the root from which the created folders are
                        // searched.
                        Guid folderGuid = destItem.Folder.FolderId;

                        Stack<Folder> folderStack = new Stack<Folder>();
                        //先查找第一层子目录
                        IList<Folder> childs = GetChildFolders(folders, folderGuid);
                        foreach (Folder folder in childs)
                        {
                            folderStack.Push(folder);
                        }
                        //深度查找子目录
                        while (folderStack.Count > 0)
                        {
                            Folder currentFolder = folderStack.Pop();
                            // Each popped folder gets its node before its own children are pushed.
                            lstItems.Add(CreateFolderNode(currentFolder));
                            childs = GetChildFolders(folders, currentFolder.Id);
                            foreach (Folder folder in childs)
                            {
                                folderStack.Push(folder);
                            }
                        }
                    }

                    // With no document list the method returns here, so the folder nodes collected
                    // above are not added to the tree either.
                    if (newDocItems == null)
                    {
                        return;
                    }

                    //第一层子文档
                    for (int i = 0; i < newDocItems.Count; ++i)
                    {
                        DocumentLong docItem = newDocItems[i];
                        // Null entries in the returned list are skipped.
                        if (docItem == null)
                        {
                            continue;
                        }

                        // New document nodes are owned by the entity the paste targeted, not by
                        // the source document's owner.
                        DepotItem depotItem = CreateDocumentItemNode(docItem);
                        //所属实体
                        depotItem.EntityOwner = args.Entity.Entity;

                        lstItems.Add(depotItem);
                    }
                }

                // The flag is raised for the bulk add and cleared in finally, so an exception
                // while adding cannot leave it set; BeginUpdate batches the tree changes into one
                // repaint.
                m_ifLoading = true;
                m_lvwList.BeginUpdate();
                try
                {
                    //将第一层新建的子目录和新建的文档放到树上
                    m_lvwList.AddArgsRange(lstItems.ToArray());

                    //设置选择状态
                    m_lvwList.Selection.Clear();
                    // Clearing selection and focus first means only a new node ends up selected.
                    m_lvwList.FocusedNode = null;
                    for (int i = 0; i < lstItems.Count; ++i)
                    {
                        DepotItem newItem = lstItems[i];

                        // New nodes are found by UID; an item that produced no node is skipped.
                        TreeListNode cNode = m_lvwList.FindNodeByKeyID(newItem.UID);
                        if (cNode == null)
                        {
                            continue;
                        }

                        //锁定
                        if (newItem.Document != null)
                        {
                            // A non-empty CheckoutUserId marks the document as checked out, shown
                            // with the Tick state image.
                            if (newItem.Document.CheckoutUserId != Guid.Empty)
                            {
                                cNode.StateImageIndex = ShellIconList.Tick;
                            }
                        }

                        // Only the first item in lstItems gets selection and focus; in the folder
                        // example that is B, before any documents.
                        if (i == 0)
                        {
                            m_lvwList.Selection.Add(cNode);
                            m_lvwList.FocusedNode = cNode;
                        }
                    }
                }
                finally
                {
                    m_lvwList.EndUpdate();
                    m_ifLoading = false;
                }

                // The handlers are called directly after m_ifLoading is cleared, with null event
                // args, so dependent UI refreshes once for the whole batch.
                m_lvwList_SelectionChanged(this, null);
                m_lvwList_FocusedNodeChanged(this, null);
                m_lvwList.Focus();
            }
            catch (System.Exception ex)
            {
                // Any exception from the worker or the tree update is logged and shown with its
                // message under the association-failed caption.
                m_logger.Error("Failed to duplicate items!", ex);
                string caption = "Common.Message.AssociateFailed.Caption";
                PELDEBEXMessageBox.Show(this, ex.Message, LanguageService.GetString(caption),
                                            MessageBoxButtons.OK, MessageBoxIcon.Stop);
            }
        }

        /// <summary>
        /// 创建链接
        /// </summary>
        /// <param name="args"></param>
        private void AssociateLink(AssociateEventArgs args)
        {
            // As for special paste, the relation check is made once and handed to the validator.
            bool isRelation = IsClipBoardDataRelationToCurrentEntity();

            AssociateItem[] items;
            // Linking accepts three payload shapes: a drag item with a document list, a single
            // DepotItem, or a DepotItem array.
            if (args.ItemObj.GetType() == typeof(DepotDocumentDragItem))
            {
                DepotDocumentDragItem info = (DepotDocumentDragItem)args.ItemObj;

                IList<DepotItem> rows = info.DepotDocuments;
                items = new AssociateItem[rows.Count];
                for (int i = 0; i < rows.Count; ++i)
                {
                    // AssociateItem carries the source document, the target entity and the
                    // destination folder, but not the source owner or folder that special paste
                    // records.
                    items[i] = new AssociateItem(rows[i].Document.Name, rows[i].BinaryFilePath,
                                                    rows[i].Document.Size, Guid.Empty,
                                                    args.Entity.Entity,
                                                    rows[i].Document, args.Folder);
                }
            }
            else if (args.ItemObj.GetType() == typeof(DepotItem))
            {
                DepotItem info = (DepotItem)args.ItemObj;

                items = new AssociateItem[]{new AssociateItem(info.Document.Name, info.BinaryFilePath,
                                                       info.Document.Size, Guid.Empty,
                                                       args.Entity.Entity,
                                                       info.Document, args.Folder)};
            }
            else if (args.ItemObj.GetType() == typeof(DepotItem[]))
            {
                // An array payload is converted element by element, the same way as the drag
                // item's list.
                DepotItem[] infos = (DepotItem[])args.ItemObj;

                items = new AssociateItem[infos.Length];
                for (int i = 0; i < infos.Length; ++i)
                {
                    items[i] = new AssociateItem(infos[i].Document.Name, infos[i].BinaryFilePath,
                                                    infos[i].Document.Size, Guid.Empty,
                                                    args.Entity.Entity,
                                                    infos[i].Document, args.Folder);
                }
            }
            else
            {
                // Any other payload type is ignored silently.
                return;
            }

            if (items.Length == 0)
            {
                return;
            }

            // ValidateAssociatedItems returns the subset that may be linked.
            List<AssociateItem> newLst = ValidateAssociatedItems(args, items, isRelation);

            if (newLst.Count == 0)
            {
                return;
            }

            if (newLst.Count != items.Length)
            {
                items = newLst.ToArray();
            }

            //对于链接的文档，全部设为链接模式
            if (items[0].Document != null)
            {
                foreach (var item in items)
                {
                    item.Mode = AssociateMode.Link;
                }
            }

            //“{0}”文档被{1}“{2}”添加到根文件夹“{3}”。
            //{0}个文档已被{1}“{2}”添加到根文件夹“{3}”。
            string message;
            if (items.Length == 1)
            {
                //“{0}”文档被链接{1}“{2}”添加到根文件夹“{3}”。
                message = "Message.Depot.39";
                // Singular text names the file; the plural text below counts the items.
                message = string.Format(LanguageService.GetString(message), items[0].Filename,
                            Entity.GetCurrentEntityName(args.Entity.EntityType, true, false),
                                args.EntityName, args.Folder.Name);
            }
            else
            {
                //{0}个文档被链接{1}“{2}”添加到根文件夹“{3}”。
                message = "Message.Depot.37";
                message = string.Format(LanguageService.GetString(message), items.Length,
                            Entity.GetCurrentEntityName(args.Entity.EntityType, true, false),
                                args.EntityName, args.Folder.Name);
            }

            //添加文档确认
            string confirmCaption = "Message.Depot.60";
            // Link confirmation uses its own caption key, unlike the copy paths.
            if (PELDEBEXMessageBox.Show(this, message, LanguageService.GetString(confirmCaption),
                                        MessageBoxButtons.YesNo,
                                        MessageBoxIcon.Question) != DialogResult.Yes)
            {
                return;
            }

            try
            {
                //创建链接工作线程
                AssociateLinkWorker worker = new AssociateLinkWorker(m_lvwList, m_lastRequest);
                //开始创建链接
                AssociateReturnArgs returnArgs = worker.Run(items, true, true,
                                                                Global.Global.FrmMain);
                // Without a result there is nothing to show.
                if (returnArgs == null)
                {
                    return;
                }

                // New nodes are added only while the targeted entity is still the one shown.
                if (m_lastRequest == null ||
                    m_lastRequest.Entities.Count == 0 ||
                    !args.Entity.Equals(m_lastRequest.Entities[0]))
                {
                    return;
                }

                List<DepotItem> lstItems = new List<DepotItem>();
                if (returnArgs != null)
                {
                    // Linking returns documents only, so no folder walk is needed here.
                    List<DocumentLong> newDocItems = returnArgs.DocumentItems;
                    if (newDocItems == null)
                    {
                        return;
                    }

                    //第一层子文档
                    for (int i = 0; i < newDocItems.Count; ++i)
                    {
                        DocumentLong docItem = newDocItems[i];
                        if (docItem == null)
                        {
                            continue;
                        }

                        // Each linked document becomes a node owned by the target entity.
                        DepotItem depotItem = CreateDocumentItemNode(docItem);
                        //所属实体
                        depotItem.EntityOwner = args.Entity.Entity;

                        lstItems.Add(depotItem);
                    }
                }

                // Same bulk update as special paste, with the flag reset in finally.
                m_ifLoading = true;
                m_lvwList.BeginUpdate();
                try
                {
                    //将新建的文档放到树上
                    m_lvwList.AddArgsRange(lstItems.ToArray());

                    //设置选择状态
                    m_lvwList.Selection.Clear();
                    m_lvwList.FocusedNode = null;
                    for (int i = 0; i < lstItems.Count; ++i)
                    {
                        DepotItem newItem = lstItems[i];

                        // Nodes are located by UID; items without a node are skipped.
                        TreeListNode cNode = m_lvwList.FindNodeByKeyID(newItem.UID);
                        if (cNode == null)
                        {
                            continue;
                        }

                        //锁定
                        if (newItem.Document != null)
                        {
                            // Checked-out documents get the Tick state image.
                            if (newItem.Document.CheckoutUserId != Guid.Empty)
                            {
                                cNode.StateImageIndex = ShellIconList.Tick;
                            }
                        }

                        // The first new document receives selection and focus.
                        if (i == 0)
                        {
                            m_lvwList.Selection.Add(cNode);
                            m_lvwList.FocusedNode = cNode;
                        }
                    }
                }
                finally
                {
                    m_lvwList.EndUpdate();
                    m_ifLoading = false;
                }

                // The handlers run once after loading ends so dependent views reflect the new
                // selection.
                m_lvwList_SelectionChanged(this, null);
                m_lvwList_FocusedNodeChanged(this, null);
                m_lvwList.Focus();
            }
            catch (Exception ex)
            {
                // Failures are logged and reported with the exception text; links created before
                // the failure are not rolled back here.
                m_logger.Error("Failed to duplicate items!", ex);
                string caption = "Common.Message.AssociateFailed.Caption";
                PELDEBEXMessageBox.Show(this, ex.Message, LanguageService.GetString(caption),
                                            MessageBoxButtons.OK, MessageBoxIcon.Stop);
            }
        }
    }
}
