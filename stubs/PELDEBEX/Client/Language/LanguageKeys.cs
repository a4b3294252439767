// Stand-in for the client's language-key classes: each key is a string constant whose value is its own
// name (a plain format string where a caller formats with it), looked up through LanguageService.
namespace PELDEBEX.Client.Language
{
    public static class LanguageConstant
    {
        public const string CONFIRM_ASSOCIATE_OBJECT = "CONFIRM_ASSOCIATE_OBJECT {0} {1} {2} {3}";
        public const string CONFIRM_ASSOCIATE_OBJECT_N = "CONFIRM_ASSOCIATE_OBJECT_N {0} {1} {2} {3}";
        public const string CONFIRM_COPY_LINK_OBJECT = "CONFIRM_COPY_LINK_OBJECT {0} {1} {2} {3}";
        public const string CONFIRM_COPY_LINK_OBJECT_N = "CONFIRM_COPY_LINK_OBJECT_N {0} {1} {2} {3}";
        public const string CONFIRM_MOVE_LINK_OBJECT = "CONFIRM_MOVE_LINK_OBJECT {0} {1} {2} {3}";
        public const string CONFIRM_MOVE_LINK_OBJECT_N = "CONFIRM_MOVE_LINK_OBJECT_N {0} {1} {2} {3}";
        public const string COPY_LINK_DOCUMENT = "COPY_LINK_DOCUMENT";
        public const string COPY_LINK_DOCUMENT_N = "COPY_LINK_DOCUMENT_N";
        public const string COPY_OF_N = "COPY_OF_N {0}";
        public const string COPY_OF_N_M = "COPY_OF_N_M {0} {1}";
        public const string Delete = "Delete";
        public const string DeleteItemGeneral = "DeleteItemGeneral {0} {1}";
        public const string DeleteItemSpecific = "DeleteItemSpecific {0} {1}";
        public const string DeleteItems = "DeleteItems {0} {1}";
        public const string Document = "Document";
        public const string DocumentPlural = "DocumentPlural";
        public const string Error = "Error";
        public const string FailedToDeatchCaption = "FailedToDeatchCaption";
        public const string FailedToDeatchMessage = "FailedToDeatchMessage {0}";
        public const string FailedToDeleteItem = "FailedToDeleteItem {0}";
        public const string FailedToOpenItem = "FailedToOpenItem {0}";
        public const string Folder = "Folder";
        public const string FolderPlural = "FolderPlural";
        public const string MOVE_LINK_DOCUMENT = "MOVE_LINK_DOCUMENT";
        public const string MOVE_LINK_DOCUMENT_N = "MOVE_LINK_DOCUMENT_N";
        public const string MSG_CHECKIN_FAIL = "MSG_CHECKIN_FAIL";
        public const string MSG_COMFIRM_CHECKIN = "MSG_COMFIRM_CHECKIN {0}";
        public const string MSG_COMFIRM_DELETE = "MSG_COMFIRM_DELETE {0}";
        public const string MSG_COMFIRM_SAVE_AS = "MSG_COMFIRM_SAVE_AS {0}";
        public const string MSG_CREATE_FOLDER_FAIL = "MSG_CREATE_FOLDER_FAIL";
        public const string MSG_DELETE_FAIL = "MSG_DELETE_FAIL";
        public const string MSG_SAVE_AS_FAIL = "MSG_SAVE_AS_FAIL";
        public const string NEW_FOLDER = "NEW_FOLDER";
        public const string NEW_FOLDER_N = "{0} ({1})";
        public const string OBJECT_NAME_DOCUMENT = "OBJECT_NAME_DOCUMENT";
        public const string OBJECT_NAME_DOCUMENTS = "OBJECT_NAME_DOCUMENTS";
        public const string OpenError = "OpenError";
        public const string RemoveMultiplePlayer = "RemoveMultiplePlayer {0}";
        public const string RemovePlayer = "RemovePlayer";
        public const string TITLE_CONFIRM = "TITLE_CONFIRM";
        public const string TITLE_ERROR = "TITLE_ERROR";
    }

    public static class LanguageString
    {
        public const string FrmStrConfirm = "FrmStrConfirm";
        public const string FrmStrDocumentDepotActionFail = "FrmStrDocumentDepotActionFail {0}";
        public const string FrmStrDocumentDepotCompressFail = "FrmStrDocumentDepotCompressFail";
        public const string FrmStrDocumentDepotCompressSucceed = "FrmStrDocumentDepotCompressSucceed {0} {1}";
        public const string FrmStrDocumentDepotCopy = "FrmStrDocumentDepotCopy";
        public const string FrmStrDocumentDepotCreateFolderFail = "FrmStrDocumentDepotCreateFolderFail";
        public const string FrmStrDocumentDepotCut = "FrmStrDocumentDepotCut";
        public const string FrmStrDocumentDepotDeleteConfirmMore = "FrmStrDocumentDepotDeleteConfirmMore {0}";
        public const string FrmStrDocumentDepotDeleteFail = "FrmStrDocumentDepotDeleteFail";
        public const string FrmStrDocumentDepotRestoreFail = "FrmStrDocumentDepotRestoreFail";
        public const string FrmStrError = "FrmStrError";
        public const string FrmStrResult = "FrmStrResult";
        public const string FrmStrTipWarnning = "FrmStrTipWarnning";
    }

    public static class LanguageID
    {
        public const string IDS_ADD_DOCUMENT_ARCHIVING = "IDS_ADD_DOCUMENT_ARCHIVING";
        public const string IDS_ADD_DOCUMENT_EXIST = "IDS_ADD_DOCUMENT_EXIST {0}";
        public const string IDS_ADD_DOCUMENT_FOLDER_NOT_EXIST = "IDS_ADD_DOCUMENT_FOLDER_NOT_EXIST {0}";
        public const string IDS_ADD_DOCUMENT_LINK_ID_EXIST = "IDS_ADD_DOCUMENT_LINK_ID_EXIST {0} {1} {2} {3}";
        public const string IDS_ADD_DOCUMENT_PROMPT = "IDS_ADD_DOCUMENT_PROMPT";
        public const string IDS_ADD_DOCUMENT_SUB_FOLDER_DUPLICATION = "IDS_ADD_DOCUMENT_SUB_FOLDER_DUPLICATION {0}";
        public const string IDS_DL_FAvssss = "IDS_DL_FAvssss";
        public const string IDS_DL_Fssddaff = "IDS_DL_Fssddaff {0}";
        public const string IDS_DOCUMENT = "IDS_DOCUMENT";
        public const string IDS_FOLDER = "IDS_FOLDER";
        public const string IDS_PROCESS_PROGRESS = "IDS_PROCESS_PROGRESS {0} {1}";
    }

    public static class LanguageCodeDefine
    {
        public const string IDS_DOWNLOAD_FILE = "IDS_DOWNLOAD_FILE {0} {1}";
        public const string IDS_ERR_ADD_DOCUMENT = "IDS_ERR_ADD_DOCUMENT";
        public const string IDS_ERR_CHECKIN_FILE_1001 = "IDS_ERR_CHECKIN_FILE_1001";
        public const string IDS_ERR_CHECKIN_FILE_1002 = "IDS_ERR_CHECKIN_FILE_1002";
        public const string IDS_ERR_CHECKOUT_FILE = "IDS_ERR_CHECKOUT_FILE";
        public const string IDS_ERR_CHECKOUT_FILE_1004 = "IDS_ERR_CHECKOUT_FILE_1004";
        public const string IDS_ERR_DOWNLOAD_FILE = "IDS_ERR_DOWNLOAD_FILE";
        public const string IDS_ERR_DOWNLOAD_FILE_1005 = "IDS_ERR_DOWNLOAD_FILE_1005";
        public const string IDS_ERR_UPLOAD_FILE = "IDS_ERR_UPLOAD_FILE";
        public const string IDS_ERR_UPLOAD_FILE_1003 = "IDS_ERR_UPLOAD_FILE_1003";
        public const string IDS_MSGBOX_ERROR = "IDS_MSGBOX_ERROR";
        public const string IDS_ZIP_FILE = "IDS_ZIP_FILE";
    }

    public static class ErrorLanguageConstant
    {
        public const string ERROR_COPY_LINK_OBJECT = "ERROR_COPY_LINK_OBJECT";
        public const string ERROR_COPY_LINK_OBJECT_ = "ERROR_COPY_LINK_OBJECT_";
        public const string ERROR_COPY_OBJECT = "ERROR_COPY_OBJECT {0}";
        public const string ERROR_COPY_OBJECT_ = "ERROR_COPY_OBJECT_";
        public const string ERROR_LINK_OBJECT = "ERROR_LINK_OBJECT";
        public const string ERROR_LINK_OBJECT_ = "ERROR_LINK_OBJECT_";
    }

    public static class Strings
    {
        public const string Document = "Document";
        public const string Folder = "Folder";
        public const string TreeListCellVlaueChanged_NameExist = "TreeListCellVlaueChanged_NameExist {0}";
        public const string TreeListMoveCurNode = "TreeListMoveCurNode";
        public const string TreeListPasteCopyCurNode = "TreeListPasteCopyCurNode";
        public const string TreeListPasteCurNode = "TreeListPasteCurNode";
    }

    public static class DesignerTexts
    {
        public const string CtrlDocumentDepot_1 = "{0}{1}CtrlDocumentDepot_1{2}";
        public const string CtrlDocumentDepot_2 = "CtrlDocumentDepot_2";
        // Not language keys: _3 joins the folder names of a file's path inside the zip export, _4 is the zip's extension.
        public const string CtrlDocumentDepot_3 = "/";
        public const string CtrlDocumentDepot_4 = ".zip";
    }

    public static class CommonString
    {
        public static class Item
        {
            /// <summary>An object, since one of its keys is itself called Name.</summary>
            public static readonly ItemNameKeys Name = new ItemNameKeys();
        }

        public sealed class ItemNameKeys
        {
            public readonly string Author = "Author";
            public readonly string Company = "Company";
            public readonly string Creator = "Creator";
            public readonly string Date = "Date";
            public readonly string FileSize = "FileSize";
            public readonly string Name = "Name";
        }

        public static class Language
        {
            public const string CheckInChanges = "CheckInChanges";
            public const string CreateCheckOut = "CreateCheckOut";
            public const string CreateShortcut = "CreateShortcut";
            public const string DeleteDocumentCollection = "DeleteDocumentCollection";
            public const string DeleteFiles = "DeleteFiles";
            public const string DeleteFilesHint = "DeleteFilesHint";
            public const string DeleteFolders = "DeleteFolders";
            public const string DeleteShortcut = "DeleteShortcut";
            public const string DetachFileServer = "DetachFileServer";
            public const string EmailLink = "EmailLink";
            public const string EntityTask = "EntityTask {0}";
            public const string EntityTaskView = "EntityTaskView {0}";
            public const string Folder = "Folder";
            public const string Hold = "Hold";
            public const string NewFolder = "NewFolder";
            public const string OrganiseListView = "OrganiseListView";
            public const string Properties = "Properties";
            public const string RemoveFromCollection = "RemoveFromCollection";
            public const string RenameFolder = "RenameFolder";
            public const string SaveAs = "SaveAs";
            public const string SaveLocal = "SaveLocal";
            public const string SendEmailAttachment = "SendEmailAttachment";
            public const string SystemLink = "SystemLink";
            public const string UpdateLatest = "UpdateLatest";
            public const string VersionDocument = "VersionDocument {0}";
        }

        public static class Error
        {
            public const string CannotMove = "CannotMove";
            public const string CannotMoveFolder = "CannotMoveFolder";
            public const string CantBeMoved = "CantBeMoved {0}";
            public const string CantBeMovedTitle = "CantBeMovedTitle";
            public const string Document = "Document";
            public const string DocumentExists = "DocumentExists {0}";
            public const string FolderExists = "FolderExists {0}";
        }
    }
}
