// Stand-in for the client library: temp folders and the display names of entity types.
using System.IO;
using PELDEBEX.Client.Language;
using PELDEBEX.ServerCluster.Object;

namespace PELDEBEX.Library.ClientLibrary
{
    public static class Disk
    {
        /// <summary>Makes a new, empty folder under the base path and returns it.</summary>
        public static string GetTempFolder(string basePath) => Utils.Common.Disk.GetTempFolder(basePath);

        /// <summary>A new, empty folder under the client's temp path (the system's when none is set).</summary>
        public static string GetTempFolder() => GetTempFolder(Client.Global.Global.TempPath ?? Path.GetTempPath());
    }

    public static class Entity
    {
        /// <summary>The display name of an entity type, e.g. "Contact" (its plural key "ContactPlural").</summary>
        public static string GetEntityName(EntityType type, bool singular, bool lowerCase = false)
        {
            string name = LanguageService.GetString(singular ? type.ToString() : type + "Plural");
            return lowerCase ? name.ToLower() : name;
        }

        /// <summary>The name the entity type currently shows under.</summary>
        public static string GetCurrentEntityName(EntityType type, bool singular, bool lowerCase)
        {
            return GetEntityName(type, singular, lowerCase);
        }
    }
}
