using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using PELDEBEX.Client.Access.Proxy;
using PELDEBEX.Client.Document.Depot.Components;
using PELDEBEX.Client.Framework;
using PELDEBEX.Client.Framework.Attributes;
using PELDEBEX.Client.Framework.Documents.DocumentDepot.EventArgs;
using PELDEBEX.Client.Framework.Main.BusinessPanel.EventArgs;
using PELDEBEX.Library.BaseTreeList;
using PELDEBEX.Library.CommonLibrary;
using PELDEBEX.Library.FormLibrary;
using Microsoft.Win32;
using PELDEBEX.Library.LogList;
using PELDEBEX.ServerCluster.Common;
using PELDEBEX.ServerCluster.Document;
using PELDEBEX.Client.Language;
using ActionModuleHandler = PELDEBEX.Client.Framework.ActionModuleHandler;
using EventModuleHandler = PELDEBEX.Client.Framework.EventModuleHandler;
using Folder = PELDEBEX.ServerCluster.Document.Folder;
using log4net;
using PELDEBEX.ServerCluster.CustomException;
using PELDEBEX.Library.ClientLibrary;


namespace PELDEBEX.Client.Document.Depot
{
	/// <summary>
	/// Interface to ctrlDocumentDepot.
	/// This module displays all the documents of user and provides a Tree view to 
	/// access all other folders of company.
	/// Those folders are displayed under the keys My Desktop,Received Documents,
	/// Sent Documents, Personal Set, Public Set, Category and Chronological order.
	/// Iinterface provides access to methods that allow to upload documnets, modify
	/// the documnets and to Refresh the document list.
	/// </summary>
	[Module("Documents.DocumentDepot.Modules.ctrlDocumentDepot", AllowMultipleInstances = true)]
	public sealed partial class ctrlDocumentDepot : BaseUserControl, ITreeListHost<DepotItem>
	{
		/// <summary>
		/// One logger per type; GetCurrentMethod().DeclaringType resolves to this class, so the
		/// logger name follows the class if it is renamed.
		/// </summary>
		private static readonly ILog m_logger = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
		
		/// <summary>
		/// Class used to show the number of folder and document retrieved from drag and drop opeation.
		/// </summary>
		private class DragDropInternalResults
		{
			/// <summary>
			/// Neither list is initialized here; both stay null until a caller assigns them, so
			/// readers must check for null before counting.
			/// </summary>
			public List<Folder> Folders;
			public List<DocumentLong> Documents;
		}

		/// <summary>
		/// Takes no arguments; any handler bound to it must have exactly this signature.
		/// </summary>
		private delegate void ChangeUILanguageDlg();
		/// <summary>
		/// Carries only the id of the changed document, not the document itself.
		/// </summary>
		private delegate void DocumentChangedDelegate(Guid documentId);
	}
}
