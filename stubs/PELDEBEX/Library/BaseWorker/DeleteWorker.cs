// Stand-in for the client library's delete worker base: hands the chosen items to the subclass, which deletes
// them on the server, then shows the tree without their rows.
using System.Collections.Generic;
using System.Linq;
using PELDEBEX.Client.Access.Proxy;
using PELDEBEX.Client.Framework.Main.BusinessPanel.EventArgs;
using PELDEBEX.Library.BaseTreeList;
using PELDEBEX.Library.FormLibrary;
using PELDEBEX.ServerCluster.Object;

namespace PELDEBEX.Library.BaseWorker
{
    public enum EntityLevel
    {
        Inherit
    }

    // Args: the items to delete, children before their parents.
    public class DeleteParam<T>
    {
        public IList<T> Args { get; set; }
        public EntityLevel EntityLevel { get; set; }
    }

    public abstract class DeleteWorker<T> : AsyncWorker<DeleteParam<T>, IList<T>> where T : class, IBaseTreeListArgs
    {
        protected CtrlBaseTreeList<T> m_treeList;
        protected ItemType m_itemType;
        protected MultiEntityArgs m_lastRequest;
        protected IClientImpl m_server = ServerProvider.Server;

        protected override IList<T> _Run(DeleteParam<T> param)
        {
            return param.Args;
        }

        // The tree is rebuilt from the remaining items (the tree list has no call that removes a row).
        protected override IList<T> _RunAfter(IList<T> deleted)
        {
            HashSet<string> gone = new HashSet<string>(deleted.Select(d => d.UID));
            T[] rest = m_treeList.FindAllArgs().Where(a => !gone.Contains(a.UID)).ToArray();
            m_treeList.ClearNodes();
            m_treeList.AddArgsRange(rest);
            return deleted;
        }
    }
}
