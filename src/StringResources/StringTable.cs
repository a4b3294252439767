using System.Globalization;

namespace StringResources
{
    /// <summary>
    /// The depot's hidden string table. The strings are not decoded here: an entry is its number as
    /// text, so an action or event key registered and performed through the same entry still matches.
    /// </summary>
    public static class StringTable
    {
        public static string GetString(int id)
        {
            return id.ToString(CultureInfo.InvariantCulture);
        }
    }
}
