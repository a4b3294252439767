using PELDEBEX.Client.Framework.Documents.DocumentDepot.EventArgs;
using PELDEBEX.ServerCluster.Document;

namespace PELDEBEX.Client.Document.Depot
{
    /// <summary>
    /// Summary description for CheckInArgs.
    /// </summary>
    internal class CheckInArgs
    {
        /// <summary>
        /// Item to be checked in.
        /// </summary>
        private DepotItem m_item;
        /// <summary>
        /// Plain carrier with no validation; the value stays null until set.
        /// </summary>
        public DepotItem Item
        {
            get { return m_item; }
            set { m_item = value; }
        }

        /// <summary>
        /// Version for new item.
        /// </summary>
        private VersionRequest m_versionRequest;
        /// <summary>
        /// May be null if the caller never assigns it; nothing here checks.
        /// </summary>
        public VersionRequest VersionRequest
        {
            get { return m_versionRequest; }
            set { m_versionRequest = value; }
        }
    }
}
