// Stand-in for the client framework's preference module arguments: which preference page to show.
using PELDEBEX.Client.Framework.Preference.Types;

namespace PELDEBEX.Client.Framework.Preference.EventArgs
{
    public class PreferenceTypeEventArgs : System.EventArgs
    {
        public PreferenceTypeEventArgs(PreferenceType type)
        {
            Type = type;
        }

        public PreferenceType Type { get; }
    }
}

namespace PELDEBEX.Client.Framework.Preference.Types
{
    public enum PreferenceType
    {
        Depot,
        DocumentCategory
    }
}
