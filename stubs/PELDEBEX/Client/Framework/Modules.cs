// Stand-in for the client framework's module system: module base classes (user control and form),
// their keyed actions and events, the registry of module classes (ModuleInfoCollection) and the
// default module that carries events concerning every module.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Windows.Forms;
using PELDEBEX.Client.Framework.Attributes;

namespace PELDEBEX.Client.Framework
{
    public delegate EventArgs ActionModuleHandler(string key, object sender, EventArgs e);

    public delegate EventArgs EventModuleHandler(string key, object sender, EventArgs e);

    public interface IModule
    {
        EventArgs PerformAction(string key, object sender, EventArgs e);

        void ShowUI(bool showAsMDIDocument, Control owner, bool activate = false);

        void AddSupportedEvent(string key, EventModuleHandler handler, bool replace = false);

        void RemoveSupportedEvent(string key, EventModuleHandler handler);
    }

    /// <summary>
    /// The actions (one handler a key) and events (any number of handlers a key) of one module.
    /// A handler added with replace = false leaves a handler already held under the key in place
    /// (actions) or joins it (events); replace = true drops what the key held.
    /// </summary>
    public class ModuleHandlers
    {
        private readonly Dictionary<string, ActionModuleHandler> actions = new Dictionary<string, ActionModuleHandler>();
        private readonly Dictionary<string, List<EventModuleHandler>> events = new Dictionary<string, List<EventModuleHandler>>();

        public void AddSupportedAction(string key, ActionModuleHandler handler, bool replace = false)
        {
            lock (actions)
            {
                if (replace || !actions.ContainsKey(key))
                {
                    actions[key] = handler;
                }
            }
        }

        public void RemoveSupportedAction(string key)
        {
            lock (actions)
            {
                actions.Remove(key);
            }
        }

        /// <summary>Runs the action's handler and returns its result; null when the key has no handler.</summary>
        public EventArgs PerformAction(string key, object sender, EventArgs e)
        {
            ActionModuleHandler handler;
            lock (actions)
            {
                actions.TryGetValue(key, out handler);
            }
            return handler?.Invoke(key, sender, e);
        }

        public void AddSupportedEvent(string key, EventModuleHandler handler, bool replace = false)
        {
            lock (events)
            {
                if (!events.TryGetValue(key, out List<EventModuleHandler> list) || replace)
                {
                    events[key] = list = new List<EventModuleHandler>();
                }
                list.Add(handler);
            }
        }

        public void RemoveSupportedEvent(string key, EventModuleHandler handler)
        {
            lock (events)
            {
                if (events.TryGetValue(key, out List<EventModuleHandler> list))
                {
                    list.Remove(handler);
                }
            }
        }

        public void RaiseSupportedEvent(string key, object sender, EventArgs e)
        {
            EventModuleHandler[] handlers;
            lock (events)
            {
                if (!events.TryGetValue(key, out List<EventModuleHandler> list))
                {
                    return;
                }
                handlers = list.ToArray();
            }
            foreach (EventModuleHandler handler in handlers)
            {
                handler(key, sender, e);
            }
        }
    }

    /// <summary>A module that is a user control: ShowUI docks it into its owner.</summary>
    public class BaseUserControl : UserControl, IModule
    {
        private readonly ModuleHandlers handlers = new ModuleHandlers();
        private bool moduleDisposed;

        /// <summary>Adds the module's actions and events; the derived constructor calls it.</summary>
        public virtual void RegisterHandlers()
        {
        }

        /// <summary>Called once, when the control is disposed.</summary>
        protected virtual void DisposeModule()
        {
        }

        public void AddSupportedAction(string key, ActionModuleHandler handler, bool replace = false)
        {
            handlers.AddSupportedAction(key, handler, replace);
        }

        public void RemoveSupportedAction(string key)
        {
            handlers.RemoveSupportedAction(key);
        }

        public EventArgs PerformAction(string key, object sender, EventArgs e)
        {
            return handlers.PerformAction(key, sender, e);
        }

        public void AddSupportedEvent(string key, EventModuleHandler handler, bool replace = false)
        {
            handlers.AddSupportedEvent(key, handler, replace);
        }

        public void RemoveSupportedEvent(string key, EventModuleHandler handler)
        {
            handlers.RemoveSupportedEvent(key, handler);
        }

        public void RaiseSupportedEvent(string key, object sender, EventArgs e)
        {
            handlers.RaiseSupportedEvent(key, sender, e);
        }

        /// <summary>
        /// Docks the control into the owner; as an MDI document it gets a window of its own (an MDI
        /// child of the main window when that is an MDI container, else owned by the owner's form).
        /// </summary>
        public void ShowUI(bool showAsMDIDocument, Control owner, bool activate = false)
        {
            Dock = DockStyle.Fill;
            if (showAsMDIDocument)
            {
                Form window = new Form { Text = Text };
                Form main = PELDEBEX.Client.Global.Global.FrmMain;
                if (main != null && main.IsMdiContainer)
                {
                    window.MdiParent = main;
                }
                else
                {
                    window.Owner = owner?.FindForm();
                }
                window.Controls.Add(this);
                window.Show();
            }
            else
            {
                owner.Controls.Add(this);
            }
            if (activate)
            {
                Focus();
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && !moduleDisposed)
            {
                moduleDisposed = true;
                DisposeModule();
            }
            base.Dispose(disposing);
        }
    }

    /// <summary>A module that is a form: ShowUI shows it, owned by the owner's form.</summary>
    public class BaseForm : Form, IModule
    {
        private readonly ModuleHandlers handlers = new ModuleHandlers();

        public virtual void RegisterHandlers()
        {
        }

        public void AddSupportedAction(string key, ActionModuleHandler handler, bool replace = false)
        {
            handlers.AddSupportedAction(key, handler, replace);
        }

        public EventArgs PerformAction(string key, object sender, EventArgs e)
        {
            return handlers.PerformAction(key, sender, e);
        }

        public void AddSupportedEvent(string key, EventModuleHandler handler, bool replace = false)
        {
            handlers.AddSupportedEvent(key, handler, replace);
        }

        public void RemoveSupportedEvent(string key, EventModuleHandler handler)
        {
            handlers.RemoveSupportedEvent(key, handler);
        }

        public void ShowUI(bool showAsMDIDocument, Control owner, bool activate = false)
        {
            Form main = PELDEBEX.Client.Global.Global.FrmMain;
            Form ownerForm = owner?.FindForm();
            if (showAsMDIDocument && main != null && main.IsMdiContainer)
            {
                MdiParent = main;
            }
            else if (ownerForm != null && ownerForm != this)
            {
                Owner = ownerForm;
            }
            Show();
            if (activate)
            {
                Activate();
            }
        }
    }

    /// <summary>A registered module class and its live instances.</summary>
    public sealed class ModuleInfo
    {
        private readonly Type type;
        private readonly bool allowMultipleInstances;
        private readonly List<IModule> instances = new List<IModule>();
        private readonly List<IModule> primaries = new List<IModule>();

        internal ModuleInfo(Type type, ModuleAttribute attribute)
        {
            this.type = type;
            allowMultipleInstances = attribute.AllowMultipleInstances;
        }

        /// <summary>The first live instance created as primary, or null.</summary>
        public IModule PrimaryModule
        {
            get
            {
                lock (instances)
                {
                    return primaries.Find(IsLive);
                }
            }
        }

        public IModule CreateModule(bool primary)
        {
            return CreateModule(null, primary);
        }

        /// <summary>
        /// Makes an instance of the module class (or returns the live one when the class allows a
        /// single instance). It is disposed with its owner; primary instances answer PrimaryModule.
        /// </summary>
        public IModule CreateModule(Control owner, bool primary = false)
        {
            IModule module;
            lock (instances)
            {
                module = allowMultipleInstances ? null : instances.Find(IsLive);
            }
            if (module == null)
            {
                module = (IModule)Activator.CreateInstance(type);
                lock (instances)
                {
                    instances.Add(module);
                }
            }
            if (primary)
            {
                lock (instances)
                {
                    primaries.Add(module);
                }
            }
            if (owner != null && module is IDisposable disposable)
            {
                owner.Disposed += (sender, e) => disposable.Dispose();
            }
            return module;
        }

        internal void Forget(object module)
        {
            lock (instances)
            {
                instances.RemoveAll(m => m == module);
                primaries.RemoveAll(m => m == module);
            }
        }

        private static bool IsLive(IModule module)
        {
            return !(module is Control control && control.IsDisposed);
        }
    }

    /// <summary>The registry of module classes by their [Module] key.</summary>
    public sealed class ModuleInfoCollection
    {
        private static readonly ModuleInfoCollection instance = new ModuleInfoCollection();
        private readonly Dictionary<string, ModuleInfo> modules = new Dictionary<string, ModuleInfo>();

        /// <summary>Holds the events that concern every module.</summary>
        public static ModuleHandlers DefaultModule { get; } = new ModuleHandlers();

        public static ModuleInfoCollection InstanceOf()
        {
            return instance;
        }

        public ModuleInfo this[string key]
        {
            get
            {
                lock (modules)
                {
                    if (!modules.TryGetValue(key, out ModuleInfo info))
                    {
                        throw new KeyNotFoundException("No module is registered under " + key);
                    }
                    return info;
                }
            }
        }

        /// <summary>Registers a module class under its [Module] keys; a key already held keeps its first class.</summary>
        public void Register(Type moduleType)
        {
            ModuleAttribute[] attributes = (ModuleAttribute[])moduleType.GetCustomAttributes(typeof(ModuleAttribute), false);
            if (attributes.Length == 0 || !typeof(IModule).IsAssignableFrom(moduleType))
            {
                throw new ArgumentException(moduleType + " is no [Module] class implementing IModule");
            }
            lock (modules)
            {
                foreach (ModuleAttribute attribute in attributes)
                {
                    if (!modules.ContainsKey(attribute.Name))
                    {
                        modules[attribute.Name] = new ModuleInfo(moduleType, attribute);
                    }
                }
            }
        }

        /// <summary>A module tells it is closing, with a progress text for the user.</summary>
        public static void OnModuleDisposing(object module, string text)
        {
            Trace.TraceInformation("{0}: {1}", module.GetType().Name, text);
        }

        /// <summary>A module tells it is gone: it no longer counts as an instance of its class.</summary>
        public static void OnModuleDisposed(object module, EventArgs e)
        {
            lock (instance.modules)
            {
                foreach (ModuleInfo info in instance.modules.Values)
                {
                    info.Forget(module);
                }
            }
        }
    }

    /// <summary>Performs an action on a module given by its key (its primary instance, made when missing).</summary>
    public static class Actions
    {
        public static EventArgs PerformAction(string module, string action, object sender, EventArgs e)
        {
            ModuleInfo info = ModuleInfoCollection.InstanceOf()[module];
            return (info.PrimaryModule ?? info.CreateModule(true)).PerformAction(action, sender, e);
        }
    }
}
