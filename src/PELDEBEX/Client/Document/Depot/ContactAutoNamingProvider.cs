/*
 * Supplies contact data to document auto-naming. LoadEntity reads the contact by the entity's id
 * and returns its core object with its extension values, GetEntityMeta returns all contact
 * metadata, and GetDataType resolves a field's type from the configured contact naming fields.
 */
using PELDEBEX.Client.Access.Proxy;
using PELDEBEX.Client.Config;
using PELDEBEX.Client.Language;
using PELDEBEX.ServerCluster.Client;
using PELDEBEX.ServerCluster.MetaData;
using PELDEBEX.ServerCluster.Object;
using System.Collections.Generic;
using System.Linq;

namespace PELDEBEX.Client.Document.Depot
{
    public class ContactAutoNamingProvider : IAutoNamingProvider
    {
        #region IAutoNamingProvider Members
        public void LoadEntity(Entity entity, out object entityObject, out IDictionary<string, object> extensionObject)
        {
            ContactLong contact = ServerProvider.Server.ContactDB.Read(entity.Id);
            entityObject = contact.Contact;
            // A contact with no extension block yields an empty dictionary rather than null, so
            // callers can look up keys without a null check.
            extensionObject = contact.Extension?.Extensions ?? new Dictionary<string, object>();
        }
        public IList<IEntityMeta> GetEntityMeta()
        {
            return ServerProvider.Server.ContactMetaDB.LoadAll().Cast<IEntityMeta>().ToList();
        }
        #endregion

        #region IAutoNamingProvider Members
        /// <summary>
        /// Returns the type of the first field whose name matches exactly, with case-sensitive
        /// ordinal comparison, or DataType.UnKnown when no contact field matches.
        /// </summary>
        public DataType GetDataType(string name)
        {
            foreach (DocumentAutoNamingField field in DocumentAutoNaming.InstanceOf().ContactFields)
            {
                if (field.Name == name)
                {
                    return field.DataType;
                }
            }
            return DataType.UnKnown;
        }
        #endregion
    }
}
