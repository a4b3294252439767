// Stand-in for the client library's download and copy worker bases: fetch each item's file (the subclass's
// Download) into its BinaryFilePath; the copy worker then puts the items on the clipboard.
using System.Collections.Generic;
using System.Windows.Forms;
using PELDEBEX.Client.DragDrop;
using PELDEBEX.Library.BaseTreeList;
using PELDEBEX.Library.FormLibrary;
using PELDEBEX.ServerCluster.Object;

namespace PELDEBEX.Library.BaseWorker
{
    // An item whose file can be fetched to a local path.
    public interface IDownloadArgs
    {
        string BinaryFilePath { get; set; }
    }

    public abstract class DownloadWorker<T> : AsyncWorker<IList<T>, IList<T>> where T : class, IBaseTreeListArgs, IDownloadArgs
    {
        protected CtrlBaseTreeList<T> m_treeList;
        protected ItemType m_itemType;

        // The local path of the item's file, or null/empty when there is nothing to fetch.
        protected abstract string Download(T item, bool ifRaiseProgress);

        protected abstract void CancelDownload();

        protected override void _Cancel()
        {
            CancelDownload();
        }

        // Byte progress is raised for a single item; for several, one step per item.
        protected override IList<T> _Run(IList<T> items)
        {
            for (int i = 0; i < items.Count && !IfCancel; i++)
            {
                OnWorkerProgress(i, items.Count, items[i].ToString());
                string path = Download(items[i], items.Count == 1);
                if (!string.IsNullOrEmpty(path))
                {
                    items[i].BinaryFilePath = path;
                }
            }
            return items;
        }
    }

    public abstract class CopyWorker<T> : DownloadWorker<T> where T : class, IBaseTreeListArgs, IDownloadArgs
    {
        // The clipboard data for the items, or null when none can be copied.
        protected abstract DataObject GetDragObj(IList<T> items);

        protected override IList<T> _RunAfter(IList<T> items)
        {
            DataObject data = GetDragObj(items);
            if (data != null)
            {
                Clipboard.SetDataObject(data, false);
            }
            return items;
        }

        // Every copy, cut or link run also leaves its data in the drag-and-drop facade, which keeps it
        // in-process (subclasses replace _RunAfter and write only the system clipboard).
        internal override void AfterRun(IList<T> items)
        {
            DataObject data = GetDragObj(items);
            if (data != null)
            {
                Facade.SetClipBoardObject(data);
            }
        }
    }
}
