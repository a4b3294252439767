// Stand-in for the client framework's common event arguments: an id, and items updated elsewhere in the client.
using System;
using System.Collections.Generic;
using PELDEBEX.Client.Framework.Default.Types;

namespace PELDEBEX.Client.Framework.Default.EventArgs
{
    public class IdEventArgs : System.EventArgs
    {
        public IdEventArgs(Guid id)
        {
            Id = id;
        }

        public Guid Id { get; }
    }

    public class ItemUpdatedEventArgs<T> : System.EventArgs
    {
        public ItemUpdatedEventArgs(IList<T> args, ItemUpdatedType type)
        {
            Args = args;
            Type = type;
        }

        public IList<T> Args { get; }
        public ItemUpdatedType Type { get; }
    }
}

namespace PELDEBEX.Client.Framework.Default.Types
{
    public enum ItemUpdatedType
    {
        RelationCreate,
        ActionCreate,
        Comment,
        BinaryFilePath,
        IsKnown,
        IsRead
    }
}
