// Stand-in for the client's language service: no language package is loaded here, so a key stands
// for its own text (formatted with the arguments when it holds placeholders).
using System.Text.RegularExpressions;

namespace PELDEBEX.Client.Language
{
    public delegate void LanguageChangedDlg(object sender, string language);

    public static class LanguageService
    {
        private static readonly Regex Placeholder = new Regex(@"\{\d+[^}]*\}");

        public static event LanguageChangedDlg LanguageChanged;

        /// <summary>Whether a language package is loaded: none is.</summary>
        public static bool Enabled
        {
            get { return false; }
        }

        public static string GetString(string key)
        {
            return key;
        }

        public static string GetString(string key, params object[] args)
        {
            return key != null && args != null && args.Length > 0 && Placeholder.IsMatch(key) ? string.Format(key, args) : key;
        }
    }
}
