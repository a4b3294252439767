/*
 * Runs the document depot's item commands: check-out, revert, version history, cut, copy, zip
 * export, mirroring document categories as folders, preferences, the local-files view toggle and
 * the Delete key. Check-out, revert, cut, copy and compress read the tree's current selection and
 * pass it to a worker's Run with success messages on and exceptions off, under the main form. Each
 * of those catches any exception, logs it and shows a localized error box. They share TreeList,
 * client.DocumentDB, entityArgs.Entities[0] and the fields isSwitchingView and localModule.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using CheckOutWorkers;
using Compression;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid;
using DevExpress.XtraTreeList.Nodes;
using DragDropWorkers;
using Microsoft.Extensions.Logging;
using static PELDEBEX.Client.Access.Cache.Shared;
using PELDEBEX.Client.Access.Proxy;
using PELDEBEX.Client.Framework;
using PELDEBEX.Client.Framework.Attributes;
using PELDEBEX.Client.Framework.Business;
using PELDEBEX.Client.Framework.Documents.DocumentDepot;
using PELDEBEX.Client.Framework.Documents.DocumentDepot.EventArgs;
using PELDEBEX.Client.Framework.Documents.DocumentDepot.Types;
using PELDEBEX.Client.Framework.Main.BusinessPanel.EventArgs;
using PELDEBEX.Client.Framework.Preference.EventArgs;
using PELDEBEX.Client.Framework.Preference.Types;
using PELDEBEX.Client.Global;
using PELDEBEX.Client.Icon;
using PELDEBEX.Client.Language;
using PELDEBEX.Library.BaseTreeList;
using PELDEBEX.Library.FormLibrary;
using PELDEBEX.ServerCluster.Document;
using PELDEBEX.ServerCluster.Entity;
using PELDEBEX.Utils.Common;
using PELDEBEX.Utils.Zip;

namespace PELDEBEX.Client.Document.Depot;

public sealed partial class CtrlDocumentDepot : BaseUserControl, ITreeListHost<DepotItem>
{
		private void CheckOutItems()
			{
				// The selection is read before the prompt, so the list given to the worker is the
				// one the user confirmed.
				IList<DepotItem> selectedItems = TreeList.SelectionArgs;
				// Only selections of more than three items ask for confirmation. Smaller
				// selections are checked out without a prompt.
				if (selectedItems.Count > 3 && PELDEBEXMessageBox.Show(this, string.Format(LanguageService.GetString("Message.Depot.17"), TreeList.Selection.Count), LanguageService.GetString(LanguageString.FrmStrConfirm), MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
				{
					return;
				}
				try
				{
					// The worker takes the tree as well as the document database, so it can act on
					// the same nodes the user selected.
					CheckOutWorkers.CheckOutWorker checkOutWorker = new CheckOutWorkers.CheckOutWorker(TreeList, client.DocumentDB);
					checkOutWorker.Run(selectedItems, showSucceedMessage: true, throwExceptions: false, Global.Global.FrmMain);
				}
				catch (Exception exception)
				{
					logger.LogError(exception, "PerformCheckOut fail.");
					PELDEBEXMessageBox.Show(LanguageService.GetString(LanguageString.FrmStrDocumentDepotDeleteFail), LanguageService.GetString(LanguageString.FrmStrError), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
				}
				// This runs after success or after a caught failure, but not when the prompt is
				// declined; the toolbar then shows the items' new state.
				UpdateButtonStates();
			}


	private void RevertItems()
		{
			IList<DepotItem> selectedItems = TreeList.SelectionArgs;
			// Revert, like check-out, only asks when more than three items are selected.
			if (TreeList.Selection.Count > 3 && PELDEBEXMessageBox.Show(this, LanguageService.GetString("Message.Depot.21", TreeList.Selection.Count), LanguageService.GetString(LanguageString.FrmStrConfirm), MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
			{
				return;
			}
			try
			{
				// RevertWorker is built and run the same way as the check-out worker, with the
				// tree and the document database.
				RevertWorker revertWorker = new RevertWorker(TreeList, client.DocumentDB);
				revertWorker.Run(selectedItems, showSucceedMessage: true, throwExceptions: false, Global.Global.FrmMain);
			}
			catch (Exception exception)
			{
				logger.LogError(exception, "PerformRestore fail.");
				PELDEBEXMessageBox.Show(LanguageService.GetString(LanguageString.FrmStrDocumentDepotRestoreFail), LanguageService.GetString(LanguageString.FrmStrError), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
			}
			UpdateButtonStates();
		}

	private void ShowVersionHistory()
		{
			// Only the first selected item is shown; with an empty selection, index 0 throws, so
			// callers must ensure something is selected.
			DepotItem depotItem = TreeList.SelectionArgs[0];
			using FrmVersionHistory frmVersionHistory = new FrmVersionHistory();
			frmVersionHistory.LoadVersion(depotItem);
			frmVersionHistory.ShowDialog(this);
		}
	private void Diff()
		{
		}
	private void Cut()
		{
			IList<DepotItem> selectedItems = TreeList.SelectionArgs;
			try
			{
				// Unlike the copy command, cut builds DragCopyWorker from the tree alone, with no
				// document database.
				DragCopyWorker cutWorker = new DragCopyWorker(TreeList);
				// Cut and copy do not call UpdateButtonStates afterwards, unlike check-out and
				// revert.
				cutWorker.Run(selectedItems, showSucceedMessage: true, throwExceptions: false, Global.Global.FrmMain);
			}
			catch (Exception exception)
			{
				logger.LogError(exception, "Cut fail.");
				PELDEBEXMessageBox.Show(LanguageService.GetString(LanguageString.FrmStrDocumentDepotActionFail, LanguageService.GetString(LanguageString.FrmStrDocumentDepotCut).ToLower()), LanguageService.GetString(LanguageString.FrmStrError), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
			}
		}

	private void CopyItems()
		{
			IList<DepotItem> selectedItems = TreeList.SelectionArgs;
			try
			{
				CopyWorker copyWorker = new CopyWorker(TreeList, client.DocumentDB);
				copyWorker.Run(selectedItems, showSucceedMessage: true, throwExceptions: false, Global.Global.FrmMain);
			}
			catch (Exception exception)
			{
				logger.LogError(exception, "Copy fail.");
				PELDEBEXMessageBox.Show(LanguageService.GetString(LanguageString.FrmStrDocumentDepotActionFail, LanguageService.GetString(LanguageString.FrmStrDocumentDepotCopy).ToLower()), LanguageService.GetString(LanguageString.FrmStrError), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
			}
		}


	private void CompressSelection()
		{
			string fullPath = Path.GetFullPath(Global.Global.MyDepotPath);
			// The export folder comes from a format string filled with the absolute depot path and
			// two directory separators; it is created on first use.
			string exportPath = String.Format(DesignerTexts.CtrlDocumentDepot_1, fullPath, Path.DirectorySeparatorChar, Path.DirectorySeparatorChar);
			if (!Directory.Exists(exportPath))
			{
				Directory.CreateDirectory(exportPath);
			}

			// Maps a file's ParentID to its folder path inside the zip, so files in the same
			// folder share one walk up the tree.
			IDictionary<string, string> folderPathMap = new Dictionary<string, string>();
			IList<DepotItem> selectedItems = TreeList.SelectionArgs;
			// Collects the distinct files to compress; the Contains checks keep a file that is
			// both selected and inside a selected folder from being added twice.
			List<DepotItem> targetItems = new List<DepotItem>();
			IList<CompressItem> compressItems = new List<CompressItem>();
			foreach (DepotItem selectedItem in selectedItems)
			{
				if (selectedItem.Type == DepotItemType.File)
				{
					if (!targetItems.Contains(selectedItem))
					{
						targetItems.Add(selectedItem);
					}

					continue;
				}

				// A selected folder is walked depth-first with an explicit stack: file children
				// are collected and other children are pushed to be expanded in turn.
				Stack<TreeListNode> folders = new Stack<TreeListNode>();
				var node = TreeList.FindNode(selectedItem.UID);
				folders.Push(node);
				while (folders.Count > 0)
				{
					var folder = folders.Pop();
					foreach (TreeListNode childNode in folder.Nodes)
					{
						var childItem = TreeList.FindArgs(childNode);
						if (childItem.Type == DepotItemType.File && !targetItems.Contains(childItem))
						{
							targetItems.Add(childItem);
							continue;
						}

						folders.Push(childNode);
					}
				}
			}

			var files = targetItems.ToArray();
			// A selection made only of empty folders yields no files, so a warning is shown and
			// nothing is zipped.
			if (files.Length == 0)
			{
				PELDEBEXMessageBox.Show(LanguageService.GetString(DesignerTexts.CtrlDocumentDepot_2), LanguageService.GetString(LanguageString.FrmStrTipWarnning));
				return;
			}

			foreach (DepotItem file in files)
			{
				if (!folderPathMap.ContainsKey(file.ParentID))
				{
					string path = null;
					var item = file;
					// Walks up from the file, prepending each parent folder's name with the
					// separator string. It stops at a parent whose path is already cached, adding
					// that cached path in front, or after adding a folder whose ParentID is the
					// empty Guid. Example: file in B under A, with A at the top, gives "A" sep
					// "B". A later file in C under B finds B cached and gets "A" sep "B" sep "C".
					while (true)
					{
						var parentNode = TreeList.FindNode(item.ParentID);
						var parentItem = TreeList.FindArgs(parentNode);
						if (folderPathMap.ContainsKey(parentItem.UID))
						{
							if (path != null)
							{
								path = folderPathMap[parentItem.UID] + DesignerTexts.CtrlDocumentDepot_3 + path;
							}
							else
							{
								path = folderPathMap[parentItem.UID];
							}

							break;
						}

						if (path != null)
						{
							path = parentItem.Folder.Name + DesignerTexts.CtrlDocumentDepot_3 + path;
						}
						else
						{
							path = parentItem.Folder.Name;
						}

						if (parentItem.ParentID == Guid.Empty.ToString())
						{
							break;
						}

						item = parentItem;
					}

					// Only the file's own parent folder is cached; the folders passed on the way
					// up are not added to the map.
					folderPathMap[file.ParentID] = path;
				}

				CompressItem compressItem = new CompressItem(folderPathMap[file.ParentID], file);
				compressItems.Add(compressItem);
			}

			try
			{
				ZipWorker compressWorker = new ZipWorker(client.DocumentDB);
				// Run returns the path of the zip it built, or null; on null nothing is moved and
				// no result message is shown.
				string zipPath = compressWorker.Run(compressItems, showSucceedMessage: true, throwExceptions: false,
					Global.Global.FrmMain);
				if (zipPath != null)
				{
					// The zip is named after the first entity's name plus a fixed suffix, and
					// placed at the path Disk.AutoFilename returns for the export folder.
					string zipName = entityArgs.Entities[0].Name + DesignerTexts.CtrlDocumentDepot_4;
					string exportedZipPath = Disk.AutoFilename(exportPath, zipName);
					File.Move(zipPath, exportedZipPath);
					PELDEBEXMessageBox.Show(
						LanguageService.GetString(LanguageString.FrmStrDocumentDepotCompressSucceed,
							Path.GetFileName(exportedZipPath), exportPath), LanguageService.GetString(LanguageString.FrmStrResult),
						MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
				}
			}
			catch (Exception exception)
			{
				logger.LogError(exception, "CompressFile fail.");
				PELDEBEXMessageBox.Show(
					LanguageService.GetString(LanguageString.FrmStrDocumentDepotCompressFail), LanguageService.GetString(LanguageString.FrmStrError),
					MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
			}
		}


	/// <summary>
	/// Mirrors the document category tree under the depot's first root node, creating any missing
	/// folders on the server and in the tree.
	/// </summary>
	private void SyncCategoryFolders()
		{
			var tree = DocumentCategoryDB.ReadTree();
			var rootCate = tree.RootItem;
			var rootFolder = TreeList.Nodes[0];
				// Pairs each category with its folder node; the root category pairs with the first
				// tree node.
				IDictionary<ItemTreeNode, TreeListNode> map = new Dictionary<ItemTreeNode, TreeListNode>();
				map[rootCate] = rootFolder;


				Stack<ItemTreeNode> stack = new Stack<ItemTreeNode>();
				stack.Push(rootCate);
				while (true)
				{
					if (stack.Count == 0)
					{
						break;
					}

					var category = stack.Pop();
					var folderNode = map[category];
					// Every child category gets a map entry, either the existing folder or the new
					// one, before it is pushed, so the lookup on the next pop always succeeds.
					foreach (ItemTreeNode child in tree.GetChildItems(category))
					{
						var childCategory = (DocumentCategoryItem)child;
					bool isContain = false;
					// An existing folder matches when its name equals the category name exactly.
					foreach (TreeListNode childNode in folderNode.Nodes)
					{
						var childItem = TreeList.FindArgs(childNode);
							if (childItem.Type == DepotItemType.Folder && childItem.Folder.Name == childCategory.CategoryName)
							{
								isContain = true;
								map[child] = childNode;
								break;
							}
						}

						if (!isContain)
						{
							DepotItem folder = new DepotItem
							{
								OwnerId = Global.Global.LoginUserId,
								Type = DepotItemType.Folder,
								Folder = new FolderShort {
									Name = GenerateFolderName(childCategory.CategoryName, folderNode)
								},
								FullPath = ((Crownwood.DotNetMagic.Controls.Node)childCategory).FullPath,
								EntityOwner = entityArgs.Entities[0].Entity
							};
						var parentArgs = TreeList.FindArgs(folderNode);
						folder.ParentID = parentArgs.UID;
						folder.ImageIndex = ShellIconList.InstanceOf().GetFolderIconIndex(childCategory.IconIndex);
						var serverFolder = new PELDEBEX.ServerCluster.Document.Folder
						{
							Name = folder.Folder.Name,
							ParentId = parentArgs.Folder.FolderId
						};


						try
						{
							// The server insert supplies the FolderId; the node is added to the
							// tree only after it succeeds.
							folder.Folder.FolderId = client.FolderDB.Insert(serverFolder, entityArgs.Entities[0].Entity);
						}
						catch (Exception ex)
						{
							logger.LogError(ex, "CreateDepotFolder fail.");
							PELDEBEXMessageBox.Show(LanguageService.GetString(LanguageString.FrmStrDocumentDepotCreateFolderFail), LanguageService.GetString(LanguageString.FrmStrError), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
							// A failed insert stops the whole sync; folders created before it stay
							// on the server and in the tree.
							return;
						}

					TreeList.AddArgs(folder);
					var newNode = TreeList.FindNode(folder.UID);
					map[child] = newNode;
					newNode.Expanded = true;
				}

				stack.Push(child);
			}
			}

			TreeList.Nodes[0].Expanded = true;
		}


		private void ShowPreferences()
		{
			// Reuses the preference module's primary instance if one exists, otherwise creates one
			// owned by this control.
			IModule module = ModuleInfoCollection.InstanceOf()["Documents.Preference.Modules.ctrlDocumentPreference"].PrimaryModule ?? ModuleInfoCollection.InstanceOf()["Documents.Preference.Modules.ctrlDocumentPreference"].CreateModule(this, true);
			// The Depot preference page is selected before the module is shown.
			module.PerformAction("SelectPreference", this, new PreferenceTypeEventArgs(PreferenceType.Depot));
			module.ShowUI(showAsMDIDocument: false, this, true);
		}

		private void SwitchView(object sender)
		{
			// Setting Down on the other button below can fire this handler again. The isSwitchingView
			// guard makes that nested call return at once.
			if (isSwitchingView)
			{
				return;
			}

			isSwitchingView = true;
			SuspendLayout();
			// The local panel is shown only when the button that fired is now down; releasing that
			// button hides it.
			bool visible =  sender == viewFilesButton && viewFilesButton.Down || sender == viewAttachmentsButton && viewAttachmentsButton.Down;
			try
			{
				if (visible)
				{
					if (localModule == null)
					{
						// The local-files module is created once, on first show, docked to fill
						// the panel, and reused afterwards.
						localModule = ModuleInfoCollection.InstanceOf()["Extension.Interface.PanelControl.ctrlDocumentDepotExtPanel"].CreateModule(this, true);
						var control = (UserControl)localModule;
						control.Dock = DockStyle.Fill;
						m_pnlLocalFiles.Controls.Add(control);
					}

					localFilesSplitter.Visible = true;
					m_pnlLocalFiles.Visible = true;
					TreeList.BringToFront();
				}
				else if (m_pnlLocalFiles != null)
				{
					localFilesSplitter.Visible = false;
					m_pnlLocalFiles.Visible = false;
				}

				// The two view buttons exclude each other: pressing one releases the other, then
				// the module is told which view to show.
				if (sender == viewFilesButton)
				{
					viewAttachmentsButton.Down = false;
					if (viewFilesButton.Down)
					{
						localModule.PerformAction("ViewFile", this, null);
					}
				}
				else if (sender == viewAttachmentsButton)
				{
					viewFilesButton.Down = false;
					if (viewAttachmentsButton.Down)
					{
						localModule.PerformAction("ViewAttachment", this, null);
					}
				}
			}
			finally
			{
				// Layout resumes and the guard clears even if the module throws, so later clicks
				// still work.
				ResumeLayout(performLayout: true);
				isSwitchingView = false;
			}
		}

		private void HandleDeleteKey(object sender, IList<DepotItem> items, KeyEventArgs e)
		{
			// Deleting needs the AlterSharePolicy right on every selected item; without it the key
			// is ignored with no message.
			if (!PermissionDB.IsAuthorized(TreeList.SelectionArgs.ToArray(),
				AccessRight.AlterSharePolicy))
			{
				return;
			}

			Cursor current = Cursor.Current;
			Cursor.Current = Cursors.WaitCursor;
			try
			{
				// The Delete key acts only when the toolbar's delete button is visible, so both
				// routes obey the same rule.
				if (deleteButton.Visibility == BarItemVisibility.Always)
				{
					DeleteSelectedItems();
				}
			}
			finally
			{
				// The previous cursor comes back in the finally block, even if the delete throws.
				Cursor.Current = current;
			}
		}
	}
