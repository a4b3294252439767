// Stand-in for the client library's query worker base: reads a record's items (the subclass's QueryDB)
// and shows them in the tree in place of the previous ones.
using System;
using System.Collections.Generic;
using System.Linq;
using PELDEBEX.Library.BaseTreeList;
using PELDEBEX.Library.FormLibrary;
using PELDEBEX.ServerCluster.Object;

namespace PELDEBEX.Library.BaseWorker
{
    public class QueryParam
    {
        public QueryParam(Entity entity, Entity parentEntity, DateTime from, DateTime to)
        {
            Entity = entity;
            ParentEntity = parentEntity;
            From = from;
            To = to;
        }

        public Entity Entity { get; }
        public Entity ParentEntity { get; }
        public DateTime From { get; }
        public DateTime To { get; }

        public override bool Equals(object obj)
        {
            return obj is QueryParam other && Same(Entity, other.Entity) && Same(ParentEntity, other.ParentEntity)
                && From == other.From && To == other.To;
        }

        public override int GetHashCode() => Entity?.Id.GetHashCode() ?? 0;

        private static bool Same(Entity a, Entity b)
        {
            return a == null ? b == null : b != null && a.Id == b.Id && a.EntityType == b.EntityType;
        }
    }

    public abstract class QueryWorker<T> : AsyncWorker<QueryParam, IList<T>> where T : class, IBaseTreeListArgs
    {
        protected CtrlBaseTreeList<T> m_treeList;
        protected ItemType m_itemType;

        protected abstract IList<T> QueryDB(QueryParam param);

        protected override IList<T> _Run(QueryParam param)
        {
            return QueryDB(param);
        }

        protected override IList<T> _RunAfter(IList<T> items)
        {
            m_treeList.ClearNodes();
            m_treeList.AddArgsRange(items.ToArray());
            return items;
        }
    }
}
