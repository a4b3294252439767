// Stand-in for the client framework's clipboard kinds of depot documents (the other depot's paste).
namespace PELDEBEX.Client.Framework.Documents.DocumentDepot.Types
{
    public enum CopyType
    {
        Copy,
        Move,
        Ref,
        Cut = Move
    }
}
