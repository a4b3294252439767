/*
 * Turns a dropped or pasted object into association items, uploads them to the current entity and
 * shows the new folders and documents in the depot tree. AssociateDroppedItems carries the whole
 * flow: it converts the payload into AssociateItem objects and drops items with empty folder names
 * or clashing names. It then settles copy or link mode and asks the user to confirm, or renames
 * the items instead. Finally it uploads through AssociateUploadWorker, deletes temporary copies
 * under the depot path, raises scan removal events and inserts the results into TreeList.
 * PrepareCopyItems and PrepareAssociatedFileItems run the same per-item filter on their own. The
 * code shares the entityArgs, TreeList, isUpdating and logger members of the control.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using AssociateWorkers;
using DevExpress.XtraTreeList.Nodes;
using DocumentCaching;
using Documents.Depot.Association;
using Microsoft.Extensions.Logging;
using PELDEBEX.Client.DragDrop;
using PELDEBEX.Client.Framework;
using PELDEBEX.Client.Framework.Attributes;
using PELDEBEX.Client.Framework.Documents.DocumentDepot.EventArgs;
using PELDEBEX.Client.Framework.Documents.DocumentDepot.Types;
using PELDEBEX.Client.Framework.DragDrop;
using PELDEBEX.Client.Framework.Email.Action.EventArgs;
using static PELDEBEX.Client.Framework.ModuleInfoCollection;
using PELDEBEX.Client.Framework.Scan.LogPanel.EventArgs;
using PELDEBEX.Client.Framework.Windows.DragItems;
using PELDEBEX.Client.Icon;
using PELDEBEX.Client.Language;
using PELDEBEX.Library.BaseTreeList;
using PELDEBEX.Library.FormLibrary;
using PELDEBEX.ServerCluster.Document;
using PELDEBEX.ServerCluster.License;
using PELDEBEX.ServerCluster.Object;
using PELDEBEX.Utils.Common;

namespace PELDEBEX.Client.Document.Depot
{
    public sealed partial class CtrlDocumentDepot : BaseUserControl, ITreeListHost<DepotItem>
    {
        /// <summary>
        /// Filters items against the destination node. A folder path is skipped, after a warning,
        /// when its folder name is empty or a folder of that name already exists under e.DestNode.
        /// A file is skipped for a name clash only when isPaste is false, so a paste keeps clashing
        /// files. Every kept item is switched to Copy mode in place, and the items go into a new
        /// list in input order. Empty input gives an empty list.
        /// </summary>
        private List<AssociateItem> PrepareCopyItems(AssociateEventArgs e, AssociateItem[] items, bool isPaste)
        {
            List<AssociateItem> result = new List<AssociateItem>();
            foreach (AssociateItem item in items)
            {
                if (Disk.IsFolder(item.Path))
                {
                    string folderName = Disk.GetFolderName(item.Path);
                    if (folderName == string.Empty)
                    {
                        // The warning text is formatted with the full item path, so the user sees
                        // which folder had no usable name.
                        PELDEBEXMessageBox.Show(string.Format(LanguageService.GetString(StringResources.StringTable.GetString(10856)), item.Path), LanguageService.GetString(StringResources.StringTable.GetString(10892)), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                        continue;
                    }
                    if (Exist(e.DestNode, DepotItemType.Folder, string.Empty, string.Empty, folderName))
                    {
                        PELDEBEXMessageBox.Show(LanguageService.GetString(StringResources.StringTable.GetString(10928), new object[] { folderName }), LanguageService.GetString(StringResources.StringTable.GetString(11018)), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                        continue;
                    }
                }
                else
                {
                    string name = Path.GetFileNameWithoutExtension(item.Filename);
                    // The clash test runs for every file, but its result only matters outside a
                    // paste.
                    bool exists = Exist(e.DestNode, DepotItemType.File, string.Empty, item.Filename, name);
                    if (!isPaste && exists)
                    {
                        PELDEBEXMessageBox.Show(string.Format(LanguageService.GetString(StringResources.StringTable.GetString(11114)), item.Filename), LanguageService.GetString(StringResources.StringTable.GetString(11200)), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                        continue;
                    }
                }
                // Overwrites whatever mode the item arrived with; link mode can only be set later
                // by the caller.
                item.Mode = AssociateMode.Copy;
                result.Add(item);
            }
            return result;
        }

        /// <summary>
        /// Same filter as PrepareCopyItems, applied to AssociatedFileItem. The one difference is
        /// that the empty-folder-name warning here is not formatted with the path.
        /// </summary>
        private List<AssociatedFileItem> PrepareAssociatedFileItems(AssociateEventArgs e, AssociatedFileItem[] items, bool isPaste)
        {
            List<AssociatedFileItem> result = new List<AssociatedFileItem>();
            foreach (AssociatedFileItem item in items)
            {
                if (Disk.IsFolder(item.Path))
                {
                    string folderName = Disk.GetFolderName(item.Path);
                    if (folderName == string.Empty)
                    {
                        PELDEBEXMessageBox.Show(LanguageService.GetString(StringResources.StringTable.GetString(11292)), LanguageService.GetString(StringResources.StringTable.GetString(11380)), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                        continue;
                    }
                    if (Exist(e.DestNode, DepotItemType.Folder, string.Empty, string.Empty, folderName))
                    {
                        PELDEBEXMessageBox.Show(LanguageService.GetString(StringResources.StringTable.GetString(10928), new object[] { folderName }), LanguageService.GetString(StringResources.StringTable.GetString(11018)), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                        continue;
                    }
                }
                else
                {
                    string name = Path.GetFileNameWithoutExtension(item.Filename);
                    bool exists = Exist(e.DestNode, DepotItemType.File, string.Empty, item.Filename, name);
                    if (!isPaste && exists)
                    {
                        PELDEBEXMessageBox.Show(string.Format(LanguageService.GetString(StringResources.StringTable.GetString(11114)), item.Filename), LanguageService.GetString(StringResources.StringTable.GetString(11200)), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                        continue;
                    }
                }
                item.Mode = AssociateMode.Copy;
                result.Add(item);
            }
            return result;
        }

        /// <summary>
        /// Runs a whole drop or paste onto the depot and returns args whose Items holds the new
        /// tree items. It returns null when nothing gets associated: an unrecognised or empty
        /// payload, every item filtered out, the drop dialog cancelled, the prompt declined,
        /// renaming refused, a null upload result, a changed entity or a null document list. Upload
        /// errors show a message, other errors are only logged, and both return result.
        /// </summary>
        private DepotItemArgs AssociateDroppedItems(AssociateEventArgs e)
        {
            DepotItemArgs result = new DepotItemArgs();
            try
            {
                // Read once, up front. This flag lets name clashes through the filter, skips the
                // copy-or-link dialog and triggers renaming through GenerateDocumentName before
                // upload.
                bool isPaste = CanPasteFromClipboard();
                AssociateItem[] items;
                // The focused node replaces the target folder only when it is a folder. This has
                // to happen before the items are built, because each AssociateItem captures
                // e.Folder when it is constructed.
                if (e.PreferCurrentFolder)
                {
                    DepotItem focused = TreeList.FocusedArgs;
                    if (focused != null && focused.Type == DepotItemType.Folder)
                    {
                        e.Folder = focused.Folder;
                    }
                }
                // Starts empty, so a payload of an unrecognised type falls through to the null
                // return below.
                items = Array.Empty<AssociateItem>();
                // Matching uses exact runtime types via GetType(), so a subclass of any of these
                // payload types is not recognised.
                if (e.ItemObj.GetType() == typeof(OleFileDragItem))
                {
                    string[] paths = (string[])((OleFileDragItem)e.ItemObj).Data;
                    items = new AssociateItem[paths.Length];
                    for (int i = 0; i < paths.Length; i++)
                    {
                        // External files get long.MinValue as size and Guid.Empty as id and carry
                        // no depot document. The items are attachments named after the last
                        // segment of the path.
                        items[i] = new AssociateItem(Path.GetFileName(paths[i]), paths[i], long.MinValue, Guid.Empty, e.Entity.Entity, e.Folder) { ItemType = PELDEBEX.ServerCluster.Object.ItemType.Attachment };
                    }
                }
                else if (e.ItemObj.GetType() == typeof(string[]))
                {
                    string[] paths = (string[])e.ItemObj;
                    items = new AssociateItem[paths.Length];
                    for (int i = 0; i < paths.Length; i++)
                    {
                        items[i] = new AssociateItem(Path.GetFileName(paths[i]), paths[i], long.MinValue, Guid.Empty, e.Entity.Entity, e.Folder) { ItemType = PELDEBEX.ServerCluster.Object.ItemType.Attachment };
                    }
                }
                else if (e.ItemObj.GetType() == typeof(OutlookAttachmentDragItem))
                {
                    // The attachment is first saved to a file in the client temp folder so that it
                    // has a disk path to upload. Only its first name is used, which gives exactly
                    // one item.
                    OutlookAttachment attachment = (OutlookAttachment)((OutlookAttachmentDragItem)e.ItemObj).Data;
                    string tempFile = string.Format(StringResources.StringTable.GetString(1372), PELDEBEX.Library.ClientLibrary.Disk.GetTempFolder(PELDEBEX.Client.Global.Global.TempPath), Path.DirectorySeparatorChar, attachment.getNames()[0]);
                    attachment.saveAttachment(attachment.getNames()[0], tempFile);
                    items = new AssociateItem[1];
                    items[0] = new AssociateItem(attachment.getNames()[0], tempFile, long.MinValue, Guid.Empty, e.Entity.Entity, e.Folder) { ItemType = PELDEBEX.ServerCluster.Object.ItemType.Attachment };
                }
                else if (e.ItemObj.GetType() == typeof(DragItem<DepotItem>))
                {
                    // Depot items pass their Document into the AssociateItem. That non-null
                    // Document is what later opens the copy-or-link choice.
                    IList<DepotItem> depotItems = ((DragItem<DepotItem>)e.ItemObj).ListViews;
                    items = new AssociateItem[depotItems.Count];
                    for (int i = 0; i < depotItems.Count; i++)
                    {
                        items[i] = new AssociateItem(depotItems[i].Document.Name, depotItems[i].BinaryFilePath, depotItems[i].Document.Size, Guid.Empty, e.Entity.Entity, depotItems[i].Document, e.Folder) { ItemType = PELDEBEX.ServerCluster.Object.ItemType.Attachment };
                    }
                }
                else if (e.ItemObj.GetType() == typeof(DepotItem))
                {
                    DepotItem depotItem = (DepotItem)e.ItemObj;
                    items = new AssociateItem[] { new AssociateItem(depotItem.Document.Name, depotItem.BinaryFilePath, depotItem.Document.Size, Guid.Empty, e.Entity.Entity, depotItem.Document, e.Folder) { ItemType = PELDEBEX.ServerCluster.Object.ItemType.Attachment } };
                }
                else if (e.ItemObj.GetType() == typeof(DepotItem[]))
                {
                    DepotItem[] depotItems = (DepotItem[])e.ItemObj;
                    items = new AssociateItem[depotItems.Length];
                    for (int i = 0; i < depotItems.Length; i++)
                    {
                        items[i] = new AssociateItem(depotItems[i].Document.Name, depotItems[i].BinaryFilePath, depotItems[i].Document.Size, Guid.Empty, e.Entity.Entity, depotItems[i].Document, e.Folder) { ItemType = PELDEBEX.ServerCluster.Object.ItemType.Attachment };
                    }
                }
                else if (e.ItemObj.GetType() == typeof(DragItem<NewEmailEventArgs>))
                {
                    IList<NewEmailEventArgs> emails = ((DragItem<NewEmailEventArgs>)e.ItemObj).ListViews;
                    items = new AssociateItem[emails.Count];
                    for (int i = 0; i < emails.Count; i++)
                    {
                        // The email item is named with the formatted subject plus a fixed suffix
                        // from the string table. It carries the email's size and BinaryFileId and
                        // is typed as Email.
                        items[i] = new AssociateItem(PELDEBEX.Utils.Common.Format.FormatSubject(emails[i].Email.Subject, emails[i].Email.Size, true) + StringResources.StringTable.GetString(2000), emails[i].BinaryFilePath, emails[i].Email.Size, emails[i].Email.BinaryFileId, e.Entity.Entity, e.Folder) { ItemType = PELDEBEX.ServerCluster.Object.ItemType.Email };
                    }
                }
                else if (e.ItemObj.GetType() == typeof(DragItem<NewScanEventArgs>))
                {
                    IList<NewScanEventArgs> scans = ((DragItem<NewScanEventArgs>)e.ItemObj).ListViews;
                    items = new AssociateItem[scans.Count];
                    for (int i = 0; i < scans.Count; i++)
                    {
                        // Takes the base name from the scan's FileName and the extension from its
                        // binary file. For example, Scan.FileName "Invoice.tif" with
                        // BinaryFilePath ending "abc.pdf" gives "Invoice.pdf".
                        string fileName = Path.GetFileNameWithoutExtension(scans[i].Scan.FileName) + Path.GetExtension(scans[i].BinaryFilePath);
                        // Size is read from disk. A missing file throws here, the outer catch logs
                        // it and the drop ends.
                        long size = new FileInfo(scans[i].BinaryFilePath).Length;
                        items[i] = new AssociateItem(fileName, scans[i].BinaryFilePath, size, scans[i].Scan.BinaryFileId, e.Entity.Entity, e.Folder) { ItemType = PELDEBEX.ServerCluster.Object.ItemType.Scan };
                    }
                }
                if (items.Length == 0)
                {
                    return null;
                }
                // Same per-item filter as PrepareCopyItems, run inline: empty or clashing folders
                // are always dropped, clashing files only when not pasting.
                List<AssociateItem> validItems = new List<AssociateItem>();
                foreach (AssociateItem item in items)
                {
                    if (Disk.IsFolder(item.Path))
                    {
                        string folderName = Disk.GetFolderName(item.Path);
                        if (folderName == string.Empty)
                        {
                            PELDEBEXMessageBox.Show(LanguageService.GetString(StringResources.StringTable.GetString(11292)), LanguageService.GetString(StringResources.StringTable.GetString(11380)), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                            continue;
                        }
                        if (Exist(e.DestNode, DepotItemType.Folder, string.Empty, string.Empty, folderName))
                        {
                            PELDEBEXMessageBox.Show(LanguageService.GetString(StringResources.StringTable.GetString(10928), new object[] { folderName }), LanguageService.GetString(StringResources.StringTable.GetString(11018)), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                            continue;
                        }
                    }
                    else
                    {
                        string name = Path.GetFileNameWithoutExtension(item.Filename);
                        bool exists = Exist(e.DestNode, DepotItemType.File, string.Empty, item.Filename, name);
                        if (!isPaste && exists)
                        {
                            string message = string.Format(LanguageService.GetString(StringResources.StringTable.GetString(11114)), item.Filename);
                            PELDEBEXMessageBox.Show(message, LanguageService.GetString(StringResources.StringTable.GetString(11200)), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                            continue;
                        }
                    }
                    item.Mode = AssociateMode.Copy;
                    validItems.Add(item);
                }
                if (validItems.Count == 0)
                {
                    return null;
                }
                // The array is replaced only when something was filtered out, and it keeps the
                // original order.
                if (validItems.Count != items.Length)
                {
                    items = validItems.ToArray();
                }
                // The first item stands for the batch. When it carries a depot document, a paste
                // forces Copy on every item; otherwise FrmDropOption decides. Cancel aborts the
                // drop, Link switches every item, and any other choice keeps the Copy set by the
                // filter.
                if (items[0].Document != null)
                {
                    if (isPaste)
                    {
                        foreach (AssociateItem item in items)
                        {
                            item.Mode = AssociateMode.Copy;
                        }
                    }
                    else
                    {
                        using (FrmDropOption dropOption = new FrmDropOption())
                        {
                            if (dropOption.ShowDialog(this) == DialogResult.Cancel)
                            {
                                return null;
                            }
                            if (dropOption.Mode == AssociateMode.Link)
                            {
                                foreach (AssociateItem item in items)
                                {
                                    item.Mode = AssociateMode.Link;
                                }
                            }
                        }
                    }
                }
                // With auto naming turned on for the first entity's type (Contact, Company or Project)
                // and a non-empty format string, renaming takes the place of the yes/no prompt. A
                // false return from RenameItems cancels the drop.
                if (!e.IfSkipConfirm)
                {
                    // The auto-naming test reads the first entity of entityArgs rather than
                    // e.Entity, and only these three entity types can qualify.
                    IList<EntityType> autoNamingTypes = new List<EntityType>() { EntityType.Contact, EntityType.Company, EntityType.Project };
                    if (PELDEBEX.Client.Global.Global.IsEnabled(ClientFeatureType.Auto_Doc_Number) && autoNamingTypes.Contains(entityArgs.Entities[0].Entity.EntityType) && PELDEBEX.Client.Config.DocumentAutoNaming.Rules[entityArgs.Entities[0].Entity.EntityType].Enabled && !string.IsNullOrEmpty(PELDEBEX.Client.Config.DocumentAutoNaming.Rules[entityArgs.Entities[0].Entity.EntityType].FormatString))
                    {
                        if (!RenameItems(items, e.Entity, StringResources.StringTable.GetString(1496)))
                        {
                            return null;
                        }
                    }
                    else
                    {
                        string message;
                        string caption;
                        // The text depends on the first item's mode and on the count. A single
                        // item fills in type text, filename, entity type name and entity name;
                        // several items fill in the count in place of the filename. The type text
                        // is looked up from a string-table prefix joined with the ItemType name.
                        if (items[0].Mode == AssociateMode.Copy)
                        {
                            message = (items.Length == 1) ? LanguageService.GetString(StringResources.StringTable.GetString(10584), new object[] { LanguageService.GetString(StringResources.StringTable.GetString(11474) + items[0].ItemType.ToString()).ToLower(), items[0].Filename, PELDEBEX.Library.ClientLibrary.Entity.GetEntityName(e.Entity.EntityType, true, false).ToLower(), e.EntityName }) : LanguageService.GetString(StringResources.StringTable.GetString(10584), new object[] { items.Length, LanguageService.GetString(StringResources.StringTable.GetString(11474) + items[0].ItemType.ToString()).ToLower(), PELDEBEX.Library.ClientLibrary.Entity.GetEntityName(e.Entity.EntityType, true, false).ToLower(), e.EntityName });
                            caption = (items.Length == 1) ? LanguageService.GetString(StringResources.StringTable.GetString(10730)) : LanguageService.GetString(StringResources.StringTable.GetString(10648));
                        }
                        else
                        {
                            message = (items.Length == 1) ? LanguageService.GetString(StringResources.StringTable.GetString(9512), new object[] { LanguageService.GetString(StringResources.StringTable.GetString(11474) + items[0].ItemType.ToString()).ToLower(), items[0].Filename, PELDEBEX.Library.ClientLibrary.Entity.GetEntityName(e.Entity.EntityType, true, false).ToLower(), e.EntityName }) : LanguageService.GetString(StringResources.StringTable.GetString(9512), new object[] { items.Length, LanguageService.GetString(StringResources.StringTable.GetString(11474) + items[0].ItemType.ToString()).ToLower(), PELDEBEX.Library.ClientLibrary.Entity.GetEntityName(e.Entity.EntityType, true, false).ToLower(), e.EntityName });
                            caption = (items.Length == 1) ? LanguageService.GetString(StringResources.StringTable.GetString(9658)) : LanguageService.GetString(StringResources.StringTable.GetString(9576));
                        }
                        // Any answer other than Yes cancels the whole drop before anything is
                        // uploaded.
                        if (PELDEBEXMessageBox.Show(this, message, caption, MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
                        {
                            return null;
                        }
                    }
                }
                // In a paste, each filename is replaced by the name GenerateDocumentName returns
                // for the destination node. A depot document's Name is updated to the same value
                // so the two stay in step.
                if (isPaste)
                {
                    foreach (AssociateItem item in items)
                    {
                        item.Filename = GenerateDocumentName(e.DestNode, DepotItemType.File, string.Empty, item.Filename);
                        if (item.Document != null)
                        {
                            item.Document.Name = item.Filename;
                        }
                    }
                }
                try
                {
                    // The worker runs over the final items with the main form as owner. A null
                    // result means the upload produced nothing to show, and the method returns
                    // null.
                    AssociateUploadWorker worker = new AssociateUploadWorker(TreeList, entityArgs);
                    DocumentListCache uploaded = worker.Run(items, true, true, PELDEBEX.Client.Global.Global.FrmMain);
                    if (uploaded == null)
                    {
                        return null;
                    }
                    foreach (DocumentLong uploadedDocument in uploaded.GetDocuments())
                    {
                        // The depot path is normalised to end in exactly one separator, so
                        // StartsWith only matches files inside it. For example, "C:\Depot" becomes
                        // "C:\Depot\", which does not match "C:\DepotOld\a.pdf".
                        string depotPath = Path.GetFullPath(PELDEBEX.Client.Global.Global.MyDepotPath).TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar;
                        string tempPath = Path.GetFullPath(uploadedDocument.TempLoc);
                        if (tempPath.StartsWith(depotPath) && File.Exists(tempPath))
                        {
                            try
                            {
                                // A failed delete is logged and the loop carries on, so one locked
                                // temp file does not stop the remaining cleanup.
                                File.Delete(tempPath);
                            }
                            catch (Exception deleteError)
                            {
                                logger.LogError(deleteError, StringResources.StringTable.GetString(9728));
                            }
                        }
                    }
                    // For scan drops, each scan whose BinaryFilePath equals an uploaded document's
                    // TempLoc raises a remove event with the scan's Id. The break makes this
                    // happen at most once per scan. The match is a plain string comparison, so it
                    // still works after the temp file was deleted above.
                    if (e.ItemObj.GetType() == typeof(DragItem<NewScanEventArgs>))
                    {
                        foreach (NewScanEventArgs scan in ((DragItem<NewScanEventArgs>)e.ItemObj).ListViews)
                        {
                            foreach (DocumentLong scanDocument in uploaded.GetDocuments())
                            {
                                if (scan.BinaryFilePath == scanDocument.TempLoc)
                                {
                                    DefaultModule.RaiseSupportedEvent(StringResources.StringTable.GetString(11506), this, new RemoveScanArgs(scan.Scan.Id));
                                    break;
                                }
                            }
                        }
                    }
                    // If there is no entity, or the control now shows a different first entity
                    // than the drop targeted, the upload stands but nothing is added to this tree
                    // and the method returns null.
                    if (entityArgs == null || entityArgs.Entities.Count == 0 || !e.Entity.Equals(entityArgs.Entities[0]))
                    {
                        return null;
                    }
                    List<DepotItem> newItems = new List<DepotItem>();
                    if (uploaded != null)
                    {
                        List<Folder> folders = uploaded.GetFolders();
                        List<DocumentLong> documents = uploaded.GetDocuments();
                        if (folders != null && folders.Count > 0)
                        {
                            // Folders are collected depth-first, starting from the children of the
                            // destination folder. Each folder is appended before its descendants;
                            // uploaded folders not reachable from parentFolderId are never added.
                            // Because a stack is used, siblings come out in reverse order of
                            // GetChildFolders.
                            Guid parentFolderId = TreeList.FindArgs(e.DestNode).Folder.FolderId;
                            Stack<Folder> pending = new Stack<Folder>();
                            foreach (Folder child in GetChildFolders(folders, parentFolderId))
                            {
                                pending.Push(child);
                            }
                            while (pending.Count > 0)
                            {
                                Folder folder = pending.Pop();
                                newItems.Add(GetFolderItem(folder));
                                foreach (Folder child in GetChildFolders(folders, folder.Id))
                                {
                                    pending.Push(child);
                                }
                            }
                        }
                        // A null document list returns null even when folders were collected, so
                        // those folders are not inserted into the tree.
                        if (documents == null)
                        {
                            return null;
                        }
                        foreach (DocumentLong document in documents)
                        {
                            if (document != null)
                            {
                                DepotItem documentItem = CreateDocumentItem(document);
                                // Each new document item is marked as owned by the entity that
                                // received the drop.
                                documentItem.EntityOwner = e.Entity.Entity;
                                newItems.Add(documentItem);
                            }
                        }
                    }
                    // Items is set before the tree update, so a failure inside the update still
                    // leaves it filled on the returned result.
                    result.Items = newItems;
                    // isUpdating and BeginUpdate wrap the batch insert. The finally block restores
                    // both even when adding to the tree throws.
                    isUpdating = true;
                    TreeList.BeginUpdate();
                    try
                    {
                        TreeList.AddArgsRange(newItems.ToArray(), false);
                        // Selection, the remembered selection indices and focus are cleared first
                        // so that only the new items end up highlighted.
                        TreeList.ClearSelection();
                        TreeList.ClearPreviousSelectedIndices();
                        TreeList.FocusedNode = null;
                        for (int i = 0; i < newItems.Count; i++)
                        {
                            DepotItem newItem = newItems[i];
                            TreeListNode node = TreeList.FindNodeByKeyID(newItem.UID);
                            if (node != null)
                            {
                                if (newItem.Document != null && newItem.Document.CheckoutUserId != Guid.Empty)
                                {
                                    // A node gets the tick state image when its document has a
                                    // non-empty CheckoutUserId.
                                    node.StateImageIndex = ShellIconList.Tick;
                                }
                                // Only the first new item is selected and focused, and only if its
                                // node is found. If it is not found, no node gets focus.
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
                    // The selection-changed and edit-mode handlers are called directly with null
                    // args once the update ends, so the rest of the control refreshes for the new
                    // selection.
                    OnTreeSelectionChanged(this, null);
                    ResetEditMode(this, null);
                    TreeList.Focus();
                }
                catch (Exception uploadError)
                {
                    logger.LogError(uploadError, StringResources.StringTable.GetString(11586));
                    string caption = LanguageService.GetString(StringResources.StringTable.GetString(11642));
                    // The message fills in singular or plural type text depending on whether one
                    // item or several were uploaded. The type comes from the first item's
                    // ItemType.
                    PELDEBEXMessageBox.Show(this, LanguageService.GetString(StringResources.StringTable.GetString(11712), new object[] { (items.Length == 1) ? LanguageService.GetString(string.Format(StringResources.StringTable.GetString(11826), items[0].ItemType)).ToLower() : LanguageService.GetString(string.Format(StringResources.StringTable.GetString(11776), items[0].ItemType)).ToLower() }), caption, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                }
            }
            catch (Exception error)
            {
                // Failures outside the upload block, such as payload conversion, saving a temp
                // file or the dialogs, are only logged with no message to the user, and result
                // comes back with Items unset.
                logger.LogError(error, StringResources.StringTable.GetString(11864));
            }
            return result;
        }
    }
}
