/*
 * Associates local files and folders with business entities by uploading them, or by linking or
 * copying existing documents, in the background. Each top-level item is either a folder, whose
 * files are all uploaded into a server folder tree that mirrors the local tree, or a single file.
 * Items that are missing on disk, would duplicate a name already on the server, or are already
 * linked are skipped with a warning. Other failures are shown in a dialog and do not stop the
 * batch. Created documents and folders are gathered into the returned AssociateReturnArgs.
 * Progress is counted per file, or taken from the transfer itself when a single file is sent.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using log4net;
using PELDEBEX.Client.Access.Proxy;
using PELDEBEX.Client.Framework.Documents.DocumentDepot.EventArgs;
using PELDEBEX.Client.Framework.Main.BusinessPanel.EventArgs;
using PELDEBEX.Client.Language;
using PELDEBEX.Library.BaseTreeList;
using PELDEBEX.Library.BaseWorker;
using PELDEBEX.Library.CommonLibrary;
using PELDEBEX.Library.FormLibrary;
using PELDEBEX.ServerCluster.Common;
using PELDEBEX.ServerCluster.CustomException;
using PELDEBEX.ServerCluster.Document;
using PELDEBEX.ServerCluster.Object;
using PELDEBEX.ServerCluster.Relation;

namespace PELDEBEX.Client.Document.Depot.Components
{
	internal class AssociateWorker : AsyncWorker<IList<AssociateItem>, AssociateReturnArgs>
	{
        protected static readonly ILog m_logger = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
        /// <summary>
        /// Folders created on the server for the current top-level item, keyed by their relative
        /// directory path. CreateFolder reuses these entries so each directory level is inserted
        /// once per item, and the finally block in _Run moves them into the result and empties the
        /// map.
        /// </summary>
        readonly protected IDictionary<string, Folder> m_createdFolder = new Dictionary<string, Folder>();
        protected readonly ICommentDB m_commentDB;
        private readonly IFolderDB m_folderDB;
        protected readonly IDocumentDB m_itemDB;
        private readonly MultiEntityArgs m_lastRequest;
        protected CtrlBaseTreeList<DepotItem> m_treeList;

		public AssociateWorker(CtrlBaseTreeList<DepotItem> treeList, MultiEntityArgs lastRequest)
            : this(treeList, lastRequest, ServerProvider.Server.DocumentDB, ServerProvider.Server.FolderDB, ServerProvider.Server.CommentDB)
		{
		}

		public AssociateWorker(CtrlBaseTreeList<DepotItem> treeList, MultiEntityArgs lastRequest, IDocumentDB itemDB, IFolderDB folderDB, ICommentDB commentDB)
		{
			m_treeList = treeList;
            m_lastRequest = lastRequest;
			m_itemDB = itemDB;
			m_folderDB = folderDB;
            m_commentDB = commentDB;
		}

		#region AssociateWorker Members

		/// <summary>
		/// Aborts the transfer running in the document store. An upload stopped this way surfaces
		/// in _Run as a FileTransferException of the Cancel type, which ends the loop.
		/// </summary>
		protected override void _Cancel()
		{
            if (m_itemDB != null)
              m_itemDB.CancelFileTransfer();
		}

		protected override AssociateReturnArgs _Run(IList<AssociateItem> param)
		{
			AssociateReturnArgs returnArgs = new AssociateReturnArgs();
			List<ServerCluster.Document.DocumentLong> documentItems = returnArgs.DocumentItems;
			List<Folder> folders = returnArgs.Folders;

			// Perform the provided work.
			int curCount = 0;
			int totalCount = param.Count;
			// With exactly one plain file there is one transfer to watch, so the byte progress of
			// the store replaces the per-file counter; in every other case monitor stays false and
			// files are counted instead.
			bool monitor = false;

			// single file
			if (totalCount == 1 && !Disk.IsFolder(param[0].Path))
			{
				m_itemDB.OnProgress += AssociateOnProgress;
				monitor = true;
			}

			foreach (AssociateItem item in param)
			{
				// Checked before each item, so a cancel takes effect between items; the handler is
				// detached here because this return skips the finally block of the try below.
				if (IfCancel)
				{
					if (monitor) m_itemDB.OnProgress -= AssociateOnProgress;
					return returnArgs;
				}

				// Reporting a progress.
				if (!monitor)
				{
					// For a folder this counts the folder itself as one step, and its files are
					// then counted on top of that step.
					curCount++;
					OnWorkerProgress(curCount, totalCount, string.Format(LanguageService.GetString("Message.Depot.54"), curCount, totalCount));
				}
				try
				{
					if (Disk.IsFolder(item.Path))
					{
                        // Regardless of IE client or regular client, we must verify whether this path exists
                        if (!Directory.Exists(item.Path))
                        {
                            PELDEBEXMessageBox.Show(LanguageService.GetString("Message.Depot.56"), LanguageService.GetString("Message.Depot.57"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            continue;
                        }

						// move folder.
                        if (item.Entity.EntityType == EntityType.Opportunity ||
                            item.Entity.EntityType == EntityType.Project ||
                            item.Entity.EntityType == EntityType.Company)
                        {
                            string folderName = Disk.GetFolderName(item.Path);
                            if (IsDuplicateFolder(item.Folder.FolderId, folderName))
                            {
                                string message = string.Format(LanguageService.GetString("Message.Depot.05"), folderName);
                                string caption = LanguageService.GetString("Message.Depot.06");
                                PELDEBEXMessageBox.Show(message, caption, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                continue;
                            }
                        }
						IList<string> files = Disk.ListAllFiles(item.Path);
						// The denominator grows once a folder's files are known. For two items
						// where the first is a folder of 3 files, progress reads 1/2, then 2/5,
						// 3/5, 4/5, and the second item reports 5/5.
						totalCount += files.Count;

						// Root of the server tree for this folder; CreateFolder creates or reuses
						// the subfolders beneath it for each file.
						Folder parentFolder = new Folder { Id = item.Folder.FolderId, Name = item.Folder.Name };
						foreach (string file in files)
						{
							// cancel
							if (IfCancel) return returnArgs;

							curCount++;
							OnWorkerProgress(curCount, totalCount, string.Format(LanguageService.GetString("Message.Depot.54"), curCount, totalCount));

							var finfo = new FileInfo(file);
							string filename = finfo.Name;
							long filesize = finfo.Length;

							// Gives the server folder that matches the file's local directory,
							// creating any missing levels on the first file in each directory.
							Folder createdFolder = CreateFolder(parentFolder, item.Path, file);

							// insert item		
							ServerCluster.Document.DocumentLong documentItem = new ServerCluster.Document.DocumentLong() { Document = new ServerCluster.Document.Document() };
							documentItem.Document.Name = filename;
							documentItem.Document.Size = filesize;
							documentItem.FolderShort = new FolderShort(createdFolder);
							documentItem.TempLoc = file;
							documentItem.ItemRelation = new[]{ new ItemRelation(item.Entity.EntityType, item.Entity.Id, ItemType.Document, Guid.Empty) };
							var args = new FileUploadArgs(item.Entity, BinaryFileUploadType.Document, filename);

							string commentText = LanguageService.GetString("Form.Document.Depot.AssociateWorker.IntialComment");
							// The initial comment is stored first, and its id is passed to Insert
							// so the new document is created with that comment attached.
							Guid documentCommentId = m_commentDB.SetComment(new HtmlTextItem(commentText), item.Entity);
							documentItem = m_itemDB.Insert(documentItem, args, documentCommentId);
							documentItems.Add(documentItem);
						}
					}
					else
					{
						// check file.
                        if (!File.Exists(item.Path))
                        {
                            PELDEBEXMessageBox.Show(LanguageService.GetString("Message.Depot.56"), LanguageService.GetString("Message.Depot.57"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            continue;
                        }
						// The file check covers Personnel as well, unlike the folder check above,
						// and compares against documents already in the target server folder.
						if (item.Entity.EntityType == EntityType.Opportunity ||
							item.Entity.EntityType == EntityType.Project ||
							item.Entity.EntityType == EntityType.Company ||
                            item.Entity.EntityType == EntityType.Personnel)
						{
							if (IsDuplicateFile(item.Folder.FolderId, item.Filename))
							{
								string message = string.Format(LanguageService.GetString("Message.Depot.29"), item.Filename);
								string caption = LanguageService.GetString("Message.Depot.30");
								PELDEBEXMessageBox.Show(message, caption, MessageBoxButtons.OK, MessageBoxIcon.Warning);
								continue;
							}
						}
						// long.MinValue is the marker for a size that was not supplied, so the
						// size is read from the file on disk.
						if (item.Size == long.MinValue)	// Size is not inputed.
						{
							var fileInfo = new FileInfo(item.Path);
							item.Size = fileInfo.Length;
						}

						if (item.Document != null)	// Insert from existing.
						{
                            ServerCluster.Document.DocumentLong documentItem = new ServerCluster.Document.DocumentLong { Document = item.Document };
							documentItem.FolderShort = item.Folder;
							documentItem.TempLoc = item.Path;
							documentItem.ItemRelation = new[] { new ItemRelation(item.Entity.EntityType, item.Entity.Id, ItemType.Document, Guid.Empty) }; //blank item id for draft entities
							// Link mode adds a relation to the existing document, while the other
							// mode makes a server-side copy with a fresh initial comment.
							if (item.Mode == AssociateMode.Link)
							{
							    // Unlike the relation below, this lookup uses the document's real
							    // id, so an entity already linked to this document is caught and
							    // skipped.
							    if (
							        m_itemDB.Contains(
							            new ItemRelation(item.Entity.EntityType, item.Entity.Id, ItemType.Document,
							                             documentItem.Document.Id)))
							    {
							        string message = string.Format(LanguageService.GetString("Message.Depot.59"), item.Filename);
							        string caption = LanguageService.GetString("Message.Depot.58");
                                    PELDEBEXMessageBox.Show(message, caption, MessageBoxButtons.OK, MessageBoxIcon.Warning);
							        continue;
							    }
								// The item built here is added to the result as it is; Copy, by
								// contrast, returns the item it creates.
								m_itemDB.Link(documentItem);
							}
							else
							{
								string commentText = LanguageService.GetString("Form.Document.Depot.AssociateWorker.IntialComment");
								Guid documentCommentId = m_commentDB.SetComment(new HtmlTextItem(commentText), item.Entity);
								documentItem = m_itemDB.Copy(documentItem, documentCommentId);
							}
							documentItems.Add(documentItem);
						}
						else
						{
							ServerCluster.Document.DocumentLong documentItem = new ServerCluster.Document.DocumentLong { Document = new ServerCluster.Document.Document() };
							documentItem.Document.Name = item.Filename;
							documentItem.Document.Size = item.Size;
							documentItem.FolderShort = item.Folder;
							documentItem.TempLoc = item.Path;
							documentItem.ItemRelation = new[] { new ItemRelation(item.Entity.EntityType, item.Entity.Id, ItemType.Document, Guid.Empty) }; //blank item id for draft entities
						    var args = new FileUploadArgs(item.Entity, BinaryFileUploadType.Document, item.Filename);

							string commentText = LanguageService.GetString("Form.Document.Depot.AssociateWorker.IntialComment");
							Guid documentCommentId = m_commentDB.SetComment(new HtmlTextItem(commentText), item.Entity);
							documentItem = m_itemDB.Insert(documentItem, args, documentCommentId);
							documentItems.Add(documentItem);
						}
					}
				}
				catch (FileTransferException ex)
				{
					m_logger.Error("Failed to upload file!", ex);
					// A user cancel stops the remaining items without a dialog; the finally block
					// still runs.
					if (ex.Type == ServerCluster.CustomException.FileTransferException.ExceptionType.Cancel)
						break; //user canceled
					string message = ex.Message;
					string caption = LanguageService.GetString("Dialog.Document.4");
					PELDEBEXMessageBox.Show(message, caption, MessageBoxButtons.OK, MessageBoxIcon.Error);
				}
				catch (System.Exception ex)
				{
                    m_logger.Error("Failed to associate document!", ex);
					string message = ex.Message;
					string caption = LanguageService.GetString("Dialog.Document.4");
					PELDEBEXMessageBox.Show(message, caption, MessageBoxButtons.OK, MessageBoxIcon.Error);
				}
				finally
				{
					// Runs after every item, including those skipped by continue. Only the
					// single-file case attached the handler, so detaching happens at most once.
					// Folders created for this item move into the result, and the map is emptied
					// for the next item.
					if (monitor)
						m_itemDB.OnProgress -= AssociateOnProgress;
                    folders.AddRange(m_createdFolder.Values);
                    m_createdFolder.Clear();
				}
			}
			return returnArgs;
		}

		protected void AssociateOnProgress(object sender, FileTransferEventArgs args)
		{
			OnWorkerProgress(args.BytesTransferred, args.BytesTotal, args.Message);
		}

		protected bool IsDuplicateFolder(Guid parentFolderId, string childFolderName)
		{
			FolderShort childFolderShort;
		    return IsDuplicateFolder(parentFolderId, childFolderName, out childFolderShort);
		}

		/// <summary>
		/// Asks the server for the direct children of the parent and returns the first child whose
		/// name equals the given name with an ordinal, case-sensitive comparison. childFolder is
		/// that match, or null when none is found.
		/// </summary>
		protected bool IsDuplicateFolder(Guid parentFolderId, string childFolderName, out FolderShort childFolder)
		{
            var children = m_folderDB.FoldersFromParentId(parentFolderId);
			childFolder = null;
			bool duplicate = false;
            foreach (var child in children)
            {
				if (child.Name == childFolderName)
				{
					childFolder = child;
					duplicate = true;
					break;
				}
            }
            return duplicate;
		}

		/// <summary>
		/// Compares the given name, ordinal and case-sensitive, against the names of the documents
		/// held directly in the folder.
		/// </summary>
		protected bool IsDuplicateFile(Guid parentFolderId, string fileName)
		{
			var files = GetAllFiles(parentFolderId);
			bool duplicate = false;
			foreach (string name in files)
			{
				if (name == fileName)
				{
					duplicate = true;
					break;
				}
			}
			return duplicate;
		}

		/// <summary>
		/// Collects only the names of the documents in the folder, in the order the server returns
		/// them.
		/// </summary>
		private string[] GetAllFiles(Guid parentFolderId)
		{
			var documents = m_folderDB.DocumentItemsFromFolderId(parentFolderId);
			var result = new string[documents.Count];
			int count = 0;
			foreach (ServerCluster.Document.Document document in documents)
				result[count++] = document.Name;
			return result;
		}
		#endregion

		#region Utility Members
		/// <summary>
		/// Maps a file's local directory to a server folder, relative to the directory that
		/// contains rootPath, so the dropped folder itself becomes the first server level.
		/// relativeDir is split into segments. Each prefix, joined with backslashes, is looked up
		/// in m_createdFolder. A missing prefix is inserted under the folder found for the previous
		/// prefix, starting from parentFolder.Id. For a relative path "Reports\Q" the prefixes are
		/// "Reports" and then "Reports\Q", and the folder for the last prefix is returned.
		/// </summary>
		protected Folder CreateFolder(Folder parentFolder, string rootPath, string filePath)
		{
            //remove trailing backslash so the PathGetDirectoryName works correctly
            var separator = Path.DirectorySeparatorChar;
            // For "C:\Docs\Reports\" the trailing separator would make GetDirectoryName return
            // "C:\Docs\Reports" instead of its parent "C:\Docs", and every relative path would
            // then lose the root folder's name.
            if (rootPath.EndsWith(separator.ToString()))
                rootPath = rootPath.Substring(0, rootPath.Length - 1);
		    
            string fileDir = Path.GetDirectoryName(filePath);  //this is one directory higher 
            string rootPathContainer = Path.GetDirectoryName(rootPath);
            string relativeDir = Disk.GetRelativePath(rootPathContainer, fileDir);

			Folder folder = null;
			// A direct hit on the full relative path skips the walk, so the second and later files
			// in the same directory need no server lookups.
			if (m_createdFolder.ContainsKey(relativeDir))
			    folder = m_createdFolder[relativeDir];
			else
			{
				Guid parentFolderId = parentFolder.Id;
				string[] subFolders = relativeDir.Split(Path.DirectorySeparatorChar);
				for (int i = 0; i < subFolders.Length; i++)
				{
					var searchDir = String.Join("\\", subFolders, 0, i + 1);
				    if (m_createdFolder.ContainsKey(searchDir))
				    {
                        folder = m_createdFolder[searchDir];
				        parentFolderId = folder.Id;
				    }
				    else
					{
						// create new
						var newFolder = new Folder { Name = subFolders[i], ParentId = parentFolderId };
                        // Every created folder is inserted for the first entity of the last
                        // request, whichever entity the current item names.
                        newFolder.Id = m_folderDB.Insert(newFolder, m_lastRequest.Entities[0].Entity);
						folder = newFolder;
				        parentFolderId = folder.Id;
						m_createdFolder[searchDir] = newFolder;
					}
				}
			}
			return folder;
		}
		#endregion
	}

    /// <summary>
    /// An AssociateItem that also carries the owning entity and the folder the item came from, and
    /// passes everything else to the base constructors. One constructor takes an existing document
    /// and the other does not.
    /// </summary>
    internal class SpecialMoveItem: AssociateItem
    {
        public SpecialMoveItem(string filename, string path, long size, Guid binaryItemId, PELDEBEX.ServerCluster.Object.Entity entity, FolderShort folder, EntityBase entityOwner, FolderShort origFolder)
            : base(filename, path, size, binaryItemId, entity, folder)
        {
            EntityOwner = entityOwner;
            OriginalFolder = origFolder;
        }
        public SpecialMoveItem(string filename, string path, long size, Guid binaryItemId, PELDEBEX.ServerCluster.Object.Entity entity, ServerCluster.Document.Document document, FolderShort folder, EntityBase entityOwner, FolderShort origFolder)
            : base(filename, path, size, binaryItemId, entity, document, folder)
        {
            EntityOwner = entityOwner;
            OriginalFolder = origFolder;
        }

        public PELDEBEX.ServerCluster.Common.EntityBase EntityOwner;
        public FolderShort OriginalFolder;
    }
}
