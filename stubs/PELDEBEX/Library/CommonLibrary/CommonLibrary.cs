// Stand-in for the client's common library: its file and folder helpers (the same work as
// PELDEBEX.Utils.Common.Disk) and the HTML text item that comments are stored as.
using System.Collections.Generic;

namespace PELDEBEX.Library.CommonLibrary
{
    public static class Disk
    {
        public static bool IsValidFile(string path) => Utils.Common.Disk.IsValidFile(path);

        public static bool IsFolder(string path) => Utils.Common.Disk.IsFolder(path);

        public static string GetFolderName(string path) => Utils.Common.Disk.GetFolderName(path);

        public static IList<string> ListAllFiles(string folder) => Utils.Common.Disk.ListAllFiles(folder);

        public static string GetRelativePath(string root, string path) => Utils.Common.Disk.GetRelativePath(root, path);

        public static string RemoveInvalidCharFromFilename(string name) => Utils.Common.Disk.RemoveInvalidCharFromFilename(name);

        public static string AutoFilename(string folder, string name) => Utils.Common.Disk.AutoFilename(folder, name);
    }

    /// <summary>A piece of HTML text (a comment's body).</summary>
    public class HtmlTextItem
    {
        public HtmlTextItem(string html)
        {
            Html = html;
        }

        public string Html { get; }

        public override string ToString()
        {
            return Html;
        }
    }
}
