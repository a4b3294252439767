// Stand-in for the client framework's entity item: a record (contact, company, project) as the business panel hands it on.
using System;
using PELDEBEX.ServerCluster.Object;

namespace PELDEBEX.Client.Framework.Business
{
    public interface IEntityItem
    {
        Entity Entity { get; }
        EntityType EntityType { get; }
        Guid Id { get; }
        string Name { get; }
    }

    public class EntityItem : IEntityItem
    {
        public EntityItem(Entity entity)
        {
            Entity = entity;
        }

        public Entity Entity { get; }
        public EntityType EntityType => Entity.EntityType;
        public Guid Id => Entity.Id;
        public string Name => Entity.Name;

        public override bool Equals(object obj)
        {
            return obj is IEntityItem other && other.Id == Id && other.EntityType == EntityType;
        }

        public override int GetHashCode() => Id.GetHashCode();

        public override string ToString() => Name;
    }
}
