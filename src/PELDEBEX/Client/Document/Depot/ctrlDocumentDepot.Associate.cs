/*
 * Turns dropped or passed-in items (file paths, OLE file drags, an Outlook attachment, depot
 * documents, new emails, faxes, recordings and scans) into AssociateItem records, drops those
 * whose name clashes in the destination folder, settles link or copy mode, asks the user to
 * confirm and hands the batch to AssociateWorker. After the worker returns, it deletes temporary
 * files that lie under the depot path and tells the scan log panel to drop scans that were stored.
 * When the destination entity is the one currently bound, it then adds the new folder and document
 * items to the tree list and selects the first one. Helper methods build folder and document
 * DepotItems by finding each parent node through a UID computed from a folder id. The drop-effect
 * methods report Copy only when the drop target node is a folder.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.IO;
using System.Text;
using System.Windows.Forms;

using DevExpress.XtraBars;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Nodes;

using log4net;

using PELDEBEX.Client.Document.Depot.Components;
using PELDEBEX.Client.Framework;
using PELDEBEX.Client.Framework.Attributes;
using PELDEBEX.Client.Framework.Documents.DocumentDepot;
using PELDEBEX.Client.Framework.Documents.DocumentDepot.DragItems;
using PELDEBEX.Client.Framework.Documents.DocumentDepot.EventArgs;
using PELDEBEX.Client.Framework.Documents.DocumentDepot.Types;
using PELDEBEX.Client.Framework.DragDrop;
using PELDEBEX.Client.Framework.Email.Action.EventArgs;
using PELDEBEX.Client.Framework.Fax.Action.EventArgs;
using PELDEBEX.Client.Framework.Main.BusinessPanel.EventArgs;
using static PELDEBEX.Client.Framework.ModuleInfoCollection;
using PELDEBEX.Client.Framework.Recording.Action.EventArgs;
using PELDEBEX.Client.Framework.Scan.LogPanel.EventArgs;
using PELDEBEX.Client.Framework.Windows.DragItems;
using PELDEBEX.Client.Global;
using PELDEBEX.Client.Icon;
using PELDEBEX.Client.Language;
using PELDEBEX.Library.BaseTreeList;
using PELDEBEX.Library.ClientLibrary;
using PELDEBEX.Library.CommonLibrary;
using PELDEBEX.Utils.Common;
using PELDEBEX.Library.FormLibrary;
using PELDEBEX.ServerCluster.Common;
using PELDEBEX.ServerCluster.Document;
using PELDEBEX.Client.DragDrop;


namespace PELDEBEX.Client.Document.Depot
{
    public sealed partial class ctrlDocumentDepot : BaseUserControl, ITreeListHost<DepotItem>
    {
        #region Events

        /// <summary>
        /// Runs in four stages: build items from args.ItemObj, filter out name clashes, settle mode
        /// and confirmation, then run the worker and refresh the tree. Every stage can end early
        /// with a plain return, and nothing is sent to the worker until the user has passed every
        /// dialog.
        /// </summary>
        private void Associate(AssociateEventArgs args)
        {
            // The outer handler only logs, so a failure while building or validating items shows
            // the user nothing; only failures inside the inner try below produce an error dialog.
            try
            {
                // When this is true, name clashes are not rejected, the link/copy dialog is
                // skipped and every file is renamed to a free name before upload.
                bool ifCopy = IsClipBoardDataRelationToCurrentEntity();

                //
                // create all AssociateItem
                //
                AssociateItem[] associateItemArr = new AssociateItem[0];
                // Branches compare exact runtime types, so a subclass of any listed type matches
                // none of them; the array stays empty and the method returns at the empty check
                // below.
                if (args.ItemObj.GetType() == typeof(OleFileDragItem))
                {
                    OleFileDragItem oleFileDragItem = (OleFileDragItem)args.ItemObj;
                    // Each dropped path becomes one item named by Path.GetFileName, so
                    // "C:\in\a.pdf" is stored as "a.pdf"; folder paths are told apart later by
                    // Disk.IsFolder.
                    string[] fileArr = (string[])oleFileDragItem.Data;

                    associateItemArr = new AssociateItem[fileArr.Length];
                    for (int i = 0; i < fileArr.Length; i++)
                    {
                        // Items built from disk paths carry no Document, so the link/copy dialog
                        // further down never appears for them.
                        associateItemArr[i] =
                            new AssociateItem
                                (Path.GetFileName(fileArr[i]), fileArr[i], Int64.MinValue, Guid.Empty, args.Entity.Entity, args.Folder);
                    }
                }
                else if (args.ItemObj.GetType() == typeof(string[]))
                {
                    // Same handling as the OLE branch, for a path array passed in directly.
                    string[] fileArr = (string[])args.ItemObj;
                    associateItemArr = new AssociateItem[fileArr.Length];
                    for (int i = 0; i < fileArr.Length; i++)
                    {
                        associateItemArr[i] =
                            new AssociateItem
                                (Path.GetFileName(fileArr[i]), fileArr[i], Int64.MinValue, Guid.Empty, args.Entity.Entity, args.Folder);
                    }
                }
                else if (args.ItemObj.GetType() == typeof(OutlookAttachmentDragItem))
                {
                    OutlookAttachmentDragItem outlookAttachemntDragItem = (OutlookAttachmentDragItem)args.ItemObj;
                    OutlookAttachment outlookAttachment = (OutlookAttachment)outlookAttachemntDragItem.Data;

                    // Only the first name reported by the attachment is used, so a single item is
                    // produced even if more names are present.
                    string tempFileFullPath = string.Format("{0}{1}{2}", PELDEBEX.Library.ClientLibrary.Disk.GetTempFolder(Global.Global.TempPath), Path.DirectorySeparatorChar, outlookAttachment.getNames()[0]);
                    // The attachment is written to disk first so the worker can read it from a
                    // normal file path like any other dropped file.
                    outlookAttachment.saveAttachment(outlookAttachment.getNames()[0], tempFileFullPath);

                    associateItemArr = new AssociateItem[1];
                    associateItemArr[0] =
                        new AssociateItem
                            (outlookAttachment.getNames()[0], tempFileFullPath, Int64.MinValue, Guid.Empty, args.Entity.Entity, args.Folder);
                }
                else if (args.ItemObj.GetType() == typeof(DepotDocumentDragItem))
                {
                    // Items from the depot keep their existing Document, and that is what later
                    // enables the link/copy choice.
                    DepotDocumentDragItem depotDocumentDragItem = (DepotDocumentDragItem)args.ItemObj;

                    IList<DepotItem> lst = depotDocumentDragItem.DepotDocuments;
                    associateItemArr = new AssociateItem[lst.Count];
                    for (int i = 0; i < lst.Count; i++)
                        associateItemArr[i] =
                            new AssociateItem
                                (lst[i].Document.Name, lst[i].BinaryFilePath,
                                lst[i].Document.Size,
                                Guid.Empty, args.Entity.Entity, lst[i].Document, args.Folder);
                }
                else if (args.ItemObj.GetType() == typeof(DepotItem))
                {
                    // A single depot item produces a one-element batch with the same fields as the
                    // multi-item branch.
                    DepotItem depotItem = (DepotItem)args.ItemObj;
                    associateItemArr = new AssociateItem[]
                                           {
                                                 new AssociateItem
                                                        (depotItem.Document.Name, depotItem.BinaryFilePath,
                                                         depotItem.Document.Size,
                                                         Guid.Empty, args.Entity.Entity, depotItem.Document, args.Folder)
                                           };
                }
                else if (args.ItemObj.GetType() == typeof(DepotItem[]))
                {
                    // An array of depot items is handled the same way as the drag-item list, one
                    // item each.
                    DepotItem[] depotItemList = (DepotItem[])args.ItemObj;
                    associateItemArr = new AssociateItem[depotItemList.Length];
                    for (int i = 0; i < depotItemList.Length; i++)
                        associateItemArr[i] =
                            new AssociateItem(depotItemList[i].Document.Name, depotItemList[i].BinaryFilePath,
                                depotItemList[i].Document.Size,
                                Guid.Empty, args.Entity.Entity, depotItemList[i].Document, args.Folder);
                }
                else if (args.ItemObj.GetType() == typeof(NewEmailEventArgs[]))
                {
                    NewEmailEventArgs[] newEmailEventArgsArr = (NewEmailEventArgs[])args.ItemObj;
                    associateItemArr = new AssociateItem[newEmailEventArgsArr.Length];
                    for (int i = 0; i < newEmailEventArgsArr.Length; i++)
                    {
                        // The file name is the formatted subject plus ".eml"; the email's size and
                        // binary file id go with it, so the item refers to stored content rather
                        // than only a path.
                        associateItemArr[i] =
                            new AssociateItem
                                (Format.FormatSubject(newEmailEventArgsArr[i].Email.Subject, newEmailEventArgsArr[i].Email.Size, true) + ".eml",
                                newEmailEventArgsArr[i].BinaryFilePath, newEmailEventArgsArr[i].Email.Size,
                                newEmailEventArgsArr[i].Email.BinaryFileId,
                                args.Entity.Entity, args.Folder);
                    }
                }
                else if (args.ItemObj.GetType() == typeof(NewFaxEventArgs[]))
                {
                    NewFaxEventArgs[] newFaxEventArgsArr = (NewFaxEventArgs[])args.ItemObj;
                    associateItemArr = new AssociateItem[newFaxEventArgsArr.Length];
                    for (int i = 0; i < newFaxEventArgsArr.Length; i++)
                    {
                        // Faxes are named from their subject plus ".tif" and carry the fax's size
                        // and binary file id.
                        associateItemArr[i] =
                            new AssociateItem
                                (newFaxEventArgsArr[i].Fax.Subject + ".tif",
                                newFaxEventArgsArr[i].BinaryFilePath, newFaxEventArgsArr[i].Fax.Size,
                                newFaxEventArgsArr[i].Fax.BinaryFileId, args.Entity.Entity, args.Folder);
                    }
                }
                else if (args.ItemObj.GetType() == typeof(NewRecordingEventArgs[]))
                {
                    NewRecordingEventArgs[] newRecordingEventArgsArr = (NewRecordingEventArgs[])args.ItemObj;
                    associateItemArr = new AssociateItem[newRecordingEventArgsArr.Length];
                    for (int i = 0; i < newRecordingEventArgsArr.Length; i++)
                    {
                        // Recordings are named from their name plus ".wma" and carry the
                        // recording's size and binary file id.
                        associateItemArr[i] =
                            new AssociateItem
                                (
                                newRecordingEventArgsArr[i].Recording.Name + ".wma",
                                newRecordingEventArgsArr[i].BinaryFilePath, newRecordingEventArgsArr[i].Recording.Size,
                                newRecordingEventArgsArr[i].Recording.BinaryFileId, args.Entity.Entity, args.Folder);
                    }
                }
                else if (args.ItemObj.GetType() == typeof(NewScanEventArgs[]))
                {
                    NewScanEventArgs[] newScanEventArgsArr = (NewScanEventArgs[])args.ItemObj;
                    associateItemArr = new AssociateItem[newScanEventArgsArr.Length];
                    for (int i = 0; i < newScanEventArgsArr.Length; i++)
                    {
                        // Base name comes from the scan's own file name and extension from the
                        // stored file: Scan.FileName "invoice.pdf" with BinaryFilePath "...\x.tif"
                        // gives "invoice.tif".
                        string fileName = string.Format("{0}{1}", Path.GetFileNameWithoutExtension(newScanEventArgsArr[i].Scan.FileName),
                                                          Path.GetExtension(newScanEventArgsArr[i].BinaryFilePath));

                        // Size is read from disk; if the scan file is missing, FileInfo.Length
                        // throws and the outer handler only logs it.
                        long size = new FileInfo(newScanEventArgsArr[i].BinaryFilePath).Length;

                        associateItemArr[i] =
                            new AssociateItem
                                (fileName, newScanEventArgsArr[i].BinaryFilePath, size, newScanEventArgsArr[i].Scan.BinaryFileId, args.Entity.Entity, args.Folder);
                    }
                }

                // Reached with an empty array when the type matched no branch or the source array
                // was empty; nothing is shown to the user.
                if (associateItemArr.Length == 0)
                    return;

                //
                // create some temp variable used to valid files.
                //
                string message;
                // Holds the items that pass the checks; a rejected item gets its own warning and
                // is skipped, so one clash does not cancel the rest of the batch.
                List<AssociateItem> list = new List<AssociateItem>();

                //
                // find out all items that do not exist in current folder.
                //
                foreach (AssociateItem associateItem in associateItemArr)
                {
                    // if the item is folder
                    if (PELDEBEX.Library.CommonLibrary.Disk.IsFolder(associateItem.Path))
                    {
                        // A path that resolves to no folder name is rejected with a warning rather
                        // than creating an unnamed folder.
                        string folderName = PELDEBEX.Library.CommonLibrary.Disk.GetFolderName(associateItem.Path);

                        if (folderName == string.Empty)
                        {
                            message = string.Format(LanguageService.GetString("Message.Depot.35"), associateItem.Path);
                            PELDEBEXMessageBox.Show(message, LanguageService.GetString("Message.Depot.36"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            continue;
                        }
                        else
                        {
                            // A folder whose name already exists under the destination node is
                            // always rejected, whatever the copy flag says.
                            if (IsItemExists(args.DestNode, DepotItemType.Folder, string.Empty, string.Empty, folderName))
                            {
                                message = string.Format(LanguageService.GetString("Message.Depot.05"), folderName);
                                PELDEBEXMessageBox.Show(message, LanguageService.GetString("Message.Depot.06"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                continue;
                            }
                        }
                    }
                    else
                    {
                        // The document check is given both the full file name and the name without
                        // extension; IsItemExists decides how each is compared.
                        string filename = Path.GetFileNameWithoutExtension(associateItem.Filename);

                        bool ifExists = IsItemExists(args.DestNode, DepotItemType.Document, string.Empty, associateItem.Filename, filename);

                        // Clashing documents are only rejected when the copy flag is false; with
                        // it set they stay in the batch and get a fresh name further down.
                        if ((!ifCopy) && ifExists)
                        {
                            message = string.Format(LanguageService.GetString("Message.Depot.29"), associateItem.Filename);
                            PELDEBEXMessageBox.Show(message, LanguageService.GetString("Message.Depot.30"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            continue;
                        }
                    }

                    // Every accepted item starts as Copy; only the drop-option dialog can switch
                    // the batch to Link.
                    associateItem.Mode = AssociateMode.Copy;
                    list.Add(associateItem);
                }

                //
                // if no item left to copy, then quit.
                //
                if (list.Count == 0)
                    return;

                //
                // some item can not be not copy.
                // reassign the valid items to associateItemArr
                //
                if (list.Count != associateItemArr.Length)
                    associateItemArr = list.ToArray();

                //
                // popup a window to ask user to choose drag mode.
                //
                if (associateItemArr[0].Document != null)
                {
                    // Only the first item's Document decides whether the mode question applies,
                    // and the chosen mode is then applied to the whole batch.
                    if (ifCopy)
                    {
                        foreach (AssociateItem associateItem in associateItemArr)
                        {
                            associateItem.Mode = AssociateMode.Copy;
                        }
                    }
                    else
                    {
                        // Cancel aborts the whole operation; any choice other than Link leaves the
                        // items as Copy.
                        using (frmDropOption frm = new frmDropOption())
                        {
                            if (frm.ShowDialog(this) == DialogResult.Cancel)
                                return;

                            if (frm.Mode == AssociateMode.Link)
                            {
                                foreach (AssociateItem associateItem in associateItemArr)
                                {
                                    associateItem.Mode = AssociateMode.Link;
                                }
                            }
                        }
                    }
                }

                //
                // confirm to user
                //
                if (!args.IfSkipConfirm)
                {
                    //
                    // construct confirm message
                    //
                    if (associateItemArr.Length == 1)
                    {
                        // Four messages cover single versus multiple items and copy versus link.
                        // All take the same arguments: file name or item count, entity type name,
                        // entity name and destination folder name.
                        if (associateItemArr[0].Mode == AssociateMode.Copy)
                        {
                            message = string.Format
                                (LanguageService.GetString("Message.Depot.38"), associateItemArr[0].Filename,
                                 Entity.GetCurrentEntityName(args.Entity.EntityType, true, false),
                                 args.EntityName, args.Folder.Name);
                        }
                        else
                        {
                            message = string.Format
                                (LanguageService.GetString("Message.Depot.39"), associateItemArr[0].Filename,
                                    Entity.GetCurrentEntityName(args.Entity.EntityType, true, false),
                                    args.EntityName, args.Folder.Name);
                        }
                    }
                    else
                    {
                        if (associateItemArr[0].Mode == AssociateMode.Copy)
                        {
                            message = string.Format
                                (LanguageService.GetString("Message.Depot.07"), associateItemArr.Length,
                                    Entity.GetCurrentEntityName(args.Entity.EntityType, true, false),
                                 args.EntityName, args.Folder.Name);
                        }
                        else
                        {
                            message = string.Format
                                (LanguageService.GetString("Message.Depot.37"), associateItemArr.Length,
                                    Entity.GetCurrentEntityName(args.Entity.EntityType, true, false),
                                 args.EntityName, args.Folder.Name);
                        }
                    }

                    //
                    // show upload or copy to depot confirm dialog
                    //
                    string title = associateItemArr[0].Mode == AssociateMode.Copy ? LanguageService.GetString("Message.Depot.40") : LanguageService.GetString("Common.Message.15");
                    // The title also follows the first item's mode; any answer other than Yes ends
                    // the operation before anything is uploaded.
                    if (PELDEBEXMessageBox.Show(this, message, title, MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
                        return;
                }

                //
                // check files under same path, if exists,rename it.
                //
                if (ifCopy)
                {
                    // Each file gets a name that is free in the destination folder; for depot
                    // items the Document name is kept in step, so both carry the renamed value.
                    foreach (AssociateItem associateItem in associateItemArr)
                    {
                        associateItem.Filename = GenerateNewFileName(args.DestNode, DepotItemType.Document, string.Empty, associateItem.Filename);
                        // Plain files, attachments, emails, faxes, recordings and scans carry no
                        // Document; the worker uploads them under Filename.
                        if (associateItem.Document != null)
                            associateItem.Document.Name = associateItem.Filename;
                    }
                }

                // Errors from the worker or from the tree refresh are logged and shown in an error
                // dialog with the exception text.
                try
                {
                    // The worker is given the tree list and the current request along with the
                    // items.
                    AssociateWorker associateWorker = new AssociateWorker(m_lvwList, m_lastRequest);
                    AssociateReturnArgs returnArgs = associateWorker.Run(associateItemArr, true, true, Global.Global.FrmMain);

                    #region Clean up temporary files

                    // A null result ends the operation with no cleanup and no tree changes.
                    if (returnArgs == null)
                        return;

                    foreach (DocumentLong documentLong in returnArgs.DocumentItems)
                    {
                        // The depot path is normalised to end in exactly one separator, so the
                        // prefix test matches only files inside it: "C:\Depot" becomes
                        // "C:\Depot\", which "C:\Depot2\x" does not start with. The comparison is
                        // case-sensitive.
                        string myDepotFullPath = Path.GetFullPath(Global.Global.MyDepotPath).TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar;
                        string tempFullPath = Path.GetFullPath(documentLong.TempLoc);
                        if (tempFullPath.StartsWith(myDepotFullPath))
                        {
                            // Files outside the depot path are left alone; a failed delete is
                            // logged and the loop goes on to the next document.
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

                    // A scan counts as stored when its BinaryFilePath string equals a returned
                    // TempLoc exactly; the break raises the removal event at most once per scan.
                    if (args.ItemObj.GetType() == typeof(NewScanEventArgs[]))
                    {
                        NewScanEventArgs[] newScanEventArgsArr = (NewScanEventArgs[])args.ItemObj;

                        foreach (NewScanEventArgs newScanEventArgs in newScanEventArgsArr)
                        {
                            foreach (DocumentLong documentLong in returnArgs.DocumentItems)
                            {
                                if (newScanEventArgs.BinaryFilePath == documentLong.TempLoc)
                                {
                                    DefaultModule.RaiseSupportedEvent("Scan.LogPanel.EventKeys.RemoveFileScan", this, new RemoveScanArgs(newScanEventArgs.Scan.Id));
                                    break;
                                }
                            }
                        }
                    }

                    #endregion

                    //
                    // if the destination entity is not the entity that is now binding.
                    // then should not update items.
                    //
                    if (m_lastRequest == null)
                        return;

                    // The tree is only updated when a request is bound and the destination entity
                    // equals its first entity; otherwise the upload stands but this view is left
                    // unchanged.
                    if (m_lastRequest.Entities.Count == 0)
                        return;

                    if (!args.Entity.Equals(m_lastRequest.Entities[0]))
                        return;

                    //
                    // create necessary tree node.
                    //
                    List<DepotItem> lvwItemList = new List<DepotItem>();
                    if (returnArgs != null)
                    {
                        List<Folder> folderList = returnArgs.Folders;
                        List<DocumentLong> documentLongList = returnArgs.DocumentItems;

                        #region new folder

                        // Builds new folder items depth-first from the destination folder. If the
                        // destination D has child A and A has child B, A is pushed, then popped
                        // and added, then B is pushed, popped and added. Parents are always placed
                        // before their children, which CreateFolderNode needs because it looks up
                        // the parent node by UID. Folders not reachable from the destination
                        // folder are not added.
                        if (folderList != null && folderList.Count > 0)
                        {
                            // The top level is matched on the destination's FolderId, while deeper
                            // levels are matched on each returned folder's Id.
                            DepotItem parentItem = m_lvwList.FindArgs(args.DestNode);
                            Guid parentId = parentItem.Folder.FolderId;

                            Stack<Folder> folderStack = new Stack<Folder>();

                            IList<Folder> childFolderList = GetChildFolders(folderList, parentId);
                            foreach (Folder folder in childFolderList)
                                folderStack.Push(folder);

                            while (folderStack.Count > 0)
                            {
                                Folder folder = folderStack.Pop();
                                lvwItemList.Add(CreateFolderNode(folder));

                                childFolderList = GetChildFolders(folderList, folder.Id);
                                foreach (Folder item in childFolderList)
                                    folderStack.Push(item);
                            }
                        }

                        #endregion

                        #region new item

                        // Without a document list the method returns before the bulk insert and
                        // selection step below.
                        if (documentLongList == null)
                            return;

                        for (int i = 0; i < documentLongList.Count; i++)
                        {
                            DocumentLong documentLong = documentLongList[i];
                            // Null entries in the returned list are skipped.
                            if (documentLong == null)
                                continue;

                            // The owner set from the parent folder inside CreateDocumentItemNode
                            // is replaced with the destination entity.
                            DepotItem item = CreateDocumentItemNode(documentLong);
                            item.EntityOwner = args.Entity.Entity;
                            lvwItemList.Add(item);
                        }

                        #endregion
                    }

                    // The loading flag is held for the whole bulk insert and cleared in the
                    // finally block, even if insertion throws.
                    m_ifLoading = true;

                    // BeginUpdate is paired with EndUpdate in the finally block, so the list is
                    // never left in update mode.
                    m_lvwList.BeginUpdate();
                    try
                    {
                        m_lvwList.AddArgsRange(lvwItemList.ToArray());
                        m_lvwList.Selection.Clear();
                        m_lvwList.FocusedNode = null;

                        for (int i = 0; i < lvwItemList.Count; i++)
                        {
                            DepotItem item = lvwItemList[i];
                            // Nodes are found by item UID after the range insert; any item whose
                            // node is not found gets no state image and no selection.
                            TreeListNode node = m_lvwList.FindNodeByKeyID(item.UID);

                            if (node == null)
                                continue;
                            // Documents with a non-empty checkout user id get the Tick state
                            // image.
                            if (item.Document != null && item.Document.CheckoutUserId != Guid.Empty)
                                node.StateImageIndex = ShellIconList.Tick;

                            // Only the first item in the list is selected and focused: the first
                            // new folder if there is one, otherwise the first document. If its
                            // node is not found, nothing is selected.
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

                    // The handlers are called directly with null event args after the loading flag
                    // is cleared, so their logic runs against the final selection.
                    m_lvwList_SelectionChanged(this, null);
                    m_lvwList_FocusedNodeChanged(this, null);

                    m_lvwList.Focus();
                }
                catch (Exception ex)
                {
                    m_logger.Error("Failed to associate items!", ex);
                    string messageTitle = LanguageService.GetString("Common.Message.AssociateFailed.Caption");
                    PELDEBEXMessageBox.Show(this, ex.Message, messageTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
            catch (Exception exception)
            {
                // The failure is logged twice: once as text with the stack trace and once with the
                // exception object.
                m_logger.Error("Exception in Associate: " + exception.Message + "\n" + exception.StackTrace);
                m_logger.Error("Exception in Associate: ", exception);
            }
        }

        /// <summary>
        /// create a folder tree node.
        /// </summary>
        /// <param name="folder">The folder.</param>
        /// <returns></returns>
        private DepotItem CreateFolderNode(Folder folder)
        {
            // The parent node is found by a UID computed from ParentId, so the parent folder must
            // already be in the tree when this is called.
            string parentFolderUID = GetFolderItemUID(folder.ParentId);
            TreeListNode parentNode = m_lvwList.FindNode(parentFolderUID);
            return CreateFolderNode(parentNode, folder);
        }

        private DepotItem CreateFolderNode(TreeListNode parentNode, Folder folder)
        {
            // The new folder item takes its owner and parent link from the parent node's item and
            // is added to the tree at once, so its own children can find it by UID.
            DepotItem parentItem = m_lvwList.FindArgs(parentNode);

            DepotItem depotItem = new DepotItem();
            depotItem.Type = DepotItemType.Folder;
            depotItem.Folder = new FolderShort(folder) { };

            depotItem.EntityOwner = parentItem.EntityOwner;
            depotItem.ParentID = parentItem.UID;
            depotItem.ImageIndex = ShellIconList.Folder;

            m_lvwList.AddArgs(depotItem);
            return depotItem;
        }

        /// <summary>
        /// Builds a throwaway folder item holding only its type and folder id, so that its UID can
        /// be used as a lookup key for the real folder node. The lookups in this file assume a
        /// folder's UID depends only on these two fields.
        /// </summary>
        private static string GetFolderItemUID(Guid folderId)
        {
            DepotItem depotItem = new DepotItem();
            depotItem.Type = DepotItemType.Folder;
            depotItem.Folder = new FolderShort() { FolderId = folderId };

            return depotItem.UID;
        }

        /// <summary>
        /// create a document tree node.
        /// </summary>
        /// <param name="documentLong">The document.</param>
        /// <returns></returns>
        private DepotItem CreateDocumentItemNode(DocumentLong documentLong)
        {
            // Unlike the folder version, this does not add the item to the tree; the caller adds
            // it with the rest in one range insert. The icon index comes from the document name,
            // and the parent is the node of the document's FolderShort.
            DepotItem depotItem = new DepotItem();
            depotItem.Type = DepotItemType.Document;
            depotItem.Folder = documentLong.FolderShort;
            depotItem.Document = documentLong.Document;
            depotItem.ImageIndex = m_shellIconList.AddIcon(documentLong.Document.Name);

            string parentFolderUID = GetFolderItemUID(depotItem.Folder.FolderId);

            TreeListNode parentNode = m_lvwList.FindNode(parentFolderUID);
            DepotItem parentFolder = m_lvwList.FindArgs(parentNode);
      
            depotItem.ParentID = parentFolder.UID;
            depotItem.EntityOwner = parentFolder.EntityOwner;

            return depotItem;
        }

        /// <summary>
        /// Does a linear scan that keeps input order, so building the whole folder tree costs one
        /// full pass per visited folder. Because the results are pushed onto a stack, the last
        /// child is popped and added first.
        /// </summary>
        private static IList<Folder> GetChildFolders(IEnumerable<Folder> folderList, Guid parentId)
        {
            List<Folder> returnValue = new List<Folder>();

            foreach (Folder item in folderList)
            {
                if (item.ParentId == parentId)
                    returnValue.Add(item);
            }

            return returnValue;
        }

        #endregion

        #region Drag & Drop

        //---------------------------------------------------------
        // Drag&Drop
        //---------------------------------------------------------

        private AssociateEventArgs ConstructAssociateArgs(object obj, IBaseParam param)
        {
            // The entity and entity name come from the first entity of the current request. The
            // folder is that of the target node's item, or null when the drop has no target node;
            // the skip-confirm flag is not set here.
            TreeListNode node = ((TreeListParam)param).DestItem;

            AssociateEventArgs args =
                new AssociateEventArgs(obj, m_lastRequest.Entities[0], m_lastRequest.Entities[0].ToString(),
                                       node == null ? null : m_lvwList.FindArgs(node).Folder, node);
            return args;
        }

        /// <summary>
        /// Returns None when the parameter holds no items, and Copy only when the target node
        /// exists and is a folder item; the other drop-effect methods here follow the same rule.
        /// </summary>
        private DragDropEffects DropEmailEffect(object obj, IBaseParam param)
        {
            TreeListParam treeListParam = (TreeListParam)param;

            if (treeListParam.Count == 0)
                return DragDropEffects.None;

            TreeListNode node = treeListParam.DestItem;
            bool isItemAssociable = false;

            if (node != null)
            {
                DepotItem item = m_lvwList.FindArgs(node);
                isItemAssociable = item.Type == DepotItemType.Folder;
            }

            if (isItemAssociable)
                return DragDropEffects.Copy;
            else
                return DragDropEffects.None;
        }
        /// <summary>
        /// Shared rule for general drops, also used by the calendar drop: no items or no folder
        /// target gives None, and a folder target gives Copy.
        /// </summary>
        private DragDropEffects DropEffect(object obj, IBaseParam param)
        {
            TreeListParam treeListParam = (TreeListParam)param;

            if (treeListParam.Count == 0)
                return DragDropEffects.None;

            TreeListNode node = treeListParam.DestItem;
            bool isItemAssociable = false;

            if (node != null)
            {
                DepotItem item = m_lvwList.FindArgs(node);
                isItemAssociable = item.Type == DepotItemType.Folder;
            }

            if (isItemAssociable)
                return DragDropEffects.Copy;
            else
                return DragDropEffects.None;
        }

        /// <summary>
        /// Calendar drops use exactly the general rule.
        /// </summary>
        private DragDropEffects DropCalendarEffect(object obj, IBaseParam param)
        {
            return DropEffect(obj, param);
        }

        /// <summary>
        /// Recording drops are accepted only on a folder node, with Copy as the only effect
        /// offered.
        /// </summary>
        private DragDropEffects DropRecordingEffect(object obj, IBaseParam param)
        {
            TreeListParam treeListParam = (TreeListParam)param;

            if (treeListParam.Count == 0)
                return DragDropEffects.None;

            TreeListNode node = treeListParam.DestItem;
            bool isItemAssociable = false;

            if (node != null)
            {
                DepotItem item = m_lvwList.FindArgs(node);
                isItemAssociable = item.Type == DepotItemType.Folder;
            }

            if (isItemAssociable)
                return DragDropEffects.Copy;
            else
                return DragDropEffects.None;
        }

        /// <summary>
        /// File-transfer drops follow the same rule: Copy onto a folder node, None everywhere else.
        /// </summary>
        private DragDropEffects DropFileTransferEffect(object obj, IBaseParam param)
        {
            TreeListParam treeListParam = (TreeListParam)param;

            if (treeListParam.Count == 0)
                return DragDropEffects.None;

            TreeListNode node = treeListParam.DestItem;
            bool isItemAssociable = false;

            if (node != null)
            {
                DepotItem item = m_lvwList.FindArgs(node);
                isItemAssociable = item.Type == DepotItemType.Folder;
            }

            if (isItemAssociable)
                return DragDropEffects.Copy;
            else
                return DragDropEffects.None;
        }

        /// <summary>
        /// OLE file drops follow the same rule: Copy onto a folder node, None everywhere else.
        /// </summary>
        private DragDropEffects DropOleFileEffect(object obj, IBaseParam param)
        {
            TreeListParam treeListParam = (TreeListParam)param;

            if (treeListParam.Count == 0)
                return DragDropEffects.None;

            TreeListNode node = treeListParam.DestItem;
            bool isItemAssociable = false;

            if (node != null)
            {
                DepotItem item = m_lvwList.FindArgs(node);
                isItemAssociable = item.Type == DepotItemType.Folder;
            }

            if (isItemAssociable)
                return DragDropEffects.Copy;
            else
                return DragDropEffects.None;
        }
        /// <summary>
        /// Returns early on a missing target node or a non-folder item, with the same results as
        /// the other drop-effect methods.
        /// </summary>
        private DragDropEffects DropDocumentDepotEffect(object obj, IBaseParam param)
        {
            TreeListParam treeListParam = (TreeListParam)param;

            if (treeListParam.Count == 0)
                return DragDropEffects.None;

            TreeListNode node = treeListParam.DestItem;

            if (node == null)
                return DragDropEffects.None;

            DepotItem item = m_lvwList.FindArgs(node);

            if (item.Type != DepotItemType.Folder)
                return DragDropEffects.None;

            return DragDropEffects.Copy;
        }

        /// <summary>
        /// Fax drops are accepted only on a folder node, with Copy as the only effect offered.
        /// </summary>
        private DragDropEffects DropFaxEffect(object obj, IBaseParam param)
        {
            TreeListParam treeListParam = (TreeListParam)param;

            if (treeListParam.Count == 0)
                return DragDropEffects.None;

            TreeListNode node = treeListParam.DestItem;
            bool isItemAssociable = false;

            if (node != null)
            {
                DepotItem item = m_lvwList.FindArgs(node);
                isItemAssociable = item.Type == DepotItemType.Folder;
            }

            if (isItemAssociable)
                return DragDropEffects.Copy;
            else
                return DragDropEffects.None;
        }

        #endregion
    }
}
