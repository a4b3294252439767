// Stand-in for the client's global state (logged-in user, main window, folders), its licence check, which
// refuses every feature, its permission check, which allows every right, and the client's shared constants.
using System;
using System.Windows.Forms;
using PELDEBEX.ServerCluster.License;

namespace PELDEBEX.Client.Global
{
    public static class Global
    {
        public static Guid LoginUserId { get; set; }

        public static Form FrmMain { get; set; }

        public static string TempPath { get; set; }

        public static string DataPath { get; set; }

        public static string DocumentWatcherPath { get; set; }

        public static string MyDepotPath { get; set; }

        /// <summary>The licence check: no feature is licensed here, and nothing turns one on.</summary>
        public static bool IsEnabled(ClientFeatureType feature)
        {
            return false;
        }
    }

    public static class Constants
    {
        public const string Log4netErrorLoading = "Log4netErrorLoading";
        public const string Log4netErrorParse = "Log4netErrorParse";

        /// <summary>Names of the depot tree's columns: the columns of CtrlDocumentDepot.GetDataTable.</summary>
        public static class Columns
        {
            public const string Name = "log_text";
            public const string FileName = "file_size";
            public const string Location = "file_expand";
            public const string Creator = "user_checkout";
            public const string CreateDateTime = "creation_time";
            public const string ModifyDateTime = "last_write_time";
            public const string Version = "version_count";
            public const string State = "image_here_checkout";
            public const string Status = "custom_image";
        }

        public static class LanguageToken
        {
            public const string ItemText = "ItemText";
            public const string DocFileName = "DocFileName";
            public const string DocLocation = "DocLocation";
            public const string DocCreator = "DocCreator";
            public const string DocCreateDateTime = "DocCreateDateTime";
            public const string DocModifyDateTime = "DocModifyDateTime";
            public const string DocVersion = "DocVersion";
            public const string DocStatus = "DocStatus";
            public const string DepotQueryDocumentErrorText = "DepotQueryDocumentErrorText {0}";
            public const string DepotQueryDocumentErrorCaption = "DepotQueryDocumentErrorCaption";
            public const string ViewListQuery = "ViewListQuery";
            public const string SyncActionFailed = "SyncActionFailed";
            public const string SyncActionFailedTitle = "SyncActionFailedTitle";
        }

        public static class Formats
        {
            public const string offsetDateAndTime = "yyyy-MM-dd HH:mm:ss zzz";
        }
    }
}

namespace PELDEBEX.Client.Global
{
    // The client's check of the logged-in user's permissions: here that user holds every right.
    public static class Administration
    {
        public static bool IsAllowed(Permission permission)
        {
            return true;
        }
    }

    public enum Permission
    {
        AllowDeleteItems
    }
}
