/*
 * Holds one document's local file path and its modified flag.
 */
namespace PELDEBEX.Client.Document.Depot
{
    internal class DocumentInstance
    {
        public string FilePath;
        public bool IsModified;
    }
}
