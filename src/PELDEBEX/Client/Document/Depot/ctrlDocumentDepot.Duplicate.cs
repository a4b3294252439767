/*
 * Duplicates depot documents into a folder of a target entity. AssociateCopy turns the dragged or
 * pasted object into AssociateItem records and filters them through ValidateAssociatedItems. It
 * then asks the user to confirm and runs an AssociateWorker. Temporary files the worker reports
 * under the local depot path are deleted. If the target entity is the one the list currently
 * shows, the new documents are added to the tree list and the first is selected.
 * ValidateSpecialMoveItems applies the same folder and file checks to SpecialMoveItem arrays,
 * warning once per rejected item.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows.Forms;



using DevExpress.XtraEditors.Controls;
using DevExpress.XtraTreeList.Nodes;

using PELDEBEX.Client.Document.Depot.Components;




using PELDEBEX.Client.Framework;
using PELDEBEX.Client.Framework.Attributes;
using PELDEBEX.Client.Framework.Documents.DocumentDepot.DragItems;
using PELDEBEX.Client.Framework.Documents.DocumentDepot.EventArgs;
using PELDEBEX.Client.Framework.Documents.DocumentDepot.Types;

using PELDEBEX.Client.Global;




using PELDEBEX.Client.Framework.Documents.DocumentDepot;

using PELDEBEX.Client.Icon;




using PELDEBEX.Client.Language;
using PELDEBEX.Library.BaseTreeList;
using PELDEBEX.Library.ClientLibrary;
using PELDEBEX.Library.CommonLibrary;
using PELDEBEX.Library.FormLibrary;
using Disk = PELDEBEX.Library.CommonLibrary.Disk;


namespace PELDEBEX.Client.Document.Depot
{
    public sealed partial class ctrlDocumentDepot : BaseUserControl, ITreeListHost<DepotItem>
    {
        #region Methods:File Duplicate Functions


        /// <summary>
        /// Accepts three shapes of args.ItemObj: a DepotDocumentDragItem, a single DepotItem or a
        /// DepotItem array. Any other type returns without a message. Each item is built with
        /// Guid.Empty, the target entity, the source document and the destination folder.
        /// </summary>
        private void AssociateCopy(AssociateEventArgs args)
        {
            // Computed before validation because ValidateAssociatedItems uses it to let a file
            // through even when its name already exists at the destination.
            bool ifPasteToItself = IsClipBoardDataRelationToCurrentEntity();

            AssociateItem[] associateItems;
            // The comparisons use exact runtime types, so an instance of a class derived from
            // DepotItem matches none of the branches and falls through to the silent return.
            if (args.ItemObj.GetType() == typeof (DepotDocumentDragItem))
            {
                DepotDocumentDragItem dragObj = (DepotDocumentDragItem) args.ItemObj;
                IList<DepotItem> depotDocuments = dragObj.DepotDocuments;

                associateItems = new AssociateItem[depotDocuments.Count];
                for (int i = 0; i < depotDocuments.Count; i++)
                {
                    associateItems[i] = new AssociateItem(depotDocuments[i].Document.Name, depotDocuments[i].BinaryFilePath, depotDocuments[i].Document.Size, Guid.Empty,
                        args.Entity.Entity, depotDocuments[i].Document, args.Folder);
                }
            }
            else if (args.ItemObj.GetType() == typeof (DepotItem))
            {
                DepotItem depotItem = (DepotItem) args.ItemObj;
                associateItems = new AssociateItem[] {new AssociateItem(depotItem.Document.Name, depotItem.BinaryFilePath, depotItem.Document.Size, Guid.Empty,
                        args.Entity.Entity, depotItem.Document, args.Folder)};
            }
            else if (args.ItemObj.GetType() == typeof (DepotItem[]))
            {
                DepotItem[] arrItem = (DepotItem[]) args.ItemObj;
                associateItems = new AssociateItem[arrItem.Length];
                for (int i = 0; i < arrItem.Length; i++)
                {
                    associateItems[i] = new AssociateItem(arrItem[i].Document.Name, arrItem[i].BinaryFilePath, arrItem[i].Document.Size, Guid.Empty,
                        args.Entity.Entity, arrItem[i].Document, args.Folder);
                }
            }
            else
            {
                return;
            }

            // An empty drag list or empty array ends here, before any dialog is shown.
            if (associateItems.Length == 0) return;

            // The validator shows one modal warning per rejected item, so three rejected items
            // mean three dialogs before the confirmation.
            List<AssociateItem> validAssociateItems = ValidateAssociatedItems(args, associateItems, ifPasteToItself);

            if (validAssociateItems.Count == 0) return;
            // The array is replaced only when something was dropped. For example, three items with
            // one rejected become a two-element array, and the confirmation then reports a count
            // of 2.
            if (validAssociateItems.Count != associateItems.Length) associateItems = validAssociateItems.ToArray();

            //to each depotDocument, set the status to copy
            if (associateItems[0].Document != null)
            {
                // Only the first item's Document is tested before every item is marked. The
                // validator has already set Copy on each kept item.
                foreach (AssociateItem item in associateItems) item.Mode = AssociateMode.Copy;
            }

            string mesg;
            // One item gets a message naming its file; two or more get Message.Depot.07 with the
            // count. Both include the entity type name, entity name and destination folder.
            if (associateItems.Length == 1)
            {
                mesg = String.Format(LanguageService.GetString("Message.Depot.38"), associateItems[0].Filename, Entity.GetCurrentEntityName(args.Entity.EntityType, true, false), args.EntityName, args.Folder.Name);
            }
            else
            {
                mesg = String.Format(LanguageService.GetString("Message.Depot.07"), associateItems.Length, Entity.GetCurrentEntityName(args.Entity.EntityType, true, false), args.EntityName, args.Folder.Name);
            }
            string caption = LanguageService.GetString("Message.Depot.40");
            // Any answer other than Yes aborts before the worker runs, so nothing is sent.
            if (
                PELDEBEXMessageBox.Show(this, mesg, caption, MessageBoxButtons.YesNo,
                                   MessageBoxIcon.Question) != DialogResult.Yes)
            {
                return;
            }

            try
            {
                // The worker is given the tree list and the last list request along with the
                // items.
                AssociateWorker worker = new AssociateWorker(m_lvwList, m_lastRequest);
                // A null result means no documents to show, so the method returns without touching
                // the list.
                AssociateReturnArgs result = worker.Run(associateItems, true, true, Global.Global.FrmMain);
                if (result == null) return;

                foreach (PELDEBEX.ServerCluster.Document.DocumentLong documentLong in result.DocumentItems)
                {
                    // The base path is normalised to end with exactly one separator. This stops
                    // StartsWith from matching a sibling folder that shares a prefix, e.g.
                    // "C:\Depot\" does not match "C:\Depot2\a.tmp". Only temp files inside that
                    // folder are deleted.
                    string sBasePath = Path.GetFullPath(Global.Global.MyDepotPath).TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar;
                    string sPath = Path.GetFullPath(documentLong.TempLoc);
                    if (sPath.StartsWith(sBasePath))
                    {
                        if (File.Exists(sPath))
                        {
                            try
                            {
                                File.Delete(sPath);
                            }
                            catch (Exception exp)
                            {
                                // A failed delete is logged and the loop moves on to the next
                                // document rather than aborting the duplicate.
                                m_logger.Error("Failed to delete file!", exp);
                            }
                        }
                    }
                }

                //Fill in treeLst UI Part

                if (m_lastRequest == null || m_lastRequest.Entities.Count == 0 || !args.Entity.Equals(m_lastRequest.Entities[0]))
                    return;

                //Creates list of DepotItem
                List<DepotItem> items = new List<DepotItem>();
                if (result != null)
                {
                    IList<PELDEBEX.ServerCluster.Document.DocumentLong> docItems = result.DocumentItems;
                    if (docItems == null) return;

                    // Builds a DepotItem for each returned document in order. Null entries are
                    // skipped, so the list can be shorter than the result.
                    for (int i = 0; i < docItems.Count; i++)
                    {
                        PELDEBEX.ServerCluster.Document.DocumentLong document = docItems[i];
                        if (document == null) continue;
                        DepotItem newItem = CreateDocumentItemNode(document);
                        // New items are owned by the target entity, not by the entity the sources
                        // came from.
                        newItem.EntityOwner = args.Entity.Entity;
                        items.Add(newItem);
                    }
                }

                // The loading flag and BeginUpdate cover the bulk insert. Both are undone in the
                // finally block, so an exception does not leave the list frozen or flagged as
                // loading.
                m_ifLoading = true;
                m_lvwList.BeginUpdate();
                try
                {
                    //Adds item in treeList
                    m_lvwList.AddArgsRange(items.ToArray());
                    // Clearing selection and focus first leaves only the first new node selected
                    // and focused afterwards.
                    m_lvwList.Selection.Clear();
                    m_lvwList.FocusedNode = null; //throws nullReference if we don't do this.
                    for (int i = 0; i < items.Count; i++)
                    {
                        DepotItem item = items[i];
                        // A node not found by UID is skipped. If the first item's node is missing,
                        // no node is selected or focused at all, because the selection step is
                        // tied to index 0.
                        TreeListNode node = m_lvwList.FindNodeByKeyID(item.UID);

                        //Sets Node UI Parameters
                        if (node == null) continue;
                        // A document with a non-empty CheckoutUserId is shown with the Tick state
                        // image.
                        if (item.Document != null && item.Document.CheckoutUserId != Guid.Empty)
                            node.StateImageIndex = ShellIconList.Tick;
                        //inserts only first node in the special selecte collection
                        if (i == 0)
                        {
                            m_lvwList.Selection.Add(node);
                            m_lvwList.FocusedNode = node; //to avoid the focusnode exception.							
                        }
                    }
                }
                finally
                {
                    m_lvwList.EndUpdate();
                    m_ifLoading = false;
                }

                //Updates Menus
                m_lvwList_SelectionChanged(this, null);

                //Updates DocumentPreview
                m_lvwList_FocusedNodeChanged(this, null);
                // Focus returns to the list after the menu and preview handlers have run against
                // the new selection.
                m_lvwList.Focus();
            }
            catch (Exception exp)
            {
                // Any exception from the worker, the cleanup loop or the list update lands here.
                // It is logged and its message is shown in an error box.
                m_logger.Error("Failed to duplicate items!", exp);
                caption = LanguageService.GetString("Common.Message.AssociateFailed.Caption");
                PELDEBEXMessageBox.Show(this, exp.Message, caption, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }


        /// <summary>
        /// Returns a new list that keeps the input order and holds only the items that pass. A
        /// folder is rejected if its name is empty or already exists under DestNode. A file is
        /// rejected if its name already exists there, unless ifPasteToItself is true. Every
        /// rejection shows a warning and continues with the next item.
        /// </summary>
        private List<AssociateItem> ValidateAssociatedItems(AssociateEventArgs args, AssociateItem[] associateItems, bool ifPasteToItself)
        {
            string mesg;
            List<AssociateItem> validAssociatedItems = new List<AssociateItem>();
            foreach (AssociateItem associateItem in associateItems)
            {
                if (Disk.IsFolder(associateItem.Path))
                {
                    //associated item is folder

                    //Checks to see if sourceItem is root folder
                    string folderName = Disk.GetFolderName(associateItem.Path);
                    if (folderName == String.Empty)
                    {
                        // The full path is shown because there is no folder name to report.
                        mesg = String.Format(LanguageService.GetString("Message.Depot.35"), associateItem.Path);
                        PELDEBEXMessageBox.Show(mesg, LanguageService.GetString("Message.Depot.36"), MessageBoxButtons.OK,
                                           MessageBoxIcon.Warning);
                        continue;
                    }

                    //Checks to see if the folderName alredy exists 
                    if (IsItemExists(args.DestNode, DepotItemType.Folder, String.Empty, String.Empty, folderName))
                    {
                        mesg = String.Format(LanguageService.GetString("Message.Depot.05"), folderName);
                        PELDEBEXMessageBox.Show(mesg, LanguageService.GetString("Message.Depot.06"), MessageBoxButtons.OK,
                                           MessageBoxIcon.Warning);
                        continue;
                    }
                }
                else
                {
                    //associated item is file

                    string destFilename = Path.GetFileNameWithoutExtension(associateItem.Filename);
                    // When pasting into the same place, the existence check is skipped.

                    // checks to see if teh file exists in widhtin teh same folder or not.
                    bool ifFileAlreadyExists = IsItemExists(args.DestNode, DepotItemType.File, String.Empty,
                                                            associateItem.Filename, destFilename);

                    // The condition is true only when the file exists and this is not a paste onto
                    // the same entity. Pasting "report.pdf" back into its own entity is kept even
                    // if "report.pdf" is listed. Into another entity already holding it, the file
                    // is rejected. IsItemExists receives both the full name and the name without
                    // extension ("report").
                    if (!(ifPasteToItself || !ifFileAlreadyExists))
                    {
                        mesg = String.Format(LanguageService.GetString("Message.Depot.29"), associateItem.Filename);
                        PELDEBEXMessageBox.Show(mesg, LanguageService.GetString("Message.Depot.30"), MessageBoxButtons.OK,
                                           MessageBoxIcon.Warning);
                        continue;
                    }
                }
                // Every kept item is marked Copy here.
                associateItem.Mode = AssociateMode.Copy;
                validAssociatedItems.Add(associateItem);
            }
            return validAssociatedItems;
        }

        /// <summary>
        /// Same checks, messages and order-preserving result as ValidateAssociatedItems, applied to
        /// SpecialMoveItem instances. Kept items also have Mode set to AssociateMode.Copy.
        /// </summary>
        private List<SpecialMoveItem> ValidateSpecialMoveItems(AssociateEventArgs args, SpecialMoveItem[] moveItems, bool ifPasteToItself)
        {
            string mesg;
            List<SpecialMoveItem> validAssociatedItems = new List<SpecialMoveItem>();
            foreach (SpecialMoveItem moveItem in moveItems)
            {
                if (Disk.IsFolder(moveItem.Path))
                {
                    //associated item is folder

                    //Checks to see if sourceItem is root folder
                    string folderName = Disk.GetFolderName(moveItem.Path);
                    // An empty folder name rejects the item and reports its full path.
                    if (folderName == String.Empty)
                    {
                        mesg = String.Format(LanguageService.GetString("Message.Depot.35"), moveItem.Path);
                        PELDEBEXMessageBox.Show(mesg, LanguageService.GetString("Message.Depot.36"), MessageBoxButtons.OK,
                                           MessageBoxIcon.Warning);
                        continue;
                    }

                    //Checks to see if the folderName alredy exists 
                    if (IsItemExists(args.DestNode, DepotItemType.Folder, String.Empty, String.Empty, folderName))
                    {
                        mesg = String.Format(LanguageService.GetString("Message.Depot.05"), folderName);
                        PELDEBEXMessageBox.Show(mesg, LanguageService.GetString("Message.Depot.06"), MessageBoxButtons.OK,
                                           MessageBoxIcon.Warning);
                        continue;
                    }
                }
                else
                {
                    //associated item is file

                    string destFilename = Path.GetFileNameWithoutExtension(moveItem.Filename);
                    // When pasting into the same place, the existence check is skipped.

                    // checks to see if teh file exists in widhtin teh same folder or not.
                    bool ifFileAlreadyExists = IsItemExists(args.DestNode, DepotItemType.File, String.Empty,
                                                            moveItem.Filename, destFilename);

                    // True only when the file already exists at DestNode and ifPasteToItself is
                    // false.
                    if (!(ifPasteToItself || !ifFileAlreadyExists))
                    {
                        mesg = String.Format(LanguageService.GetString("Message.Depot.29"), moveItem.Filename);
                        PELDEBEXMessageBox.Show(mesg, LanguageService.GetString("Message.Depot.30"), MessageBoxButtons.OK,
                                           MessageBoxIcon.Warning);
                        continue;
                    }
                }
                // Mode is set only on items that pass, so rejected items keep whatever mode they
                // had.
                moveItem.Mode = AssociateMode.Copy;
                validAssociatedItems.Add(moveItem);
            }
            return validAssociatedItems;
        }


        #endregion
    }
}
