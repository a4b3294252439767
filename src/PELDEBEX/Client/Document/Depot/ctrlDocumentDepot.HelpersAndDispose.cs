/*
 * Keeps the document depot tree list in step with user actions: it localizes column and menu
 * texts, tells whether the clipboard holds depot content, moves dragged folders and documents on
 * the server, and then adds the moved items back into the list. Drop and UpdateGuiAfterDrop work
 * as a pair: Drop makes one server call per dragged item and returns DragDropInternalResults, or
 * null as soon as one move fails, and UpdateGuiAfterDrop does nothing when handed null. The shared
 * m_ifLoading flag is raised while the list is filled in bulk. Dispose unsubscribes the language
 * and module events in the same call that announces the module is closing.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using DevExpress.XtraBars;
using DevExpress.XtraTreeList.Nodes;

using log4net;


using PELDEBEX.Client.Access.Proxy;
using PELDEBEX.Client.Framework;
using PELDEBEX.Client.Framework.Attributes;
using PELDEBEX.Client.Framework.Documents.DocumentDepot.DragItems;
using PELDEBEX.Client.Framework.Documents.DocumentDepot.EventArgs;
using PELDEBEX.Client.Framework.Documents.DocumentDepot.Types;
using PELDEBEX.Client.Framework.DragDrop;
using PELDEBEX.Client.Global;
using PELDEBEX.Client.Icon;
using PELDEBEX.Client.Language;
using PELDEBEX.Library.BaseTreeList;
using PELDEBEX.Library.CommonLibrary;
using PELDEBEX.Library.FormLibrary;
using PELDEBEX.Library.LogList;
using PELDEBEX.ServerCluster.Common;
using PELDEBEX.ServerCluster.Document;
using PELDEBEX.ServerCluster.Relation;
using System.Linq;
using DragDropFacade = PELDEBEX.Client.DragDrop.Facade;

namespace PELDEBEX.Client.Document.Depot
{
    public sealed partial class ctrlDocumentDepot : BaseUserControl, ITreeListHost<DepotItem>
    {
        #region LanguageChanged
        /// <summary>
        /// Sets every column caption, menu caption and menu hint from LanguageService resource
        /// keys. When the service is disabled it returns at once, so the controls keep the texts
        /// they already have.
        /// </summary>
        private void ChangeUILanguage()
        {
            if (!LanguageService.Enabled)
                return;
            m_lvwList.Columns["Name"].Caption = LanguageService.GetString("Common.Column.Name");
            m_lvwList.Columns["Size"].Caption = LanguageService.GetString("Common.Column.Size");
            m_lvwList.Columns["Type"].Caption = LanguageService.GetString("Common.Column.Type");
            m_lvwList.Columns["DateCreated"].Caption = LanguageService.GetString("Common.Column.CreatedOn");
            m_lvwList.Columns["DateModified"].Caption = LanguageService.GetString("Common.Column.ModifiedOn");
            m_lvwList.Columns["CheckedOut"].Caption = LanguageService.GetString("Common.Column.CheckedOut");

            m_mnuPaste.Caption = LanguageService.GetString("Common.Button.Paste");
            m_mnuUploadDocument.Caption = LanguageService.GetString("Form.Document.Depot.ctrlDocumentDepot.Menu.UploadDocument");
            m_mnuNewFolder.Caption = LanguageService.GetString("Form.Document.Depot.ctrlDocumentDepot.Menu.NewFolder");
            m_mnuRename.Caption = LanguageService.GetString("Common.Menu.Rename");
            m_mnuDelete.Caption = LanguageService.GetString("Common.Menu.Delete");
            m_mnuCopyLocal.Caption = LanguageService.GetString("Common.Menu.SaveAs");
            m_mnuPublishDocument.Caption = LanguageService.GetString("Form.Document.Depot.ctrlDocumentDepot.Menu.PublishDocument");
            m_mnuCheckIn.Caption = LanguageService.GetString("Form.Document.Depot.ctrlDocumentDepot.Menu.CheckIn");
            m_mnuCheckOut.Caption = LanguageService.GetString("Form.Document.Depot.ctrlDocumentDepot.Menu.CheckOut");
            m_mnuRevert.Caption = LanguageService.GetString("Form.Document.Depot.ctrlDocumentDepot.Menu.Revert");
            m_mnuVersionHistory.Caption = LanguageService.GetString("Form.Document.Depot.ctrlDocumentDepot.Menu.Versions");
            // The collaboration submenu gets a single-space caption, not a resource string; only
            // its hint below is localized. The categories submenu is handled the same way.
            m_mnuSharePointCollaboration.Caption = " ";
            m_mnuGotoCollaboration.Caption=LanguageService.GetString("Form.Document.Depot.ctrlDocumentDepot.Menu.SharePoint.Goto");
            m_mnuNewSharePoint.Caption=LanguageService.GetString("Form.Document.Depot.ctrlDocumentDepot.Menu.SharePoint.NewSession");
            m_mnuAddToSharePoint.Caption=LanguageService.GetString("Form.Document.Depot.ctrlDocumentDepot.Menu.SharePoint.AddFiles");
            m_mnuViewDocument.Caption = LanguageService.GetString("Form.Document.Depot.ctrlDocumentDepot.Menu.ViewDocument");
            m_mnuEditDocument.Caption = LanguageService.GetString("Form.Document.Depot.ctrlDocumentDepot.Menu.EditDocument");
            m_mnuCopy.Caption = LanguageService.GetString("Common.Menu.Copy");
            m_mnuCut.Caption = LanguageService.GetString("Common.Menu.Cut");
            m_mnuToPDF.Caption = LanguageService.GetString("Form.Document.Depot.ctrlDocumentDepot.Menu.ToPDF");
            m_mnuCategories.Caption = " ";
            m_mnuUpdateCategories.Caption = LanguageService.GetString("Form.Document.Depot.ctrlDocumentDepot.Menu.UpdateCategories");
            m_mnuSettingCategories.Caption = LanguageService.GetString("Form.Document.Depot.ctrlDocumentDepot.Menu.SettingCategories");
            m_mnuMyComputer.Caption = LanguageService.GetString("Form.Document.Depot.ctrlDocumentDepot.Menu.LocalFiles");
            m_mnuMyDepot.Caption = LanguageService.GetString("Form.Document.Depot.ctrlDocumentDepot.Menu.MyDepot");
            m_mnuPasteSpecial.Caption = LanguageService.GetString("Common.Button.PasteSpecial");
            // Built from m_mnuPaste.Caption, so it must stay after that caption is set above. For
            // example, "Paste" and an "as copy" string give "Paste as copy".
            m_mnuPasteAsCopy.Caption = m_mnuPaste.Caption + " " + LanguageService.GetString("Common.Button.AsCopy");
            m_mnuPasteDuplicate.Caption = LanguageService.GetString("Common.Button.PasteDuplicate");
            m_mnuPasteLink.Caption = LanguageService.GetString("Common.Button.PasteLink");
            m_mnuPasteMove.Caption = LanguageService.GetString("Common.Button.PasteMove");

            m_mnuPaste.Hint = LanguageService.GetString("Common.Button.Paste");
            m_mnuUploadDocument.Hint = LanguageService.GetString("Form.Document.Depot.ctrlDocumentDepot.Menu.UploadDocument");
            m_mnuNewFolder.Hint = LanguageService.GetString("Form.Document.Depot.ctrlDocumentDepot.Menu.NewFolder.Hint");
            m_mnuRename.Hint = LanguageService.GetString("Form.Document.Depot.ctrlDocumentDepot.Menu.Rename.Hint");
            m_mnuDelete.Hint = LanguageService.GetString("Form.Document.Depot.ctrlDocumentDepot.Menu.Delete.Hint");
            m_mnuCopyLocal.Hint = LanguageService.GetString("Form.Document.Depot.ctrlDocumentDepot.Menu.Copy.Hint");
            m_mnuPublishDocument.Hint = LanguageService.GetString("Form.Document.Depot.ctrlDocumentDepot.Menu.PublishDocument.Hint");
            m_mnuCheckIn.Hint = LanguageService.GetString("Form.Document.Depot.ctrlDocumentDepot.Menu.CheckIn.Hint");
            m_mnuCheckOut.Hint = LanguageService.GetString("Form.Document.Depot.ctrlDocumentDepot.Menu.CheckOut.Hint");
            m_mnuRevert.Hint = LanguageService.GetString("Form.Document.Depot.ctrlDocumentDepot.Menu.Revert.Hint");
            m_mnuVersionHistory.Hint = LanguageService.GetString("Form.Document.Depot.ctrlDocumentDepot.Menu.Versions.Hint");
            m_mnuSharePointCollaboration.Hint = LanguageService.GetString("Form.Document.Depot.ctrlDocumentDepot.Menu.SharePoint.Collaboration");
            m_mnuGotoCollaboration.Hint = LanguageService.GetString("Form.Document.Depot.ctrlDocumentDepot.Menu.SharePoint.Goto");
            m_mnuNewSharePoint.Hint = LanguageService.GetString("Form.Document.Depot.ctrlDocumentDepot.Menu.SharePoint.NewSession.Hint");
            m_mnuAddToSharePoint.Hint = LanguageService.GetString("Form.Document.Depot.ctrlDocumentDepot.Menu.SharePoint.AddFiles.Hint");
            m_mnuViewDocument.Hint = LanguageService.GetString("Form.Document.Depot.ctrlDocumentDepot.Menu.ViewDocument.Hint");
            m_mnuEditDocument.Hint = LanguageService.GetString("Form.Document.Depot.ctrlDocumentDepot.Menu.EditDocument.Hint");
            m_mnuCopy.Hint = LanguageService.GetString("Common.Menu.Copy");
            m_mnuCut.Hint = LanguageService.GetString("Common.Menu.Cut");
            m_mnuToPDF.Hint = LanguageService.GetString("Form.Document.Depot.ctrlDocumentDepot.Menu.ToPDF");
            m_mnuCategories.Hint = LanguageService.GetString("Form.Document.Depot.ctrlDocumentDepot.Menu.Categories");
            m_mnuUpdateCategories.Hint = LanguageService.GetString("Form.Document.Depot.ctrlDocumentDepot.Menu.UpdateCategories");
            m_mnuSettingCategories.Hint = LanguageService.GetString("Form.Document.Depot.ctrlDocumentDepot.Menu.SettingCategories");
            m_mnuMyComputer.Hint = LanguageService.GetString("Form.Document.Depot.ctrlDocumentDepot.Menu.LocalFiles");
            m_mnuMyDepot.Hint = LanguageService.GetString("Form.Document.Depot.ctrlDocumentDepot.Menu.MyDepot");
        }
        #endregion
        #region Helper Methods
        /// <summary>
        /// Asks DragDropFacade twice for the clipboard object relative to the focused node, and
        /// tests the result once as a DepotDocumentDragItem and once as a DepotItem. It returns
        /// true when either cast succeeds and false when the clipboard holds neither type.
        /// </summary>
        private bool IsClipBoardDataDepotDocument()
        {
            TreeListNode focusedNode = m_lvwList.FocusedNode;

            IBaseParam baseParam = new TreeListParam(focusedNode);

            DepotDocumentDragItem dragItem = DragDropFacade.GetClipBoardObject(m_lvwList, baseParam) as DepotDocumentDragItem;
            DepotItem dItem = DragDropFacade.GetClipBoardObject(m_lvwList, baseParam) as DepotItem;

            if (dragItem == null && dItem == null)
                return false;
            else
                return true;
        }

        /// <summary>
        /// Moves each dragged item into the folder behind destNode and collects Folder and
        /// DocumentLong records for UpdateGuiAfterDrop. Items already under the destination are
        /// skipped silently. Items whose name clashes with one in the destination are skipped after
        /// a warning. The first server exception ends the loop and returns null, so moves done
        /// earlier in the same call are not reported.
        /// </summary>
        private DragDropInternalResults Drop(TreeListNode destNode, IList<DepotItem> itemsToDrag)
        {
            DragDropInternalResults results = new DragDropInternalResults();
            results.Folders = new List<Folder>();
            results.Documents = new List<DocumentLong>();

            // get dest item
            DepotItem destItem = m_lvwList.FindArgs(destNode);

            foreach (DepotItem item in itemsToDrag)
            {
                // Every dragged item must be present in the list and have a parent node. The
                // parent's UID and folder id are read with no null check.
                TreeListNode node = m_lvwList.FindNode(item.UID);
                TreeListNode parentNode = node.ParentNode;
                DepotItem parentItem = m_lvwList.FindArgs(parentNode);

                //target == source: skip
                if (parentItem.UID == destItem.UID)
                {
                    continue;
                }

                // check name exists?
                if (item.Type == DepotItemType.Document)
                {
                    string nameToDrag = item.Document.Name;
                    // For a document the clash check gets both the full name and the name without
                    // extension; for example, "Report.docx" gives the title "Report".
                    string titleToDrag = Path.GetFileNameWithoutExtension(item.Document.Name);

                    if (IsItemExists(destNode, item.Type, item.UID,
                            nameToDrag, titleToDrag))
                    {
                        string message = string.Format(
                            LanguageService.GetString("Message.Depot.29"),
                            item.Document.Name);
                        PELDEBEXMessageBox.Show(message,
                            LanguageService.GetString("Message.Depot.30"),
                            MessageBoxButtons.OK,
                            MessageBoxIcon.Warning);
                        continue;
                    }
                }
                else
                {
                    // Folders have no file name, so the clash check is passed an empty name and
                    // the folder name as the title.
                    string nameToDrag = String.Empty;
                    string titleToDrag = item.Folder.Name;

                    if (IsItemExists(destNode, item.Type, item.UID,
                            nameToDrag, titleToDrag))
                    {
                        string message = string.Format(
                            LanguageService.GetString("Message.Depot.05"),
                            item.Folder.Name);
                        PELDEBEXMessageBox.Show(message,
                            LanguageService.GetString("Message.Depot.06"),
                            MessageBoxButtons.OK,
                            MessageBoxIcon.Warning);
                        continue;
                    }
                }

                if (item.Type == DepotItemType.Folder)
                {
                    // call server to move folder
                    try
                    {
                        // The server moves the folder by id into the destination folder. The local
                        // Folder record is then given the destination as its ParentId, and
                        // UpdateGuiAfterDrop uses that ParentId to find the top-level moved
                        // folders.
                        m_server.FolderDB.Move(item.Folder.FolderId, destItem.Folder.FolderId);

                        Folder folder = new Folder
                                            {
                                                Name = item.Folder.Name,
                                                Id = item.Folder.FolderId,
                                                ParentId = destItem.Folder.FolderId
                                            };
                        results.Folders.Add(folder);
                    }
                    catch (Exception ex)
                    {
                        m_logger.Error("Failed to move folder!", ex);

                        string caption = LanguageService.GetString("Common.Dialog.33");
                        PELDEBEXMessageBox.Show(ex.Message, caption);
                        // Any remaining items are left unprocessed, and the caller gets no partial
                        // results.
                        return null;
                    }
                }
                else
                {
                    try
                    {
                        // A document move needs the source folder id as well as the destination,
                        // so the parent item found above is passed in, together with the logged-in
                        // user id.
                        m_server.DocumentDB.Move(Global.Global.LoginUserId,
                                                 item.Document.Id,
                                                 parentItem.Folder.FolderId,
                                                 destItem.Folder.FolderId);

                        // The rebuilt DocumentLong places the document in the destination folder
                        // and gives it one ItemRelation, copied from the dragged item's owner
                        // entity and item reference.
                        DocumentLong doc = new DocumentLong
                                               {
                                                   Document = item.Document,
                                                   FolderShort = destItem.Folder,
                                                   ItemRelation = new[]
                                                                                           {
                                                                                               new ItemRelation(
                                                                                                   item.EntityOwner.
                                                                                                       EntityType,
                                                                                                   item.EntityOwner.Id,
                                                                                                   item.ItemType,
                                                                                                   item.ItemId)
                                                                                           }
                                               };

                        results.Documents.Add(doc);
                    }
                    catch (Exception ex)
                    {
                        m_logger.Error("Failed to move documnet!", ex);

                        string caption = LanguageService.GetString("Common.Dialog.34");
                        PELDEBEXMessageBox.Show(ex.Message, caption);
                        return null;
                    }
                }
            }

            return results;
        }

        /// <summary>
        /// Turns drop results into DepotItems and inserts them into the list in one batch. It then
        /// selects and focuses the first inserted item. When results is null, because Drop failed,
        /// the list is left unchanged.
        /// </summary>
        private void UpdateGuiAfterDrop(DragDropInternalResults results, DepotItem destItem)
        {
            if (results == null)
                return;

            List<DepotItem> itemsToUpdate = new List<DepotItem>();
            Guid parentFolderId = destItem.Folder.FolderId;

            if (results.Folders != null && results.Folders.Count > 0)
            {
                // Folders are visited depth-first with a stack. The stack starts from the folders
                // whose parent is the destination and then takes each popped folder's children.
                // Because the order is last in, first out, pushing A then B adds B, and B's
                // subtree, before A.
                Stack<Folder> stackFolder = new Stack<Folder>();
                IList<Folder> childFolders = GetChildFolders(results.Folders, parentFolderId);
                foreach (Folder folder in childFolders)
                {
                    stackFolder.Push(folder);
                }
                while (stackFolder.Count > 0)
                {
                    Folder folder = stackFolder.Pop();
                    itemsToUpdate.Add(CreateFolderNode(folder));
                    childFolders = GetChildFolders(results.Folders, folder.Id);
                    foreach (Folder childFolder in childFolders)
                    {
                        stackFolder.Push(childFolder);
                    }
                }
            }

            if (results.Documents != null && results.Documents.Count > 0)
            {
                for (int i = 0; i < results.Documents.Count; i++)
                {
                    DocumentLong doc = results.Documents[i];
                    if (doc == null)
                        continue;
                    DepotItem item = CreateDocumentItemNode(doc);
                    // The new document node takes the destination's owner entity, not the owner
                    // from the drag source.
                    item.EntityOwner = destItem.EntityOwner;
                    itemsToUpdate.Add(item);
                }
            }

            //To avoid events
            m_ifLoading = true;
            // BeginUpdate batches the list changes. The finally block makes sure EndUpdate runs
            // and m_ifLoading is cleared even when adding the nodes throws.
            m_lvwList.BeginUpdate();
            try
            {
                m_lvwList.AddArgsRange(itemsToUpdate.ToArray());
                m_lvwList.Selection.Clear();
                m_lvwList.FocusedNode = null;

                //Focus only the first item
                for (int i = 0; i < itemsToUpdate.Count; i++)
                {
                    DepotItem item = itemsToUpdate[i];
                    TreeListNode node = m_lvwList.FindNodeByKeyID(item.UID);
                    if (node == null)
                        continue;
                    // Documents with a non-empty CheckoutUserId are shown as checked out, using
                    // the tick state image.
                    if (item.Document != null &&
                        item.Document.CheckoutUserId != Guid.Empty)
                        node.StateImageIndex = ShellIconList.Tick;
                    // Selection is tied to index 0, not to the first node that was found. If the
                    // first item has no node, nothing ends up selected or focused.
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

            // The selection and focus handlers are called directly with null arguments after the
            // batch update, so they must accept null event args.
            m_lvwList_SelectionChanged(this, null);
            m_lvwList_FocusedNodeChanged(this, null);

            m_lvwList.Focus();
        }

        /// <summary>
        /// Inserts pasteAsText after the localized "Paste" word wherever that word appears in
        /// pasteText. For example, "Paste here" with "as link" becomes "Paste as link here". Null
        /// input returns null, and text without the word comes back unchanged.
        /// </summary>
        private string GetPasteText(string pasteText, string pasteAsText)
        {
            return pasteText == null
                       ? null
                       : pasteText.Replace(LanguageService.GetString("Common.Button.Paste"),
                                           LanguageService.GetString("Common.Button.Paste") + " " + pasteAsText);
        }

        #endregion
        #region AfterInit
        public void AfterInit()
        {

        }
        #endregion
        #region Dispose
        /// <summary>
        /// On explicit disposal it reports the module as closing and detaches the language handler
        /// and the three module event handlers. It also removes drop support from the list, closes
        /// the document watcher and disposes the designer components, and only then reports the
        /// module as disposed. When called with disposing false, only the base class runs.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Closing is reported before anything is released, with a localized progress
                // message.
                ModuleInfoCollection.OnModuleDisposing(this,
                    LanguageService.GetString("Form.Main.Shell.Progress.Close.11"));

                LanguageService.LanguageChanged -= LanguageService_OnLanguageChanged;
                // The event keys and handlers must match the ones registered for this control;
                // otherwise the module would keep calling into the disposed control.
                ModuleInfoCollection.DefaultModule.
                    RemoveSupportedEvent("Synchronization.EventKeys.ItemSync", OnItemSync);
                ModuleInfoCollection.DefaultModule.
                    RemoveSupportedEvent("Default.EventKeys.FolderIconChanged", OnFolderIconChanged);
                ModuleInfoCollection.DefaultModule.
                    RemoveSupportedEvent("Default.EventKeys.ItemUpdated", OnItemUpdated);
                DragDropFacade.RemoveSupportedDrop(m_lvwList);
                m_documentWatcher.Close();
                if (components != null)
                {
                    components.Dispose();
                }


                // Reported last, once every subscription and resource above has been released.
                ModuleInfoCollection.OnModuleDisposed(this, null);
            }
            // The base call runs in both branches, so the base class always gets to release its
            // own resources.
            base.Dispose(disposing);
        }
        #endregion
    }
}
