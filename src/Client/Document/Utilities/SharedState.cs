/*
 * Declares shared document-handling types with no logic of their own: two delegates, an interface
 * for loading entities and reading their metadata and data types, and enums naming modes, actions
 * and permission values.
 */
namespace Client.Document.Utilities
{
    class SharedState
    {
        /// <summary>
        /// Has an empty body, so calling it does nothing.
        /// </summary>
        internal static void Noop()
        {
        }
    }
}
namespace Client.Document.Delegates
{
    internal delegate bool BoolPredicate();



}
namespace Client.Document.Filters
{
    internal delegate bool AssociateFilter(PELDEBEX.Client.Document.Depot.AssociateItem[] associateItems, PELDEBEX.Client.Framework.Business.IEntityItem entityItem, string documentType);



}
namespace PELDEBEX.Client.Document.Depot
{
    public enum AssociateMode
    {
        Copy = 0,
        Link = 1
    }
    public enum DocumentAction
    {
        Read = 0,
        Edit = 1,
        New = 2,
        Save = 3,
        Delete = 4,
        Checkout = 5,
        Checkin = 6,
        Revert = 7,
        Rename = 8,
        ProcessId = 9
    }
    public enum EditMode
    {
        Disabled = 0,
        Rename = 1,
        NewDocument = 2,
        NewFolder = 3
    }
    public interface IAutoNamingProvider
    {
        /// <summary>
        /// Both results come back through out parameters, so every implementation must assign the
        /// object and the extension dictionary before returning.
        /// </summary>
        void LoadEntity(PELDEBEX.ServerCluster.Object.Entity entity, out System.Object entityObject, out System.Collections.Generic.IDictionary<string, System.Object> extensionObject);
        System.Collections.Generic.IList<PELDEBEX.ServerCluster.MetaData.IEntityMeta> GetEntityMeta();
        PELDEBEX.ServerCluster.MetaData.DataType GetDataType(string name);
    }
    /// <summary>
    /// Values start at 1, so a default-initialized field holds 0, which names neither Allow nor
    /// Deny.
    /// </summary>
    public enum PermissionControlType
    {
        Allow = 1,
        Deny = 2
    }
    public enum PermissionItem
    {
        Read = 0,
        Modify = 1,
        Rename = 2,
        Move = 3,
        Delete = 4
    }
    public enum PermissionType
    {
        /// <summary>
        /// As value 0, Unknown is what an uninitialized PermissionType field holds.
        /// </summary>
        Unknown = 0,
        Author = 1,
        Editor = 2,
        Reader = 3,
        Custom = 4,
    }
}
