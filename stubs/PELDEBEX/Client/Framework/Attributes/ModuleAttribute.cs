// Stand-in for the client framework's module attribute: names the key a module class is registered under.
using System;

namespace PELDEBEX.Client.Framework.Attributes
{
    [AttributeUsage(AttributeTargets.Class, Inherited = false)]
    public sealed class ModuleAttribute : Attribute
    {
        public ModuleAttribute(string name)
        {
            Name = name;
        }

        public string Name { get; }

        /// <summary>When false, CreateModule hands back the live instance instead of making a second one.</summary>
        public bool AllowMultipleInstances { get; set; }
    }
}
