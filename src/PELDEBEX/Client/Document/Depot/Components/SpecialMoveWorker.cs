/*
 * Runs as an asynchronous worker that moves items which already carry a document record into a
 * target folder and relates them to an entity. It collects the moved documents and any folders
 * held in m_createdFolder. For each item, _Run checks for cancellation, reports progress, checks
 * that the file exists and that the name is not already in the target folder, and fills in the
 * size. Items that have a document are then handed to MoveSpecial together with their owning
 * entity and original folder. Progress is counted per item, or taken from byte events when there
 * is a lone file.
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
using PELDEBEX.Library.CommonLibrary;
using PELDEBEX.Library.FormLibrary;
using PELDEBEX.ServerCluster.Common;
using PELDEBEX.ServerCluster.CustomException;
using PELDEBEX.ServerCluster.Document;
using PELDEBEX.ServerCluster.Object;
using PELDEBEX.ServerCluster.Relation;

namespace PELDEBEX.Client.Document.Depot.Components
{
	/// <summary>
	/// Summary description for SpecialMoveWorker.
	/// </summary>
	internal class SpecialMoveWorker : AsyncWorker<IList<SpecialMoveItem>, AssociateReturnArgs>
	{
		private static readonly ILog m_logger = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

		/// <summary>
		/// Stores a list of created folders. This is invalidated upon each method call.
		/// </summary>
		private readonly IDictionary<string, Folder> m_createdFolder = new Dictionary<string, Folder>();

		/// <summary>
		/// The default constructor pulls the document, folder and comment services from
		/// ServerProvider.Server; the second lets callers supply them.
		/// </summary>
		public SpecialMoveWorker(CtrlBaseTreeList<DepotItem> treeList, MultiEntityArgs lastRequest) :
			this(treeList, lastRequest, ServerProvider.Server.DocumentDB, ServerProvider.Server.FolderDB, ServerProvider.Server.CommentDB) { }

		public SpecialMoveWorker(CtrlBaseTreeList<DepotItem> treeList, MultiEntityArgs lastRequest, IDocumentDB itemDB, IFolderDB folderDB, ICommentDB commentDB)
		{
			m_treeList = treeList;
			m_lastRequest = lastRequest;
			m_itemDB = itemDB;
			m_folderDB = folderDB;
			m_commentDB = commentDB;
		}

		#region Method Summary

		/// <summary>
		/// Executes by adding and moving all the Items based on the parameters obtains 
		/// from the dictionary.
		/// </summary>
		/// <param name="param">Data to be uploaded.</param>
		protected override AssociateReturnArgs _Run(IList<SpecialMoveItem> param)
		{
			AssociateReturnArgs args = new AssociateReturnArgs();
			List<DocumentLong> documentItems = args.DocumentItems;
			List<Folder> folders = args.Folders;
			int curCount = 0, totalCount = param.Count;
			bool isSingleFile = false;
			// Exactly one item whose path is not a folder switches progress from item counts to
			// byte counts reported through AssociateOnProgress.
			if (totalCount == 1 && !Disk.IsFolder(param[0].Path))
			{
				m_itemDB.OnProgress += AssociateOnProgress;
				isSingleFile = true;
			}

			foreach (SpecialMoveItem item in param)
			{
				// Checked only between items; the progress handler is detached before the partial
				// results are returned.
				if (base.IfCancel)
				{
					if (isSingleFile) m_itemDB.OnProgress -= AssociateOnProgress;
					return args;
				}

				if (!isSingleFile)
				{
					curCount++;
					base.OnWorkerProgress(curCount, totalCount, string.Format(LanguageService.GetString("Message.Depot.54"), curCount, totalCount));
				}
				try
				{
					// An item whose file is missing locally is skipped after a warning, before any
					// server call is made for it.
					if (!File.Exists(item.Path))
					{
						PELDEBEXMessageBox.Show(LanguageService.GetString("Message.Depot.56"), LanguageService.GetString("Message.Depot.57"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
						continue;
					}
					// Only document, fax, link and recording entities are checked for a name
					// already in the target folder.
					if (item.Entity.EntityType == EntityType.Document || item.Entity.EntityType == EntityType.Fax || item.Entity.EntityType == EntityType.Link || item.Entity.EntityType == EntityType.Recording)
					{
						if (IsDuplicateFile(item.Folder.FolderId, item.Filename))
						{
							string message = string.Format(LanguageService.GetString("Message.Depot.29"), item.Filename);
							string caption = LanguageService.GetString("Message.Depot.30");
							PELDEBEXMessageBox.Show(message, caption, MessageBoxButtons.OK, MessageBoxIcon.Warning);
							continue;
						}
					}
					// Int64.MinValue marks an unknown size, so the length is read from disk and
					// written back onto the item.
					if (item.Size == Int64.MinValue)
					{
						FileInfo info = new FileInfo(item.Path);
						item.Size = info.Length;
					}
					// Items without a document record are passed over silently: nothing is moved
					// and nothing is added to the results.
					if (item.Document != null)
					{
						DocumentLong itemLong = new DocumentLong()
						{Document = item.Document, FolderShort = item.Folder, TempLoc = item.Path};

						// The relation names the existing document's id, so it can be compared
						// with relations already stored.
						ItemRelation relation = new ItemRelation(item.Entity.EntityType, item.Entity.Id, ItemType.Document, item.Document.Id);
						itemLong.ItemRelation = new[] {relation};
						// This unbraced if guards only the if that follows it. When the target
						// entity differs from the owner, an existing relation between that entity
						// and the document brings a warning and a skip. When the two are the same
						// entity, no such check is made.
						if(item.EntityOwner != item.Entity)
						if (m_itemDB.Contains(new ItemRelation(item.Entity.EntityType, item.Entity.Id, ItemType.Document, itemLong.Document.Id)))
						{
							string message = string.Format(LanguageService.GetString("Message.Depot.59"), item.Filename);
							string caption = LanguageService.GetString("Message.Depot.58");
							PELDEBEXMessageBox.Show(message, caption, MessageBoxButtons.OK, MessageBoxIcon.Warning);
							continue;
						}
						// MoveSpecial's return value is not kept; the locally built itemLong is
						// what goes into the results.
						m_itemDB.MoveSpecial(itemLong,item.EntityOwner, item.OriginalFolder);
						documentItems.Add(itemLong);
					}
				}
				catch (FileTransferException ex)
				{
					m_logger.Error("Failed to upload file!", ex);
					// A Cancel-type transfer failure breaks out of the loop with the results so
					// far; other failures are shown, and the loop goes on.
					if (ex.Type == FileTransferException.ExceptionType.Cancel)
					{
						break;
					}
					else
					{
						string message = ex.Message;
						string caption = LanguageService.GetString("Dialog.Document.4");
						PELDEBEXMessageBox.Show(message, caption, MessageBoxButtons.OK, MessageBoxIcon.Error);
					}
				}
				catch (Exception ex)
				{
					m_logger.Error("Failed to move document!", ex);
					string message = ex.Message;
					string caption = LanguageService.GetString("Dialog.Document.4");
					PELDEBEXMessageBox.Show(message, caption, MessageBoxButtons.OK, MessageBoxIcon.Error);
				}
				finally
				{
					// Runs for every item, skipped ones included. It detaches the single-file
					// handler, copies m_createdFolder's values into Folders and clears the
					// dictionary, so no folder is added twice.
					if (isSingleFile) m_itemDB.OnProgress -= AssociateOnProgress;
					folders.AddRange(m_createdFolder.Values);
					m_createdFolder.Clear();
				}
			}
			return args;
		}

		/// <summary>
		/// Method which reports the file transfer progress.
		/// </summary>
		/// <param name="sender">Triggeres the progress changes.</param>
		/// <param name="args">Information about the progress modifications.</param>
		private void AssociateOnProgress(object sender, FileTransferEventArgs args)
		{
			// Forwards transfer byte counts and the transfer message as worker progress.
			OnWorkerProgress(args.BytesTransferred, args.BytesTotal, args.Message);
		}

		#endregion

		protected CtrlBaseTreeList<DepotItem> m_treeList;
		private readonly IDocumentDB m_itemDB;
		private readonly IFolderDB m_folderDB;
		private readonly ICommentDB m_commentDB;
		private readonly MultiEntityArgs m_lastRequest;


        /// <summary>
        /// To check whether the DocumentShort.Name exists in the current FolderShort.
        /// </summary>
        /// <param name="parentFolderId"></param>
        /// <param name="fileName"></param>
        private bool IsDuplicateFile(Guid parentFolderId, string fileName)
        {
            // Names are fetched from the folder service on each call; matching is ordinal and
            // case-sensitive and stops at the first hit, e.g. "a.pdf" against ["b.pdf", "a.pdf"]
            // is true on the second entry.
            String[] fileArray = GetAllFiles(parentFolderId);
            bool isDuplicateFile = false;

            foreach (string file in fileArray)
            {
                if (file == fileName)
                {
                    isDuplicateFile = true;
                    break;
                }
            }

            return isDuplicateFile;
        }


        /// <summary>
        /// Returns the names of all the files present in the folder.
        /// </summary>
        /// <returns>returns the String array having the names of the Documents</returns>
        private String[] GetAllFiles(Guid parentFolderId)
        {
            // An empty folder gives an empty array, so nothing counts as a duplicate.
            IList<PELDEBEX.ServerCluster.Document.Document> folderFiles = m_folderDB.DocumentItemsFromFolderId(parentFolderId);

            String[] files = new String[folderFiles.Count];

            int count = 0;
            foreach (PELDEBEX.ServerCluster.Document.Document file in folderFiles)
                files[count++] = file.Name;

            return files;
        }

	}
}
