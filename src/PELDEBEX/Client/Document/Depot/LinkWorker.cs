/*
 * Clipboard variant of CopyWorker. It skips downloading and, after the run, places the drag data
 * object for the selected document items on the clipboard.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using PELDEBEX.Client.Access.Proxy;
using PELDEBEX.Client.Framework.DragDrop;
using PELDEBEX.Client.Framework.Documents.DocumentDepot.EventArgs;
using PELDEBEX.Client.Framework.Documents.DocumentDepot.Types;
using PELDEBEX.Client.Global;
using PELDEBEX.Library.BaseTreeList;
using PELDEBEX.ServerCluster.Common;
using PELDEBEX.ServerCluster.Object;
using PELDEBEX.Utils.Common;
using PELDEBEX.Library.BaseWorker;

namespace PELDEBEX.Client.Document.Depot
{
    /// <summary>
    /// Copy to Clipboard worker, will not download the file just put the reference to clipboard
    /// </summary>
    public class LinkWorker : CopyWorker
    {
        public LinkWorker(CtrlBaseTreeList<DepotItem> treeList)
            : base(treeList, ServerProvider.Server.DocumentDB)
        {
        }

        /// <summary>
        /// Overridden so no document is transferred; only the reference payload from GetDragObj is
        /// used.
        /// </summary>
        protected override string Download(PELDEBEX.Client.Framework.Documents.DocumentDepot.EventArgs.DepotItem args, bool ifRaiseProgress)
        {
            //Just return empty string, no downloading
            return String.Empty;
        }


        /// <summary>
        /// Returns the items unchanged and does not call the base _RunAfter.
        /// </summary>
        protected override IList<DepotItem> _RunAfter(IList<DepotItem> param)
        {
            DataObject obj = GetDragObj(param);
            if (obj != null)
            {
                // With copy set to false, the clipboard data is not kept after the application
                // exits.
                System.Windows.Forms.Clipboard.SetDataObject(obj, false);
            }

            return param;
        }
    }
}
