// Stand-ins for two modules of the client that the depot opens: the preference module and the panel beside
// the depot's tree. Each shows what it was asked to show.
using System.Windows.Forms;
using PELDEBEX.Client.Framework;
using PELDEBEX.Client.Framework.Attributes;
using PELDEBEX.Client.Framework.Preference.EventArgs;

namespace DepotHost
{
    [Module("Documents.Preference.Modules.ctrlDocumentPreference")]
    public class PreferenceModule : BaseForm
    {
        public PreferenceModule()
        {
            var label = new Label { Dock = DockStyle.Fill };
            Controls.Add(label);
            AddSupportedAction("SelectPreference", (key, sender, e) =>
            {
                label.Text = key + " " + ((PreferenceTypeEventArgs)e).Type;
                return null;
            });
        }
    }

    [Module("Extension.Interface.PanelControl.ctrlDocumentDepotExtPanel")]
    public class DepotSidePanel : BaseUserControl
    {
        public DepotSidePanel()
        {
            var label = new Label { Dock = DockStyle.Fill };
            Controls.Add(label);
            ActionModuleHandler show = (key, sender, e) =>
            {
                label.Text = key;
                return null;
            };
            AddSupportedAction("ViewFile", show);
            AddSupportedAction("ViewAttachment", show);
        }
    }
}
