/*
 * Menu commands of the depot tree list, built on the selection in m_lvwList and on m_server,
 * m_lastRequest and m_logger. Most commands read the selected nodes or their DepotItems, ask for
 * confirmation when more than three items are selected, and hand the items to a worker that runs
 * with the main form as owner. Any exception is logged and shown in a message box. Save-copy, PDF
 * and zip commands move the worker's temporary output file to a path that was chosen or generated.
 * Category sync, compress and delete walk the tree with explicit stacks, and the state-changing
 * commands call SetButtons afterwards.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Text;

using System.IO;
using System.Windows.Forms;

using log4net;
using DevExpress.XtraTreeList.Nodes;
using DevExpress.Utils;
using DevExpress.XtraBars;

using PELDEBEX.Client;
using PELDEBEX.Client.Access.Cache;
using PELDEBEX.Client.Config;
using PELDEBEX.Client.Framework;
using PELDEBEX.Client.Framework.Attributes;
using PELDEBEX.Client.Framework.Business;
using PELDEBEX.Client.Framework.Documents;
using PELDEBEX.Client.Framework.Documents.DocumentDepot;
using PELDEBEX.Client.Framework.Documents.DocumentDepot.Types;
using PELDEBEX.Client.Framework.Documents.DocumentDepot.EventArgs;
using PELDEBEX.Client.Framework.Main.BusinessPanel.EventArgs;
using PELDEBEX.Client.Framework.Preference.EventArgs;
using PELDEBEX.Client.Framework.Preference.Types;
using PELDEBEX.ServerCluster.Document;
using PELDEBEX.Client.Icon;
using PELDEBEX.Client.Language;
using PELDEBEX.Client.Global;
using PELDEBEX.Client.Access.Proxy;
using PELDEBEX.Library.FormLibrary;
using PELDEBEX.Library.BaseWorker;


namespace PELDEBEX.Client.Document.Depot
{
    public sealed partial class ctrlDocumentDepot : PELDEBEX.Client.Framework.BaseUserControl, PELDEBEX.Library.BaseTreeList.ITreeListHost<DepotItem>
    {
        #region Private Functions
        /// <summary>
        /// Saves local copies of the selected items one at a time. Each item gets its own save
        /// dialog, prefilled with the document name, and its own single-item download. Cancelling a
        /// dialog ends the loop, so the remaining items are skipped. A failed download is reported,
        /// and the loop goes on to the next item.
        /// </summary>
        private void CopyLocal()
        {
            // The prompt appears only above three items: four selected asks first, three does not.
            // The count fills the message's format placeholder.
            if (m_lvwList.Selection.Count > 3)
            {
                if (PELDEBEX.Library.FormLibrary.PELDEBEXMessageBox.Show(this, string.Format(LanguageService.GetString("Message.Depot.13"), m_lvwList.Selection.Count), LanguageService.GetString("Message.Depot.14"), MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
                    return;
            }

            DepotItem item;
            for (int i = 0; i < m_lvwList.Selection.Count; ++i)
            {
                TreeListNode node = m_lvwList.Selection[i];
                item = m_lvwList.FindArgs(node);
                m_saveFileDialog.FileName = item.Document.Name;
                // Any dialog result other than Cancel continues with this item. Cancel breaks out
                // of the whole loop.
                if (m_saveFileDialog.ShowDialog(this) != DialogResult.Cancel)
                {
                    try
                    {
                        DownloadWorker worker = new DownloadWorker(m_lvwList);
                        // The worker gets a one-item list, so results[0] is this item's download.
                        // Its file is moved below, so after success it no longer sits at
                        // BinaryFilePath.
                        IList<DepotItem> results = worker.Run(new List<DepotItem>() { item }, true, true, Global.Global.FrmMain);
                        // The save dialog has confirmed overwriting an existing file; an earlier
                        // saved copy is read-only, so it is made writable and removed first.
                        if (File.Exists(m_saveFileDialog.FileName))
                        {
                            File.SetAttributes(m_saveFileDialog.FileName, FileAttributes.Normal);
                            File.Delete(m_saveFileDialog.FileName);
                        }
                        // File.Move throws when the target exists, which is why an old copy is
                        // deleted first.
                        File.Move(results[0].BinaryFilePath, m_saveFileDialog.FileName);
                        // The saved copy is left read-only, which is why a later overwrite of it
                        // must reset the attributes first.
                        File.SetAttributes(m_saveFileDialog.FileName, FileAttributes.ReadOnly);
                    }
                    catch (Exception ex)
                    {
                        // Only this item fails. The for loop carries on with the next selected
                        // node.
                        m_logger.Error("Failed to download items!", ex);
                        string caption = LanguageService.GetString("Common.Message.DownloadFailed.Caption");
                        PELDEBEX.Library.FormLibrary.PELDEBEXMessageBox.Show(this, ex.Message, caption, MessageBoxButtons.OK, MessageBoxIcon.Stop);
                    }
                }
                else
                    break;
            }
        }

        /// <summary>
        /// Checks in the selected items one by one through a frmCheckIn dialog. Each accepted
        /// dialog becomes a VersionRequest wrapped in CheckInArgs and sent to CheckInWorker.
        /// Cancelling stops the loop, but SetButtons still runs because break only leaves the loop.
        /// </summary>
        private void CheckIn()
        {
            if (m_lvwList.Selection.Count > 3)
            {
                if (PELDEBEX.Library.FormLibrary.PELDEBEXMessageBox.Show(this, string.Format(LanguageService.GetString("Message.Depot.15"), m_lvwList.Selection.Count), LanguageService.GetString("Message.Depot.16"), MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
                    return;
            }

            for (int i = 0; i < m_lvwList.Selection.Count; ++i)
            {
                DevExpress.XtraTreeList.Nodes.TreeListNode node = m_lvwList.Selection[i];
                // Selection and SelectionArgs are read at the same index. This pairs the node
                // whose state icon is cleared later with the item being checked in.
                DepotItem args = m_lvwList.SelectionArgs[i];

                // A fresh form is created and disposed for every item.
                using (frmCheckIn frm = new frmCheckIn())
                {
                    frm.LoadData(args.Document);
                    if (frm.ShowDialog(this) != DialogResult.Cancel)
                    {
                        VersionRequest request = new VersionRequest();
                        request.DocumentId = args.Document.Id;
                        request.DocumentName = args.Document.Name;
                        // Records the version id the document carries now, alongside the requested
                        // new label and comment.
                        request.OldVersionId = args.Document.VersionId;

                        // With versioning off, the label and comment id are copied from the
                        // document's latest stored version on the server. The request then repeats
                        // existing values instead of using the form's input.
                        if (frm.EnableVersion == false)
                        {
                            VersionLong version = m_server.VersionDB.Read(Global.Global.LoginUserId, args.Document.LatestVersionId);
                            request.VersionLabel = version.Version.Label;
                            request.CommentId = version.Version.CommentId;
                        }
                        else
                        {
                            request.VersionLabel = frm.VersionLabel;
                            // The form's comment text is stored as an HtmlTextItem under the first
                            // entity of the last request. Only the returned comment id goes into
                            // the request.
                            request.CommentId = m_server.CommentDB.SetComment(new PELDEBEX.Library.CommonLibrary.HtmlTextItem(frm.Comment), m_lastRequest.Entities[0].Entity);
                        }
                        // Set after the branch, so it matches whichever source supplied the label
                        // and comment.
                        request.CreateNewVersion = frm.EnableVersion;
                        CheckInArgs checkInArgs = new CheckInArgs();
                        checkInArgs.Item = args;
                        checkInArgs.VersionRequest = request;
                        try
                        {
                            CheckInWorker worker = new CheckInWorker(m_lvwList);
                            worker.Run(checkInArgs, true, false, Global.Global.FrmMain);
                            // The state icon is cleared only when the worker returns without
                            // throwing. On failure the node keeps its icon.
                            node.StateImageIndex = -1;
                        }
                        catch (Exception ex)
                        {
                            m_logger.Error(ex);
                            string caption = LanguageService.GetString("Common.Dialog.28");
                            PELDEBEX.Library.FormLibrary.PELDEBEXMessageBox.Show(ex.Message, caption);
                        }
                    }
                    else
                    {
                        // Items already checked in stay checked in. The rest of the selection is
                        // not offered.
                        break;
                    }
                }
            }
            SetButtons();
        }

        /// <summary>
        /// Checks out the whole selection in a single worker call, with one confirmation above
        /// three items and one error message for the batch.
        /// </summary>
        private void CheckOut()
        {
            IList<DepotItem> args = m_lvwList.SelectionArgs;
            // The threshold is tested on the item list, while the message shows the node selection
            // count.
            if (args.Count > 3)
            {
                if (PELDEBEX.Library.FormLibrary.PELDEBEXMessageBox.Show(this, string.Format(LanguageService.GetString("Message.Depot.17"), m_lvwList.Selection.Count), LanguageService.GetString("Message.Depot.18"), MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
                    return;
            }

            try
            {
                CheckOutWorker worker = new CheckOutWorker(m_lvwList);
                worker.Run(args, true, false, Global.Global.FrmMain);
            }
            catch (Exception ex)
            {
                m_logger.Error(ex);
                string caption = LanguageService.GetString("Common.Dialog.26");
                PELDEBEX.Library.FormLibrary.PELDEBEXMessageBox.Show(ex.Message, caption);
            }

            // Runs whether the worker succeeded or threw, so the menu reflects whatever state the
            // items reached.
            SetButtons();
        }

        /// <summary>
        /// Reverts the whole selection in a single worker call, following the same confirm, run and
        /// report pattern as CheckOut. This worker is also given the document database.
        /// </summary>
        private void Revert()
        {
            IList<DepotItem> args = m_lvwList.SelectionArgs;
            if (m_lvwList.Selection.Count > 3)
            {
                if (PELDEBEX.Library.FormLibrary.PELDEBEXMessageBox.Show(this, string.Format(LanguageService.GetString("Message.Depot.21"), m_lvwList.Selection.Count), LanguageService.GetString("Message.Depot.22"), MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
                    return;
            }

            try
            {
                RevertWorker worker = new RevertWorker(m_lvwList, m_server.DocumentDB);
                worker.Run(args, true, false, Global.Global.FrmMain);
            }
            catch (Exception ex)
            {
                m_logger.Error(ex);
                string caption = LanguageService.GetString("Common.Dialog.29");
                PELDEBEX.Library.FormLibrary.PELDEBEXMessageBox.Show(ex.Message, caption);
            }

            // Refreshes the menu state after revert, even after an error.
            SetButtons();
        }

        /// <summary>
        /// Shows the version history of the first selected item in a modal form. It requires at
        /// least one selected item.
        /// </summary>
        private void VersionHistory()
        {
            DepotItem item = m_lvwList.SelectionArgs[0];
            using (FrmVersionHistory frm = new FrmVersionHistory())
            {
                frm.LoadVersion(item);
                frm.ShowDialog(this);
            }
        }

        private void Diff()
        {
            DepotItem item = m_lvwList.SelectionArgs[0];
        }

        /// <summary>
        /// Hands the selection to CutWorker without a confirmation and without calling SetButtons.
        /// Errors share the caption used by Copy.
        /// </summary>
        private void Cut()
        {
            IList<DepotItem> args = m_lvwList.SelectionArgs;
            try
            {
                PELDEBEX.Client.Document.Depot.Components.CutWorker worker = new PELDEBEX.Client.Document.Depot.Components.CutWorker(m_lvwList);
                worker.Run(args, true, false, Global.Global.FrmMain);
            }
            catch (Exception ex)
            {
                m_logger.Error(ex);
                string caption = LanguageService.GetString("Common.Dialog.4");
                PELDEBEX.Library.FormLibrary.PELDEBEXMessageBox.Show(ex.Message, caption);
            }
        }

        /// <summary>
        /// Hands the selection to CopyWorker, which is also given the document database. There is
        /// no confirmation, and errors are logged and shown.
        /// </summary>
        private void Copy()
        {
            IList<DepotItem> args = m_lvwList.SelectionArgs;
            try
            {
                CopyWorker worker = new CopyWorker(m_lvwList, m_server.DocumentDB);
                worker.Run(args, true, false, Global.Global.FrmMain);
            }
            catch (Exception ex)
            {
                m_logger.Error(ex);
                string caption = LanguageService.GetString("Common.Dialog.4");
                PELDEBEX.Library.FormLibrary.PELDEBEXMessageBox.Show(ex.Message, caption);
            }
        }

        /// <summary>
        /// Converts the selection to PDF and moves each successful output into a "My PDF Files"
        /// folder under the depot path, under a name from AutoFilename. A failed conversion gets
        /// its own warning, and a final message reports how many files were saved.
        /// </summary>
        private void ConvertToPDF()
        {
            string myDepotPath = Path.GetFullPath(Global.Global.MyDepotPath);

            // For a depot path of D:\Depot this gives D:\Depot\My PDF Files with no trailing
            // separator. AutoFilename adds the separator itself.
            string pdfFilePath = string.Format("{0}{1}{2}", myDepotPath, Path.DirectorySeparatorChar, "My PDF Files");
            // Directory.CreateDirectory also creates any missing parent folders.
            if (!Directory.Exists(pdfFilePath))
                Directory.CreateDirectory(pdfFilePath);

            IList<DepotItem> args = m_lvwList.SelectionArgs;
            try
            {
                ConvertToPDFWorker convertWorker = new ConvertToPDFWorker();
                IList<ConversionResult> results = convertWorker.Run(args, true, false, Global.Global.FrmMain);
                int numSaved = 0;

                foreach (ConversionResult result in results)
                {
                    // A result counts only when it reports success and has a temp location.
                    // Anything else gets a warning naming the document, and the loop continues.
                    if (result.IfSuccess && result.OutputTempLoc != null)
                    {
                        string fullPath = AutoFilename(pdfFilePath, result.DocumentName);
                        File.Move(result.OutputTempLoc, fullPath);
                        numSaved++;
                    }
                    else
                    {
                        PELDEBEXMessageBox.Show(string.Format(LanguageService.GetString("Message.Depot.25"), result.DocumentName), LanguageService.GetString("Message.Depot.26"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    }
                }

                // Without any saved file no summary is shown. A count of one picks the singular
                // message, and larger counts pick the plural one.
                if (numSaved > 0)
                {
                    string msg = null;
                    if (numSaved == 1)
                    {
                        msg = string.Format(LanguageService.GetString("Message.Depot.27"), numSaved);
                    }
                    else
                    {
                        msg = string.Format(LanguageService.GetString("Message.Depot.55"), numSaved);
                    }
                    PELDEBEXMessageBox.Show(msg, LanguageService.GetString("Message.Depot.28"), MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
            }
            catch (Exception ex)
            {
                m_logger.Error(ex);
                string caption = LanguageService.GetString("Common.Dialog.31");
                PELDEBEX.Library.FormLibrary.PELDEBEXMessageBox.Show(ex.Message, caption);
            }
        }

        /// <summary>
        /// Automaticly modify the filename if it's duplicated
        /// </summary>
        /// <param name="folder">full output folder path</param>
        /// <param name="documentName">document name</param>
        /// <returns>output file name</returns>
        private static string AutoFilename(string folder, string documentName)
        {
            int counter = 1;
            // The document's extension is replaced: "Report.docx" in folder F first tries
            // F\Report.pdf.
            string fullPath = string.Format("{0}{1}{2}.pdf",
                                folder,
                                Path.DirectorySeparatorChar,
                                Path.GetFileNameWithoutExtension(documentName));
            // The plain name is used whenever no file of that name exists yet.
            if (File.Exists(fullPath) == false)
            {
                return fullPath;
            }
            else
            {
                // Otherwise suffixes are tried from 1 upward. If Report.pdf and Report_1.pdf
                // exist, the loop checks Report_1.pdf, then returns Report_2.pdf.
                while (true)
                {
                    string newFilename = string.Format("{0}_{1}.pdf",
                                                 Path.GetFileNameWithoutExtension(documentName),
                                                 counter);
                    // Suffixed names are built from the bare file name, and the folder and
                    // separator are added here.
                    fullPath = string.Format("{0}{1}{2}",
                                                folder,
                                                Path.DirectorySeparatorChar,
                                                newFilename);
                    if (File.Exists(fullPath) == false)
                    {
                        break;
                    }
                    counter++;
                }
                return fullPath;
            }
        }

        /// <summary>
        /// Zips the selected documents, expanding each selected folder into all the documents
        /// beneath it. Every document is paired with its folder path relative to the top of the
        /// tree. The zip is named after the first entity of the last request and moved into "My Zip
        /// Files" under the depot path.
        /// </summary>
        private void Compress()
        {
            string myDepotPath = Path.GetFullPath(Global.Global.MyDepotPath);

            // Unlike the PDF folder, this path ends with a separator. It is passed that way to
            // Disk.AutoFilename.
            string zipFilePath = string.Format("{0}{1}{2}{3}",
                    myDepotPath, Path.DirectorySeparatorChar, "My Zip Files", Path.DirectorySeparatorChar);
            if (!Directory.Exists(zipFilePath))
                Directory.CreateDirectory(zipFilePath);

            // Maps a parent folder's UID to its backslash-joined folder path. Documents that share
            // a parent compute that path only once.
            IDictionary<String, String> prefix = new Dictionary<String, String>();
            IList<DepotItem> args = m_lvwList.SelectionArgs;
            List<DepotItem> Unprocessed_Items = new List<DepotItem>();
            IList<CompressItem> compressItems = new List<CompressItem>();

            foreach (DepotItem item in args)
            {
                if (item.Type == DepotItemType.Document)
                {
                    // The Contains check keeps a document listed once when it is both selected
                    // directly and found through a selected folder.
                    if (!Unprocessed_Items.Contains(item))
                        Unprocessed_Items.Add(item);
                }
                else
                {
                    // Folders are expanded depth-first with an explicit stack. Documents found are
                    // collected, and other children are pushed so their own children get scanned.
                    Stack<TreeListNode> stack = new Stack<TreeListNode>();
                    TreeListNode current_node = m_lvwList.FindNode(item.UID);
                    stack.Push(current_node);
                    while (stack.Count > 0)
                    {
                        current_node = stack.Pop();
                        foreach (TreeListNode child in current_node.Nodes)
                        {
                            DepotItem child_item = m_lvwList.FindArgs(child);
                            if (child_item.Type == DepotItemType.Document && !Unprocessed_Items.Contains(child_item))
                                Unprocessed_Items.Add(child_item);
                            else
                                stack.Push(child);
                        }
                    }
                }
            }
            DepotItem[] all_items = Unprocessed_Items.ToArray();

            // A selection of empty folders yields no documents. A message is shown and nothing is
            // compressed.
            if (all_items.Length == 0)
            {
                PELDEBEXMessageBox.Show(LanguageService.GetString("Message.Depot.47"), LanguageService.GetString("Message.Depot.48"));
                return;
            }

            foreach (DepotItem item in all_items)
            {
                // The path is built only for parents not yet in the cache.
                if (!prefix.ContainsKey(item.ParentID))
                {
                    string full_path = null;
                    DepotItem current_item = item;
                    // Walks upward from the document's parent and prepends each folder name. It
                    // stops at a folder whose path is cached, prepending that path, or at a folder
                    // whose ParentID is the empty Guid string. For a document in A\B with A at the
                    // top, the walk gives "B", then "A\B", and stores prefix[B] = "A\B".
                    while (true)
                    {
                        TreeListNode node = m_lvwList.FindNode(current_item.ParentID);
                        DepotItem dItem = m_lvwList.FindArgs(node);
                        // Cache keys are parent UIDs. This works because ParentID holds the parent
                        // item's UID, as UpdateCategories also sets it.
                        if (prefix.ContainsKey(dItem.UID))
                        {
                            if (full_path != null)
                                full_path = prefix[dItem.UID] + @"\" + full_path;
                            else
                                full_path = prefix[dItem.UID];
                            break;
                        }
                        else
                        {
                            if (full_path != null)
                                full_path = dItem.Folder.Name + @"\" + full_path;
                            else
                                full_path = dItem.Folder.Name;
                            if (dItem.ParentID == Guid.Empty.ToString())
                            {
                                break;
                            }
                        }
                        current_item = dItem;
                    }
                    prefix[item.ParentID] = full_path;
                }
                // Each CompressItem carries the document together with the folder path it gets
                // inside the archive.
                CompressItem compressItem = new CompressItem(prefix[item.ParentID], item);
                compressItems.Add(compressItem);
            }

            try
            {
                CompressWorker worker = new CompressWorker();
                string resultsLoc = worker.Run(compressItems, true, false, Global.Global.FrmMain);
                // A null location from the worker means nothing is saved and no message appears.
                if (resultsLoc != null)
                {
                    // With a first entity named "Sales", the default name is "Sales.zip".
                    // Disk.AutoFilename then receives it together with the zip folder.
                    string defaultFilename = string.Format("{0}{1}", m_lastRequest.Entities[0].Name, ".zip");
                    string fullPath = PELDEBEX.Library.CommonLibrary.Disk.AutoFilename(zipFilePath, defaultFilename);
                    File.Move(resultsLoc, fullPath);
                    PELDEBEXMessageBox.Show(string.Format(LanguageService.GetString("Message.Depot.49"), Path.GetFileName(fullPath), zipFilePath), LanguageService.GetString("Message.Depot.48"), MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
            }
            catch (Exception ex)
            {
                m_logger.Error(ex);
                string caption = LanguageService.GetString("Common.Dialog.32");
                PELDEBEX.Library.FormLibrary.PELDEBEXMessageBox.Show(ex.Message, caption);
            }
        }

        /// <summary>
        /// Mirrors the cached document-category tree as folders under the first root node of the
        /// list, visiting categories depth-first. The map ties each category to its tree-list node.
        /// A child category matches an existing child folder by name, and a missing one is created
        /// on the server and added to the list.
        /// </summary>
        private void UpdateCategories()
        {
            IItemTree categories = PELDEBEX.Client.Access.Cache.Shared.DocumentCategoryDB.ReadTree();
            ItemTreeNode rootCategory = categories.RootItem;
            TreeListNode rootNode = m_lvwList.Nodes[0];
            IDictionary<ItemTreeNode, TreeListNode> map = new Dictionary<ItemTreeNode, TreeListNode>();
            // Invariant: every category pushed on the stack already has a tree-list node in the
            // map, starting with root category to first root node.
            map[rootCategory] = rootNode;

            Stack<ItemTreeNode> stack = new Stack<ItemTreeNode>();
            stack.Push(rootCategory);
            while (true)
            {
                if (stack.Count == 0)
                {
                    break;
                }
                ItemTreeNode currentCategory = stack.Pop();
                TreeListNode currentNode = map[currentCategory];
                ItemTreeNode[] childrenCategory = categories.GetChildItems(currentCategory);
                foreach (ItemTreeNode childCategory in childrenCategory)
                {
                    DocumentCategoryItem realCategoryItem = (DocumentCategoryItem)childCategory;
                    bool found = false;
                    foreach (TreeListNode childNode in currentNode.Nodes)
                    {
                        DepotItem item = m_lvwList.FindArgs(childNode);
                        // Only direct folder children of the mapped node are compared, by exact
                        // name equality with the category name.
                        if (item.Type == DepotItemType.Folder && item.Folder.Name == realCategoryItem.CategoryName)
                        {
                            found = true;
                            map[childCategory] = childNode;
                            break;
                        }
                    }
                    if (!found)
                    {
                        DepotItem item = new DepotItem();
                        item.Type = DepotItemType.Folder;
                        item.Folder = new FolderShort();
                        // The folder name comes from GenerateNewFolderName, which is given the
                        // category name and the parent node.
                        item.Folder.Name = GenerateNewFolderName(realCategoryItem.CategoryName, currentNode);
                        item.EntityOwner = m_lastRequest.Entities[0].Entity;
                        DepotItem parentDepotItem = m_lvwList.FindArgs(currentNode);
                        // ParentID holds the parent item's UID, the link the tree list and
                        // Compress's path walk use.
                        item.ParentID = parentDepotItem.UID;
                        item.ImageIndex = ShellIconList.InstanceOf().GetFolderIconIndex(realCategoryItem.IconIndex);

                        PELDEBEX.ServerCluster.Document.Folder folder = new PELDEBEX.ServerCluster.Document.Folder();
                        folder.Name = item.Folder.Name;
                        // The server record links to the parent by FolderId rather than by the
                        // tree-list UID.
                        folder.ParentId = parentDepotItem.Folder.FolderId;

                        try
                        {
                            // On failure the method returns at once. Folders created earlier in
                            // this run remain, and nothing further is visited.
                            item.Folder.FolderId = m_server.FolderDB.Insert(folder, m_lastRequest.Entities[0].Entity);
                        }
                        catch (Exception ex)
                        {
                            m_logger.Error("Failed to add a new folder!", ex);
                            string caption = LanguageService.GetString("Common.Dialog.25");
                            PELDEBEX.Library.FormLibrary.PELDEBEXMessageBox.Show(ex.Message, caption);
                            return;
                        }

                        m_lvwList.AddArgs(item);
                        // The new node is looked up after AddArgs so the map can place this
                        // category's children under it.
                        TreeListNode node = m_lvwList.FindNode(item.UID);
                        map[childCategory] = node;
                        node.Expanded = true;
                    }
                    // Every child category is pushed, whether matched or created, so the whole
                    // category tree gets visited.
                    stack.Push(childCategory);
                }
            }
            m_lvwList.Nodes[0].Expanded = true;
        }

        /// <summary>
        /// Opens the preference module with the document-category type preselected. The module is
        /// created first, then told the type, then shown.
        /// </summary>
        private void SettingCategories()
        {
            IModule module = ModuleInfoCollection.InstanceOf()["Preference.Modules.frmPreference"].CreateModule(this, true);
            module.PerformAction("Preference.SupportedKeys.SelectPreferenceType", this, new PreferenceTypeEventArgs(PreferenceType.DocumentCategory));
            module.ShowUI(true, this);
        }

        /// <summary>
        /// Toggles the local-files panel next to the depot list for the two mutually exclusive
        /// buttons, My Computer and My Depot. The flag makes any nested call made while this one
        /// runs, such as one caused by changing the other button's Down state, return at once.
        /// </summary>
        private void SwitchLocalFiles(object sender)
        {
            if (m_isSwitchingLocalFiles)
                return;

            m_isSwitchingLocalFiles = true;
            this.SuspendLayout();
            try
            {
                // The panel shows only when the button that raised the call is down. The
                // file-explorer module is created once, docked to fill, and reused afterwards.
                if ((sender == m_mnuMyComputer && m_mnuMyComputer.Down) || (sender == m_mnuMyDepot && m_mnuMyDepot.Down))
                {
                    if (m_modFileExplorer == null)
                    {
                        m_modFileExplorer = ModuleInfoCollection.InstanceOf()["Documents.FileExplorer.Modules.ctrlFileExplorer"].CreateModule(this, true);
                        UserControl view = (UserControl)m_modFileExplorer;
                        view.Dock = DockStyle.Fill;
                        m_pnlLocalFiles.Controls.Add(view);
                    }
                    m_splitter.Visible = true;
                    m_pnlLocalFiles.Visible = true;
                    m_lvwList.BringToFront();
                }
                else
                {
                    // Otherwise the splitter and panel are hidden, and the module itself is kept
                    // for later.
                    if (m_pnlLocalFiles != null)
                    {
                        m_splitter.Visible = false;
                        m_pnlLocalFiles.Visible = false;
                    }
                }

                // Pressing one button releases the other. The explorer is told which view to show
                // only when the sender is down, and in that case the module was created above.
                if (sender == m_mnuMyComputer)
                {
                    m_mnuMyDepot.Down = false;
                    if (m_mnuMyComputer.Down)
                        m_modFileExplorer.PerformAction("Documents.FileExplorer.SupportedKeys.ShowLocalFiles", this, null);
                }
                else if (sender == m_mnuMyDepot)
                {
                    m_mnuMyComputer.Down = false;
                    if (m_mnuMyDepot.Down)
                        m_modFileExplorer.PerformAction("Documents.FileExplorer.SupportedKeys.ShowMyDepot", this, null);
                }
            }
            finally
            {
                // Resuming layout and clearing the flag happen even when module creation or an
                // action throws, so later toggles still work.
                this.ResumeLayout(true);
                m_isSwitchingLocalFiles = false;
            }
        }
        #endregion

        #region 事件处理
        /// <summary>
        /// The Delete key is ignored without the delete permission. It also deletes only while the
        /// Delete menu item is enabled, so the key follows the menu's state. The previous cursor
        /// comes back in finally.
        /// </summary>
        private void m_lvwList_KeyDelete(object sender, IList<DepotItem> objects, KeyEventArgs e)
        {
            if (!Administration.IsAllowed(Permission.AllowDeleteItems))
                return;

            Cursor saved = Cursor.Current;
            Cursor.Current = Cursors.WaitCursor;
            try
            {
                if (m_mnuDelete.Enabled)
                    Delete();
            }
            finally
            {
                Cursor.Current = saved;
            }
        }

        /// <summary>
        /// Deletes the selected nodes together with all their descendants. It asks first when the
        /// total reaches the configured prompt threshold, then passes the items to DeleteWorker in
        /// reversed collection order.
        /// </summary>
        private void Delete()
        {
            TreeListNode[] selectedNodes = new TreeListNode[m_lvwList.Selection.Count];
            for (int i = 0; i < m_lvwList.Selection.Count; ++i)
                selectedNodes[i] = m_lvwList.Selection[i];

            // Collects nodes depth-first. The Contains check counts a node once even when it is
            // both selected and inside another selected folder, as with folder F and its child D
            // both selected.
            Stack<TreeListNode> all_stack = new Stack<TreeListNode>();
            for (int i = 0; i < m_lvwList.Selection.Count; ++i)
                all_stack.Push(m_lvwList.Selection[i]);
            IList<TreeListNode> all_items = new List<TreeListNode>();
            while (all_stack.Count != 0)
            {
                TreeListNode item = all_stack.Pop();
                if (all_items.Contains(item)) //have added this node before
                    continue;
                all_items.Add(item);
                for (int i = 0; i < item.Nodes.Count; i++)
                    all_stack.Push(item.Nodes[i]);
            }

            // The threshold is compared with the expanded count, not just the selection. More than
            // one item gives the counted message, and a single item gives the single-item message.
            if ((all_items.Count >= ClientPrompt.Prompt.ListItemsConfirmDelete))
            {
                string msg = all_items.Count > 1
                    ? string.Format(LanguageService.GetString("Message.Depot.11"), all_items.Count)
                    : LanguageService.GetString("Message.Depot.46");
                if (PELDEBEXMessageBox.Show(this,
                    msg,
                    LanguageService.GetString("Message.Depot.12"),
                    MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
                    return;
            }

            // A node reached through its parent is added after that parent. Reversing the list
            // puts such children ahead of their parent.
            List<DepotItem> args = new List<DepotItem>();
            for (int i = 0; i < all_items.Count; i++)
            {
                args.Add(m_lvwList.FindArgs(all_items[all_items.Count - i - 1]));
            }

            try
            {
                // The worker also receives the last request along with the ordered items.
                DeleteWorker worker = new DeleteWorker(m_lvwList, m_lastRequest);
                worker.Run(new DeleteParam<DepotItem> { Args = args }, true, false, Global.Global.FrmMain);
            }
            catch (Exception ex)
            {
                m_logger.Error(ex);
                string caption = LanguageService.GetString("Common.Dialog.5");
                PELDEBEXMessageBox.Show(ex.Message, caption);
            }
        }
        #endregion

    }
}
