/*
 * Mutable record of a watched local document's path and whether it changed since its last sync.
 */
namespace DocumentWatchState
{
    internal class WatchedDocument
    {
        public string FilePath;
        public bool IsModified;
    }
}
