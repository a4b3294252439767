/*
 * Nested helpers for the document tree list control: a holder pairing folder and document lists,
 * and a callback shape that takes one document id.
 */
using System;
using System.Collections.Generic;
using PELDEBEX.Client.Framework;
using PELDEBEX.Client.Framework.Documents.DocumentDepot.EventArgs;
using PELDEBEX.Library.BaseTreeList;
using PELDEBEX.ServerCluster.Document;

namespace PELDEBEX.Client.Document.Depot
{
    /// <summary>
    /// 文档树形列表窗体
    /// </summary>
    public sealed partial class CtrlDocumentDepot : BaseUserControl, ITreeListHost<DepotItem>
    {
        /// <summary>
        /// Carries folders and documents together so both can be passed as one value.
        /// </summary>
        private class DepotContents
        {
            public List<Folder> Folders;
            public List<DocumentLong> Documents;
        }

        private delegate void DepotState(Guid documentId);
    }
}
