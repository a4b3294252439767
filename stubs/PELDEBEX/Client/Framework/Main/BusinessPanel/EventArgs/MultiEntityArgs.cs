// Stand-in for the client framework's business-panel selection: the records selected in the main window.
using System;
using System.Collections.Generic;
using System.Linq;
using PELDEBEX.Client.Framework.Business;

namespace PELDEBEX.Client.Framework.Main.BusinessPanel.EventArgs
{
    public class MultiEntityArgs : System.EventArgs
    {
        public MultiEntityArgs(params IEntityItem[] entities)
        {
            Entities = entities.ToList();
        }

        public IList<IEntityItem> Entities { get; }
        public IEntityItem ParentEntity { get; set; }
        public SelectingItemArgs SelectingItem { get; set; }

        public bool EqualsEntities(IList<IEntityItem> entities)
        {
            return entities != null && entities.SequenceEqual(Entities);
        }

        public override bool Equals(object obj)
        {
            return obj is MultiEntityArgs other && EqualsEntities(other.Entities)
                && Equals(ParentEntity, other.ParentEntity) && SelectingItem == other.SelectingItem;
        }

        public override int GetHashCode() => Entities.Count;
    }

    // The item to highlight inside the selected record.
    public class SelectingItemArgs
    {
        public Guid ItemId { get; set; }
    }
}
