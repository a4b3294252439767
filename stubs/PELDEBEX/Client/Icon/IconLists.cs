// Stand-in for the client's icon lists: image lists of blank 16x16 placeholder images (no art) with
// the indexes the callers read; the shell list adds one image per file extension it is asked about.
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace PELDEBEX.Client.Icon
{
    public static class ControlIconList
    {
        public const int NewUpload = 0, FolderNew = 1, ViewDocument = 2, Edit = 3, Revert = 4, CopyLocal = 5, Rename = 6,
            Delete = 7, CheckIn = 8, CheckOut = 9, VersionHistory = 10, Copy = 11, Paste = 12, Cut = 13, Zip = 14,
            DepotFolder = 15, ThisPC = 16, Depot = 17, Task = 18, ContactSync = 19, Diff = 20, Show = 21, MyFiles = 22,
            MyComputer = 23, Adobe = 24;

        public static ImageList ImageList { get; } = ShellIconList.Blank(Adobe + 1);
    }

    public sealed class ShellIconList
    {
        public const int Folder = 0, Depot = 1, Tick = 2, TickDirty = 3, TickBlue = 4, TickBlueDirty = 5, Dirty = 6;

        private static readonly ShellIconList instance = new ShellIconList();
        private readonly Dictionary<string, int> extensionIcons = new Dictionary<string, int>();
        private readonly Dictionary<int, int> folderIcons = new Dictionary<int, int>();

        private ShellIconList()
        {
            ImageList = Blank(Dirty + 1);
        }

        public ImageList ImageList { get; }

        public static ShellIconList InstanceOf()
        {
            return instance;
        }

        /// <summary>The type text of the file's extension ("PDF File"), or null (DBNull in a row) for no extension.</summary>
        public string GetFileType(string fileName)
        {
            string extension = Path.GetExtension(fileName);
            return string.IsNullOrEmpty(extension) ? null : extension.Substring(1).ToUpperInvariant() + " File";
        }

        /// <summary>The image index for the file's extension: one image per extension, added on first use.</summary>
        public int AddIcon(string fileName)
        {
            return IndexOf(extensionIcons, (Path.GetExtension(fileName) ?? "").ToLowerInvariant());
        }

        /// <summary>The image index of the folder icon for a category icon index: one image each.</summary>
        public int GetFolderIconIndex(int iconIndex)
        {
            return IndexOf(folderIcons, iconIndex);
        }

        private int IndexOf<T>(Dictionary<T, int> icons, T key)
        {
            lock (ImageList)
            {
                if (!icons.TryGetValue(key, out int index))
                {
                    index = icons[key] = ImageList.Images.Count;
                    ImageList.Images.Add(new Bitmap(16, 16));
                }
                return index;
            }
        }

        internal static ImageList Blank(int count)
        {
            ImageList list = new ImageList { ImageSize = new Size(16, 16) };
            for (int i = 0; i < count; i++)
            {
                list.Images.Add(new Bitmap(16, 16));
            }
            return list;
        }
    }
}
