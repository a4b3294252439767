/*
 * Defines a yes-or-no test over associate items, an entity item and a document type.
 */
using PELDEBEX.Client.Document.Depot;
using PELDEBEX.Client.Framework.Business;

namespace AssociateItemFilters
{
    internal delegate bool AssociateItemFilter(AssociateItem[] associateItems, IEntityItem entityItem, string documentType);
}
