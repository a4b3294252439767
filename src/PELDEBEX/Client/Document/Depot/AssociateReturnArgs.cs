/*
 * Result container for the depot move and associate workers. It holds two lists that are created
 * empty and exposed as references, so callers add to them in place.
 */
using System.Collections.Generic;

using PELDEBEX.ServerCluster.Document;

namespace PELDEBEX.Client.Document.Depot
{
    /// <summary>
    /// Summary description for AssociateReturnArgs.
    /// </summary>
    internal class AssociateReturnArgs
    {
        private readonly List<DocumentLong> m_documentItems = new List<DocumentLong>();
        public List<DocumentLong> DocumentItems
        {
            get { return m_documentItems; }
        }

        private readonly List<Folder> m_folders = new List<Folder>();
        public List<Folder> Folders
        {
            get { return m_folders; }
        }
    }
}
