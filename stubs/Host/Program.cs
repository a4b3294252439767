// DepotHost: the client's part, as a short host. It logs a user in, starts the in-process document
// server stand-in, sets the client's globals and settings (a contact's auto-naming rule), registers the
// depot's modules and the host's stand-in modules (e-mail editor, tasks, preferences, side panel), opens
// a contact and shows its document depot in the main window. Stand-in for the client program, which is
// not here.
using System;
using System.IO;
using System.Windows.Forms;
using PELDEBEX.Client.Access.Proxy;
using PELDEBEX.Client.Config;
using PELDEBEX.Client.Document.Depot;
using PELDEBEX.Client.Framework;
using PELDEBEX.Client.Framework.Business;
using PELDEBEX.Client.Framework.Main.BusinessPanel.EventArgs;
using PELDEBEX.Client.Global;
using PELDEBEX.ServerCluster.Object;

namespace DepotHost
{
    public static class Host
    {
        public const string DepotModule = "Documents.DocumentDepot.Modules.ctrlDocumentDepot";
        public const string FolderPickerModule = "Documents.DocumentDepot.Modules.frmDocumentDepot";

        public static DocumentServer Server { get; private set; }
        public static Form MainWindow { get; private set; }
        public static IModule Depot { get; private set; }
        public static Entity Record { get; private set; }

        [STAThread]
        public static void Main(string[] args)
        {
            Application.EnableVisualStyles();
            Application.Run(Start(args.Length > 0 ? args[0] : "Contact"));
        }

        /// <summary>
        /// Joins the program as the client does and returns its main window, showing the depot of
        /// the contact of the given name.
        /// </summary>
        public static Form Start(string recordName)
        {
            Server = new DocumentServer();
            ServerProvider.Server = Server;
            Server.LoginUserId = Server.AddUser(Environment.UserName);

            string dataPath = Path.Combine(Path.GetTempPath(), "DepotHost", Guid.NewGuid().ToString("N"));
            Global.LoginUserId = Server.LoginUserId;
            Global.DataPath = dataPath;
            Global.TempPath = Directory.CreateDirectory(Path.Combine(dataPath, "Temp")).FullName;
            Global.DocumentWatcherPath = Directory.CreateDirectory(Path.Combine(dataPath, "Watch")).FullName;
            Global.MyDepotPath = Directory.CreateDirectory(Path.Combine(dataPath, "My Depot")).FullName;

            ModuleInfoCollection modules = ModuleInfoCollection.InstanceOf();
            modules.Register(typeof(CtrlDocumentDepot));
            modules.Register(typeof(FrmDepot));
            modules.Register(typeof(EmailEditor));
            modules.Register(typeof(TaskModule));
            modules.Register(typeof(PreferenceModule));
            modules.Register(typeof(DepotSidePanel));
            DocumentAutoNaming.Rules[EntityType.Contact].Enabled = true;
            DocumentAutoNaming.Rules[EntityType.Contact].FormatString = "$$1:#Name$$-$$2:$OriFilename$$";

            MainWindow = new Form { Text = "Document Depot - " + recordName, Width = 1000, Height = 640 };
            Global.FrmMain = MainWindow;

            Record = Server.AddRecord(EntityType.Contact, recordName);
            Depot = modules[DepotModule].CreateModule(MainWindow, true);
            Depot.ShowUI(false, MainWindow);
            ShowRecord(Record);
            return MainWindow;
        }

        /// <summary>Performs the depot's entity-selected action with the given record.</summary>
        public static void ShowRecord(Entity record)
        {
            Depot.PerformAction(StringResources.StringTable.GetString(3026), MainWindow, new MultiEntityArgs(new EntityItem(record)));
        }
    }
}
