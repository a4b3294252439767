// Stand-in for the client framework's depot item kinds.
namespace PELDEBEX.Client.Framework.Documents.DocumentDepot.Types
{
    // File and Depot name the document kind too: the main depot tests documents as File
    // (CtrlDocumentDepot.Commands.cs UpdateButtonStates, .MoreCommands.cs CompressSelection) and keys the selected
    // item as "Depot_<id>" (CtrlDocumentDepot.ModuleActions.cs SelectItemNode).
    public enum DepotItemType
    {
        Folder,
        Document,
        File = Document,
        Depot = Document
    }
}
