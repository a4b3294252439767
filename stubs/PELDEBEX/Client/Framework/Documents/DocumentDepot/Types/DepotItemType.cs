// Stand-in for the client framework's depot item kinds.
namespace PELDEBEX.Client.Framework.Documents.DocumentDepot.Types
{
    // File and Depot name the document kind too: the main depot tests documents as File
    // (CtrlDocumentDepot.3.cs:60, .4.cs:152) and keys the selected item as "Depot_<id>" (CtrlDocumentDepot.2.cs:282).
    public enum DepotItemType
    {
        Folder,
        Document,
        File = Document,
        Depot = Document
    }
}
