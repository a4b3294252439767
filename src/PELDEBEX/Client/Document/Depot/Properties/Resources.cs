namespace PELDEBEX.Client.Document.Depot.Properties
{
    /// <summary>
    /// The depot's own message keys, looked up through LanguageService; a key shown with an
    /// argument holds its placeholder.
    /// </summary>
    internal static class Resources
    {
        internal const string DocumentDepotTitle = "DocumentDepotTitle";
        internal const string UnknownErrorMsg = "UnknownErrorMsg";
        internal const string FileFolderNameCannotBeEmptyMsg = "FileFolderNameCannotBeEmptyMsg";
        internal const string FileFolderNameIsInvalidMsg = "FileFolderNameIsInvalidMsg";
        internal const string CreateFolderExistsMsg = "CreateFolderExistsMsg {0}";
        internal const string FileExistsMsg = "FileExistsMsg {0}";
    }
}
