// Stand-in for the client's business tree types: the document category tree and the user item the server hands out.
using System;
using System.Linq;
using Crownwood.DotNetMagic.Controls;

namespace PELDEBEX.Client.Framework.Business
{
    public class ItemTreeNode : Node
    {
        public ItemTreeNode(string text) : base(text)
        {
        }
    }

    public class DocumentCategoryItem : ItemTreeNode
    {
        public DocumentCategoryItem(string categoryName, int iconIndex) : base(categoryName)
        {
            CategoryName = categoryName;
            IconIndex = iconIndex;
        }

        public string CategoryName { get; }
        public int IconIndex { get; }
    }

    public interface IItemTree
    {
        ItemTreeNode RootItem { get; }
        ItemTreeNode[] GetChildItems(ItemTreeNode node);
    }

    public class ItemTree : IItemTree
    {
        public ItemTreeNode RootItem { get; } = new ItemTreeNode(string.Empty);

        public ItemTreeNode[] GetChildItems(ItemTreeNode node)
        {
            return node.Nodes.Cast<ItemTreeNode>().ToArray();
        }
    }

    public class UserItem
    {
        public Guid Id { get; set; }
        public string Name { get; set; }

        public override string ToString()
        {
            return Name;
        }
    }
}
