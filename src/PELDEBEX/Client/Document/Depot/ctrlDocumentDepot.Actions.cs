/*
 * Loads the document depot of one selected entity into the tree list and keeps that list current.
 * It also turns the module's messages and menu commands into depot actions. OnLoad stores the
 * request in m_lastRequest, clears the tree and fills it through one QueryWorker, blocking on the
 * first load and running in the background after that. OnRefresh and OnItemSync compare their
 * arguments with m_lastRequest and call OnLoad again, so they do nothing until a load has stored a
 * request. OnItemUpdated and OnFolderIconChanged patch items already in the list instead of
 * reloading. SetButtons turns the current selection and feature flags into menu state, and
 * m_ifLoading and m_ifLoaded record where loading stands.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Text;
using System.Windows.Forms;
using DevExpress.XtraBars;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;
using PELDEBEX.Client.Framework;
using PELDEBEX.Client.Framework.Attributes;
using PELDEBEX.Client.Framework.Business;
using PELDEBEX.Client.Framework.Documents.DocumentDepot.EventArgs;
using PELDEBEX.Client.Framework.Documents.DocumentDepot.Types;
using PELDEBEX.Client.Framework.Synchronization.EventArgs;
using PELDEBEX.Client.Framework.Default.EventArgs;
using PELDEBEX.Client.Framework.Default.Types;
using PELDEBEX.Client.Framework.Main.BusinessPanel.EventArgs;
using PELDEBEX.Client.Language;
using PELDEBEX.Client.Icon;
using PELDEBEX.Client.Global;
using PELDEBEX.Client.Config;
using PELDEBEX.Library.FormLibrary;
using PELDEBEX.Library.BaseWorker;
using PELDEBEX.Library.BaseTreeList;
using PELDEBEX.ServerCluster.Common;
using PELDEBEX.ServerCluster.Document;
using PELDEBEX.ServerCluster.Object;
using PELDEBEX.ServerCluster.Relation;
using PELDEBEX.ServerCluster.License;

namespace PELDEBEX.Client.Document.Depot {
    /// <summary>
    /// Document depot module
    /// </summary>
    public sealed partial class ctrlDocumentDepot : PELDEBEX.Client.Framework.BaseUserControl, ITreeListHost<DepotItem> {
        private EventArgs OnLoad( string key, object sender, EventArgs e ) {
            MultiEntityArgs args = (MultiEntityArgs)e;

            // The request is stored before any check, so OnRefresh and OnItemSync later compare
            // against the most recent request, even one with no entities.
            m_lastRequest = args;
            if( m_lastRequest == null ) return null;

            // The flag is raised before the reset so it covers the whole reload; FinishedLoading,
            // or the synchronous branch below, lowers it again.
            m_ifLoading = true;

            // The tree and its selection are cleared before the early return, so a request with no
            // entities leaves an empty depot.
            ResetDepot();

            if( args.Entities.Count == 0 ) return null;
            if( m_lastRequest.Entities != null && m_lastRequest.Entities.Count != 0 ) m_lvwList.SetLoadingEntity( m_lastRequest.Entities[0] );

            // The worker is created and its handlers attached only once, so repeated loads reuse
            // it and each completion runs FinishedLoading a single time.
            if( m_queryWorker == null ) {
                m_queryWorker = new QueryWorker( m_lvwList );
                m_queryWorker.WorkerCompleted += new PELDEBEX.Library.FormLibrary.AsyncWorker<PELDEBEX.Library.BaseWorker.QueryParam, System.Collections.Generic.IList<PELDEBEX.Client.Framework.Documents.DocumentDepot.EventArgs.DepotItem>>.WorkerCompletedDelegate( m_queryWorker_WorkerCompleted );
                m_queryWorker.WorkerException += new PELDEBEX.Library.FormLibrary.AsyncWorker<PELDEBEX.Library.BaseWorker.QueryParam, System.Collections.Generic.IList<PELDEBEX.Client.Framework.Documents.DocumentDepot.EventArgs.DepotItem>>.WorkerExceptionDelegate( m_queryWorker_WorkerException );
            }
            // The MinValue to MaxValue range puts no date limit on the query; only the first
            // entity of the request is loaded.
            QueryParam param = new QueryParam( m_lastRequest.Entities[0].Entity, null, DateTime.MinValue, DateTime.MaxValue );
            // After the first successful pass, loads run in the background and the flags are reset
            // in m_queryWorker_WorkerCompleted. The first load blocks, so the control shows its
            // content at once.
            if( m_ifLoaded ) {
                m_queryWorker.BeginRun( param, false, false, null );
            } else {
                // A failed first load is logged and reported, but the flags below are still set,
                // so later loads take the background path.
                try {
                    m_queryWorker.Run( param, false, false, null );
                } catch( Exception ex ) {
                    m_logger.Error( "Failed to load document depot!", ex );
                    string text = LanguageService.GetString( "Form.Document.Depot.ctrlDocumentDepot.OnLoadSync.Message" );
                    string caption = LanguageService.GetString( "Common.Message.LoadFailed.Caption" );
                    PELDEBEXMessageBox.Show( this, text, caption, MessageBoxButtons.OK, MessageBoxIcon.Error );
                }

                m_ifLoading = false;
                m_ifLoaded = true;
                // Menu state is recomputed here because the background completion handler is not
                // involved in the synchronous path.
                SetButtons();
            }
            return null;
        }

        /// <summary>
        /// The worker may raise completion on its own thread, so the call is marshalled to the UI
        /// thread before touching flags and menus. The result list and success flag are not read:
        /// the worker fills m_lvwList itself.
        /// </summary>
        void m_queryWorker_WorkerCompleted( object sender, bool ifSuccessful, IList<DepotItem> ret ) {
            if( InvokeRequired ) {
                Invoke( new Action( FinishedLoading ) );
            } else {
                FinishedLoading();
            }
        }

        /// <summary>
        /// Background load errors are only shown to the user; the first, synchronous load reports
        /// its errors in OnLoad instead.
        /// </summary>
        void m_queryWorker_WorkerException( object sender, Exception ex ) {
            string caption = LanguageService.GetString("Common.Dialog.6");
            PELDEBEXMessageBox.Show(ex.Message, caption);
        }

        private void FinishedLoading() {
            m_ifLoading = false;
            SetButtons();
        }

        /// <summary>
        /// Reloads only when both the stored request and the new one hold exactly one entity and
        /// that entity is the same object. For example, a refresh for entity X while X is shown
        /// reloads, while a refresh for Y, or for two entities, is ignored.
        /// </summary>
        private EventArgs OnRefresh( string key, object sender, EventArgs e ) {
            MultiEntityArgs args = (MultiEntityArgs)e;
            if( m_lastRequest != null && m_lastRequest.Entities != null && m_lastRequest.Entities.Count == 1 && args != null && args.Entities != null && args.Entities.Count == 1 )
                if( m_lastRequest.Entities[ 0 ].Entity == args.Entities[ 0 ].Entity )
                    OnLoad( "Documents.DocumentDepot.SupportedKeys.Load", this, m_lastRequest );
            return null;
        }

        /// <summary>
        /// OnAssociate, OnMove, OnLink and OnDuplicate each cast the event to AssociateEventArgs
        /// and hand it to the matching association routine; like every handler here, they return
        /// null.
        /// </summary>
        private EventArgs OnAssociate( string key, object sender, EventArgs e ) {
            AssociateEventArgs args = (AssociateEventArgs)e;
            Associate( args );

            return null;
        }

        private EventArgs OnMove( string key, object sender, EventArgs e ) {
            AssociateEventArgs args = (AssociateEventArgs)e;
            SpecialMove( args );

            return null;
        }

        private EventArgs OnLink( string key, object sender, EventArgs e ) {
            AssociateEventArgs args = (AssociateEventArgs)e;
            AssociateLink( args );

            return null;
        }

        private EventArgs OnDuplicate( string key, object sender, EventArgs e ) {
            AssociateEventArgs args = (AssociateEventArgs)e;
            AssociateCopy( args );

            return null;
        }

        /// <summary>
        /// Reloads the depot when a synchronised Case or Phase record has a relation whose left
        /// side is the loaded entity. The test matches both the id and the entity type.
        /// </summary>
        private EventArgs OnItemSync( string key, object sender, EventArgs e ) {
            if( m_lastRequest == null )
                return null;

            PELDEBEX.Client.Framework.Synchronization.EventArgs.SyncEventArgs args = (PELDEBEX.Client.Framework.Synchronization.EventArgs.SyncEventArgs)e;

            if( args.ItemSyncRecord.ItemType != ItemType.Case && args.ItemSyncRecord.ItemType != ItemType.Phase ) {
                return null;
            }

            try {
                // The loop breaks after the first matching relation, so a record with several
                // relations to the loaded entity triggers one reload only.
                foreach( ItemRelation relation in args.ItemSyncRecord.ItemRelations ) {
                    if( m_lastRequest.Entities[ 0 ].Id == relation.LeftId && m_lastRequest.Entities[ 0 ].EntityType == relation.LeftType ) {
                        OnLoad( "Documents.DocumentDepot.SupportedKeys.Load", this, m_lastRequest );
                        break;
                    }
                }
            } catch( Exception ex ) {
                m_logger.Error( ex );
                string text = LanguageService.GetString( "Common.Dialog.24" );
                PELDEBEXMessageBox.Show( ex.Message, text );
            }
            return null;
        }

        /// <summary>
        /// Updates sent by this control's own list are skipped, since its items already hold the
        /// new values.
        /// </summary>
        private EventArgs OnItemUpdated( string key, object sender, EventArgs e ) {
            if( sender == m_lvwList )
                return null;
            // The test requires the exact generic type, so update arguments for other item types,
            // or derived types, are ignored.
            if( e.GetType() != typeof( ItemUpdatedEventArgs<DepotItem> ) )
                return null;

            ItemUpdatedEventArgs<DepotItem> args = (ItemUpdatedEventArgs<DepotItem>)e;
            for( int index = 0; index < args.Args.Count; index++ ) {
                DepotItem depotItem = args.Args[ index ];
                // Items are matched by UID; updates for items not shown in this depot are skipped.
                DepotItem argument = m_lvwList.FindArgs( depotItem.UID );
                if( argument == null )
                    continue;

                // Only the field named by the update type is copied onto the local item before the
                // row is refreshed; other update types leave the item untouched.
                switch( args.Type ) {
                    case ItemUpdatedType.Comment:
                        argument.CommentId = depotItem.CommentId;
                        m_lvwList.UpdateArgs( argument, false, true );
                        break;
                    // A new binary file path also marks the item as read, and the row is refreshed
                    // whether or not the read flag changed.
                    case ItemUpdatedType.BinaryFilePath:
                        argument.BinaryFilePath = depotItem.BinaryFilePath;
                        if(!argument.IsRead) {
                            argument.IsRead = true;
                            m_lvwList.UpdateArgs( argument, false, false );
                        } else
                            m_lvwList.UpdateArgs( argument, false, false );
                        break;
                    case ItemUpdatedType.IsKnown:
                        argument.IsKnown = depotItem.IsKnown;
                        m_lvwList.UpdateArgs( argument, true, false );
                        break;
                    case ItemUpdatedType.IsRead:
                        argument.IsRead = depotItem.IsRead;
                        m_lvwList.UpdateArgs( argument, false, false );
                        break;
                    default:
                        continue;
                }
            }
            return null;
        }

        private EventArgs OnFolderIconChanged( string key, object sender, EventArgs e ) {
            // The category tree is read from the shared cache and compared with the first root
            // node of the list, which is taken to be the depot root.
            IItemTree tree = PELDEBEX.Client.Access.Cache.Shared.DocumentCategoryDB.ReadTree();
            DepotItem[] items = GetFolderIconChanged( tree.RootItem, m_lvwList.Nodes[ 0 ] );
            if( items.Length > 0 )
                UpdateObjects( items );
            return null;
        }

        /// <summary>
        /// This algorithm need to only find the first level folder icon need to be changed.
        /// Suppose the folder tree of rootA is A_A1(icon changed)-A_A2-A_A3, the left to right order matched the tree list order.
        /// This is with index 0;
        /// The folder tree of rootB is B_B1-B_B2-B_B3(tree node is sorted), the left to right order matched the tree list order. This is with index 1;
        /// If the icon changes, A_A1 node need to updated, we need to find out if B_B1 node existed.
        /// If B_B1 is also a folder, we need to update its icon;
        /// We need to find out B_B2 and B_B3 logically,but in tree list order, B_B3 will be out before B_B2.
        /// Also, index 0 may contain node that index 1 doesn't.
        /// </summary>
        private DepotItem[] GetFolderIconChanged( ItemTreeNode rootA, TreeListNode rootB ) {
            // The two lists fill in step: each loop pass pops one category node and one list node
            // and appends both (roots excepted), so index k in subNodesA is the category matched
            // to the list node at index k in subNodesB.
            IList<ItemTreeNode> subNodesA = new List<ItemTreeNode>();
            IList<TreeListNode> subNodesB = new List<TreeListNode>();
            List<DepotItem> changedObjs = new List<DepotItem>();

            // Pushes and pops happen in pairs, so both stacks always have the same count and the
            // loop ends once the matched pairs are used up.
            Stack<ItemTreeNode> stackA = new Stack<ItemTreeNode>();
            Stack<TreeListNode> stackB = new Stack<TreeListNode>();

            stackA.Push( rootA );
            stackB.Push( rootB );

            while(true) {
                if(stackA.Count == 0 || stackB.Count == 0) {
                    break;
                }
                ItemTreeNode nodeA = stackA.Pop();
                TreeListNode nodeB = stackB.Pop();

                if ( !(nodeA == rootA)) {
                    subNodesA.Add( nodeA );
                }

                if ( !(nodeB == rootB) )
                    subNodesB.Add( nodeB );

                // A category child is paired with the first folder child of the list node that has
                // the same name. Unmatched category children and non-folder list children are not
                // descended into.
                for(int i = 0; i < nodeA.Nodes.Count; i++) {
                    DocumentCategoryItem item = (DocumentCategoryItem)nodeA.Nodes[i];
                    for(int j = 0; j < nodeB.Nodes.Count; j++) {
                        DepotItem bChild = m_lvwList.FindArgs( nodeB.Nodes[ j ] );

                        if(bChild.Type == DepotItemType.Folder &&
                            bChild.Folder.Name == item.CategoryName) {
                            stackA.Push( (ItemTreeNode)nodeA.Nodes[ i ] );
                            stackB.Push( nodeB.Nodes[ j ] );
                            break;
                        }
                    }
                }
            }

            // Second pass over every item in the list: a folder's node position in subNodesB
            // decides which icon it should have.
            IList<DepotItem> items = m_lvwList.FindAllArgs();

            foreach(IBaseTreeListArgs arg in items) {
                TreeListNode tmpNodeB = m_lvwList.FindNode( arg.UID );

                if ( tmpNodeB == null )
                    continue;

                DepotItem depotItemB = m_lvwList.FindArgs(tmpNodeB);

                if ( depotItemB == null ) 
                    continue;

                if(depotItemB.Type == DepotItemType.Folder) {
                    int idx = subNodesB.IndexOf( tmpNodeB );
                    // A folder with no matching category loses any custom icon and falls back to
                    // the plain folder icon, unless it already shows the folder or depot icon.
                    if(idx == -1 && depotItemB.ImageIndex != ShellIconList.Folder && depotItemB.ImageIndex != ShellIconList.Depot) {
                        depotItemB.ImageIndex = ShellIconList.Folder;
                        changedObjs.Add( depotItemB );
                    } else if(idx >= 0) {
                        DocumentCategoryItem tmpNode = (DocumentCategoryItem)subNodesA[ idx ];
                        int tmpIconIdx = ShellIconList.InstanceOf().GetFolderIconIndex( tmpNode.IconIndex );
                        if(depotItemB.ImageIndex != tmpIconIdx) {
                            depotItemB.ImageIndex = tmpIconIdx;
                            changedObjs.Add( depotItemB );
                        }
                    }
                }
            }

            // Only folders whose ImageIndex actually changed are returned, so an unchanged tree
            // yields an empty array and OnFolderIconChanged skips the update.
            return changedObjs.ToArray();
        }

        /// <summary>
        /// Clears the list's data, nodes and selection, so no stale item stays selected across
        /// entities.
        /// </summary>
        private void ResetDepot() {
            m_lvwList.ResetAll();
            m_lvwList.ClearNodes();
            m_lvwList.Selection.Clear();
        }

        private void SetButtons() {
            // Menu changes are batched between BeginUpdate and EndUpdate; the finally ensures
            // EndUpdate runs even if a check throws.
            m_barManager.BeginUpdate();
            try {
                IList<DepotItem> items = m_lvwList.SelectionArgs;
                // The counts come from the current selection. checkedOut counts documents checked
                // out by the logged-in user, and unCheckedOut counts documents nobody holds. A
                // document held by another user adds to documentNum only.
                int folderNum = 0;
                int documentNum = 0;
                int checkedOut = 0;
                int unCheckedOut = 0;
                bool isLockItem = false;

                foreach(IBaseTreeListArgs args in items) {
                    DepotItem depotItem = (DepotItem)args;
                    if ( depotItem == null )
                        continue;
                    if(depotItem.Type == DepotItemType.Document) {
                        ++documentNum;
                        if(depotItem.Document.CheckoutUserId != Guid.Empty &&
                            depotItem.Document.CheckoutUserId == Global.Global.LoginUserId)
                            ++checkedOut;
                        if(depotItem.Document.CheckoutUserId == Guid.Empty)
                            ++unCheckedOut;
                    } else {
                        ++folderNum;
                        // Selecting the depot root, which is the args of the first node, sets
                        // isLockItem, which blocks rename, delete and publish.
                        if(args == m_lvwList.FindArgs( m_lvwList.Nodes[ 0 ] ))
                            isLockItem = true;
                    }
                }

                // Upload and new folder need exactly one folder and no documents, since that
                // folder becomes the target.
                m_mnuUploadDocument.Enabled = (folderNum == 1 && documentNum == 0);
                m_mnuNewFolder.Enabled = (folderNum == 1 && documentNum == 0);
                // Rename takes one non-root folder, or one document that is either checked out by
                // this user or not checked out. A document held by someone else fails checkedOut +
                // unCheckedOut == 1.
                m_mnuRename.Enabled = !isLockItem && ((folderNum == 1 && documentNum == 0) ||
                    (folderNum == 0 && documentNum == 1 && checkedOut + unCheckedOut == 1));
                m_mnuDelete.Enabled = !isLockItem && (folderNum != 0 || documentNum != 0) && CanDelete();
                // Edit, check-in and revert need every selected document checked out by this user;
                // with three documents and two of them yours, they stay disabled.
                m_mnuEditDocument.Enabled = (folderNum == 0 && documentNum != 0 && checkedOut == documentNum);
                m_mnuCheckIn.Enabled = m_mnuEditDocument.Enabled;
                // Check-out needs every selected document to be free.
                m_mnuCheckOut.Enabled = (folderNum == 0 && documentNum != 0 && unCheckedOut == documentNum);
                m_mnuRevert.Enabled = m_mnuCheckIn.Enabled;
                m_mnuVersionHistory.Enabled = (folderNum == 0 && documentNum == 1);
                m_mnuViewDocument.Enabled = m_mnuVersionHistory.Enabled;
                m_mnuDiff.Enabled = false;
                m_mnuCopyLocal.Enabled = folderNum == 0 && documentNum != 0;
                m_mnuPublishDocument.Enabled = m_mnuRename.Enabled;
                m_mnuCopy.Enabled = folderNum == 0 && documentNum != 0;
                m_mnuCut.Enabled = m_mnuCopy.Enabled;
                //sync part
                m_mnuToPDF.Enabled = folderNum == 0 && documentNum != 0;
                m_mnuArchive.Enabled = folderNum != 0 || documentNum != 0;

                // Items for disabled features are hidden; this method only hides them and never
                // makes them visible again.
                if( !Global.Global.IsEnabled( ClientFeatureType.SharePointIntegration ) ) {
                    m_mnuNewSharePoint.Visibility = BarItemVisibility.Never;
                    m_mnuGotoCollaboration.Visibility = BarItemVisibility.Never;
                    m_mnuSharePointCollaboration.Visibility = BarItemVisibility.Never;
                }

                if( !Global.Global.IsEnabled( ClientFeatureType.PDFConvert ) )
                    m_mnuToPDF.Visibility = BarItemVisibility.Never;

                if (!Global.Global.IsEnabled(ClientFeatureType.WorkgroupEdition))
                {
                    m_mnuEditDocument.Visibility = BarItemVisibility.Never;
                    m_mnuPublishDocument.Visibility = BarItemVisibility.Never;
                    m_mnuRevert.Visibility = BarItemVisibility.Never;
                    m_mnuCheckIn.Visibility = BarItemVisibility.Never;
                    m_mnuCheckOut.Visibility = BarItemVisibility.Never;
                    m_mnuVersionHistory.Visibility = BarItemVisibility.Never;
                    m_mnuArchive.Visibility = BarItemVisibility.Never;

                    m_mnuNewSharePoint.Visibility = BarItemVisibility.Never;
                    m_mnuSharePointCollaboration.Visibility = BarItemVisibility.Never;
                    m_mnuGotoCollaboration.Visibility = BarItemVisibility.Never;
                }

                // Diff and the paste variants are hidden here whatever the selection is.
                m_mnuDiff.Visibility = BarItemVisibility.Never;
                m_mnuPasteSpecial.Visibility = BarItemVisibility.Never;
                m_mnuPasteMove.Visibility = BarItemVisibility.Never;
                m_mnuPasteLink.Visibility = BarItemVisibility.Never;
                m_mnuPasteDuplicate.Visibility = BarItemVisibility.Never;

                // Delete visibility follows the delete permission, apart from its enabled state
                // set above.
                if ( Administration.IsAllowed( Permission.AllowDeleteItems ) )
                    m_mnuDelete.Visibility = BarItemVisibility.Always;
                else
                    m_mnuDelete.Visibility = BarItemVisibility.Never;
            } finally {
                m_barManager.EndUpdate();
            }
        }

        private void EditDocument() {
            IList<DepotItem> items = m_lvwList.SelectionArgs;

            // Confirm...
            if( items.Count > 3 &&
                PELDEBEXMessageBox.Show( this, string.Format(LanguageService.GetString("Message.Depot.08"),items.Count), LanguageService.GetString("Message.Depot.09"),MessageBoxButtons.YesNo, MessageBoxIcon.Question ) != DialogResult.Yes )
                return;

            try {
                // The open worker runs synchronously with the main form as owner, so errors reach
                // the catch below and are reported there.
                OpenWorker worker = new OpenWorker( m_lvwList );
                worker.Run( items, true, true, Global.Global.FrmMain );
            } catch( Exception ex ) {
                m_logger.Error( "Failed to open items!", ex );
                string caption = LanguageService.GetString( "Common.Message.OpenFailed.Caption" );
                PELDEBEXMessageBox.Show( this, ex.Message, caption, MessageBoxButtons.OK, MessageBoxIcon.Error );
            }
        }

        private void Rename() {
            // The edit mode is set before the editor opens, so the edit can be told apart from a
            // new-folder naming edit.
            m_editMode = EditMode.Rename;
            m_lvwList.FocusedColumn = m_lvwList.Columns[ "Name" ];
            m_lvwList.ShowEditor();
        }

        private void NewFolder() {
            // The parent is the focused item, or the first selected one when nothing is focused.
            DepotItem currentArgs = m_lvwList.FindArgs(m_lvwList.FocusedNode);
            if (null == currentArgs && m_lvwList.Selection.Count != 0)
            {
                currentArgs = m_lvwList.FindArgs(m_lvwList.Selection[0]);
            }

            // The new item gets a name unused among the focused node's folder children and
            // inherits the parent's EntityOwner.
            DepotItem args = new DepotItem {
                Type = DepotItemType.Folder,
                Folder = new FolderShort {
                     Name = GenerateNewFolderName("New Folder",m_lvwList.FocusedNode)
                },
                EntityOwner = currentArgs.EntityOwner
            };
            args.ParentID = currentArgs.UID;
            args.ImageIndex = ShellIconList.Folder;
            Folder folder =
                new Folder {
                    Name = args.Folder.Name,
                    ParentId = currentArgs.Folder.FolderId
                };
            try {
                // The folder is stored on the server first and its returned id is kept. If the
                // insert fails, the method returns before anything is added to the list.
                args.Folder.FolderId = m_server.FolderDB.Insert( folder, m_lastRequest.Entities[ 0 ].Entity );
            } catch( Exception ex ) {
                m_logger.Error( "Failed to add a new folder!", ex );
                string text = LanguageService.GetString( "Common.Dialog.25" );
                PELDEBEXMessageBox.Show( ex.Message, text );
                return;
            }

            // The new node is added, made the only selection and focused, so the editor opened
            // below applies to it.
            m_lvwList.AddArgs( args );
            TreeListNode newNode = m_lvwList.FindNode( args.UID );
            m_lvwList.Selection.Clear();
            m_lvwList.Selection.Add( newNode );
            m_lvwList.SetFocusedNode( newNode );

            int visibleIndex = m_lvwList.GetVisibleIndexByNode(newNode);
            // The node is scrolled into view only when its visible index is outside the rows shown
            // now.
            if (visibleIndex < m_lvwList.TopVisibleNodeIndex || visibleIndex >= m_lvwList.TopVisibleNodeIndex + m_lvwList.ViewInfo.VisibleRowCount)
                m_lvwList.MakeNodeVisible(newNode);

            // NewFolder mode marks this edit as naming the folder just created, which already
            // exists on the server.
            m_editMode = EditMode.NewFolder;
            m_lvwList.Focus();
            m_lvwList.FocusedColumn = m_lvwList.Columns[ "Name" ];
            m_lvwList.ShowEditor();
        }

        /// <summary>
        /// Adds a numeric suffix until no sibling folder has the name. For example, with "New
        /// Folder" and "New Folder(1)" present it returns "New Folder(2)". An empty UID is passed,
        /// so no sibling is excused from the check.
        /// </summary>
        private string GenerateNewFolderName( string baseName, TreeListNode parentNode ) {
            string newItemName = baseName;
            int i = 1;
            while( IsItemExists( parentNode, DepotItemType.Folder, string.Empty, string.Empty, newItemName ) )
                newItemName = string.Format( "{0}({1})", baseName, i++ );

            return newItemName;
        }

        /// <summary>
        /// Returns the original name when parentNode is null. The depotUID item is excluded so an
        /// item never conflicts with itself. For folders no name is compared, so the original name
        /// comes back unchanged.
        /// </summary>
        private string GenerateNewFileName( TreeListNode parentNode, DepotItemType depotItemType, string depotUID, string orginalName ) {
            if( parentNode == null )
                return orginalName;
            int i = 0;
            string newItemName = orginalName;
            // After each rename the scan restarts from the first sibling, because an earlier
            // sibling may hold the new name. For "a.txt", clashes give "Copy of a.txt", then "Copy
            // (1) of a.txt", then "Copy (2) of a.txt".
            while( true ) {
                bool ifChanged = false;
                foreach( TreeListNode node in parentNode.Nodes ) {
                    DepotItem args = m_lvwList.FindArgs( node );

                    if( args.Type == depotItemType &&
                        args.UID != depotUID ) {
                        if( depotItemType == DepotItemType.Folder ) {
                        } else {
                            if( args.Document.Name == newItemName ) {
                                ifChanged = true;
                                if( i == 0 ) {
                                    newItemName = string.Format( "Copy of {0}", orginalName );
                                } else
                                    newItemName = string.Format( "Copy ({1}) of {0}{2}",
                                        System.IO.Path.GetFileNameWithoutExtension( orginalName ),
                                        i, System.IO.Path.GetExtension( orginalName ) );
                                ++i;
                                break;
                            }
                        }
                    }
                }
                if( !ifChanged ) {
                    break;
                }
            }
            return newItemName;
        }

        /// <summary>
        /// Returns false when parentNode is null. Siblings of the same type other than depotUID are
        /// checked: folder names are compared directly, while a document name is newItemName plus
        /// the extension of oldFileName, so renaming "x.doc" to "y" checks "y.doc".
        /// </summary>
        private bool IsItemExists( TreeListNode parentNode, DepotItemType depotItemType, string depotUID, string oldFileName, string newItemName ) {
            if( parentNode == null )
                return false;

            foreach( TreeListNode node in parentNode.Nodes ) {
                DepotItem args = m_lvwList.FindArgs( node );

                if( args.Type == depotItemType &&
                    args.UID != depotUID ) {
                    if( depotItemType == DepotItemType.Folder )
                    {
                        if( args.Folder.Name == newItemName )
                            return true;
                    } else {
                        string fileName = string.Format( "{0}{1}", newItemName, System.IO.Path.GetExtension( oldFileName ) );
                        if( args.Document.Name == fileName ) {
                            return true;
                        }
                    }
                }
            }
            return false;
        }

        private void UploadDocument() {
            // Cancelling the dialog leaves the depot unchanged. Otherwise every chosen file goes
            // through the same Associate path as OnAssociate, into the focused folder of the
            // loaded entity.
            if( m_openFileDialog.ShowDialog( this ) == DialogResult.Cancel )
                return;

            AssociateEventArgs args = new AssociateEventArgs( m_openFileDialog.FileNames,
                m_lastRequest.Entities[ 0 ], (m_lastRequest.Entities[ 0 ]).ToString(), m_lvwList.FocusedArgs.Folder, m_lvwList.FocusedNode );
            Associate( args );
        }
    }
}
