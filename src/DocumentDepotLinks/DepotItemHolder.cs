/*
 * Holds a depot item and a version request so that both can be passed on as one argument. Each
 * value has a getter and a setter method. Nothing is checked, and both stay null until they are
 * set, so callers must set them before reading.
 */
using System.Diagnostics;
using PELDEBEX.Client.Framework.Documents.DocumentDepot.EventArgs;
using PELDEBEX.ServerCluster.Document;

namespace DocumentDepotLinks
{
    /// <summary>
    ///     版本回复传递参数
    /// </summary>
    internal class DepotItemHolder
    {
        /// <summary>
        ///     库目录单元属性
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private DepotItem depotItem;

        /// <summary>
        ///     版本请求
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private VersionRequest versionRequest;

        public DepotItem DepotItem()
        {
            return depotItem;
        }

        public void SetDepotItem(DepotItem item)
        {
            depotItem = item;
        }

        public VersionRequest Version()
        {
            return versionRequest;
        }

        public void SetVersion(VersionRequest request)
        {
            versionRequest = request;
        }
    }
}
