/*
 * Builds new file names for a batch of associated files by filling placeholders in a format
 * string. GenerateItems parses the format once, loads the entity through the provider and then
 * calls GenerateName for each item, which fills each placeholder from per-file properties or
 * entity fields. A placeholder looks like $$<digits>:<$ or #><field>[:<format>]$$, for example
 * $$2:#InvoiceDate:yyyyMMdd$$, where $ selects a file property and # an entity field. The parsed
 * matches, entity object, additional fields and metas are shared state that GenerateItems sets, so
 * GenerateName depends on it having run first.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;
using PELDEBEX.ServerCluster.Object;
using PELDEBEX.ServerCluster.MetaData;
using PELDEBEX.Client.Config;
using System.Linq;
using System.Reflection;
using PELDEBEX.Utils.Common;

namespace PELDEBEX.Client.Document.Depot
{
    public class AutoNamingGenerator
    {
        private string formatString;
        private Entity entity;
        private AssociateItem[] associateItems;
        private string documentType;
        private IAutoNamingProvider itemProvider;
        /// <summary>
        /// Set by GenerateItems and reused for every item; GenerateName enumerates it, so it is
        /// null until GenerateItems has run.
        /// </summary>
        private MatchCollection formatMatches;
        private object entityObject;
        private IDictionary<string, object> additionalFields;
        private IList<IEntityMeta> entityMetas;
        public AutoNamingGenerator(string formatString, Entity entity, AssociateItem[] associateItems, string documentType, IAutoNamingProvider provider)
        {
            this.formatString = formatString;
            this.entity = entity;
            this.associateItems = associateItems;
            this.documentType = documentType;
            itemProvider = provider;
        }

        public IList<AutoNamingInfo> GenerateItems()
        {
            List<AutoNamingInfo> infos = new List<AutoNamingInfo>();
            // Group 2 is the whole placeholder to replace, group 3 is the prefixed field name and
            // group 5 is the optional format. The format may not contain '$', and the field name
            // may not contain ':' or '$'.
            Regex placeholderRegex = new Regex(@"(?=\$\$([\d]+))(\$\$[\d]+:([$#][^:$]+)(:([^$]*))?\$\$)");

            formatMatches = placeholderRegex.Matches(formatString);

            //Get the Entity Meta
            itemProvider.LoadEntity(entity, out entityObject, out additionalFields);
            
            entityMetas = itemProvider.GetEntityMeta();

            foreach (AssociateItem item in associateItems)
            {
                string newFilename = GenerateName(item);
                // The original name comes from item.Filename, while GenerateName reads file facts
                // from item.Path.
                infos.Add(new AutoNamingInfo() { OriginalFilename = System.IO.Path.GetFileName(item.Filename), NewFilename = newFilename, AssociatedItem = item });
            }
            return infos;
        }

        /// <summary>
        /// Returns null for a null value, and string.Replace with a null replacement removes the
        /// placeholder. Dates without a format use the first configured date or time pattern.
        /// DateTime and Timestamp become "&lt;date&gt;_&lt;time&gt;".
        /// </summary>
        private string FormatValue(object obj, string format, DataType type)
        {
            if (obj == null)
            {
                return null;
            }

            if (type == DataType.Date
                || type == DataType.DateTime
                || type == DataType.Time
                || type == DataType.Timestamp)
            {
                // Any date-like DataType requires the value to be a boxed DateTime, or this cast
                // throws.
                DateTime dt = (DateTime)obj;
                if (string.IsNullOrEmpty(format))
                {
                    if (type == DataType.Date)
                    {
                        return dt.ToString(DocumentAutoNaming.InstanceOf().DateFormats[0]);
                    }
                    else if (type == DataType.Time)
                    {
                        return dt.ToString(DocumentAutoNaming.InstanceOf().TimeFormats[0]);
                    }
                    else
                    {
                        return $"{dt.ToString(DocumentAutoNaming.InstanceOf().DateFormats[0])}_{dt.ToString(DocumentAutoNaming.InstanceOf().TimeFormats[0])}";
                    }
                }

                return dt.ToString(format);
            }

            // Numbers, text and other types ignore the format and use ToString().
            return obj.ToString();
        }

        /// <summary>
        /// Generate the new name for particular file
        /// </summary>
        public string GenerateName(AssociateItem associatedItem)
        {
            string name = this.formatString;
            Dictionary<string, DocumentFieldInfo> documentProperties = new Dictionary<string, DocumentFieldInfo>();

            // FileInfo reads the file on disk, and Length throws if Path does not point to an
            // existing file.
            FileInfo info = new FileInfo(associatedItem.Path);

            // These '$' properties are rebuilt for each file, so DocumentType reflects any earlier
            // UpdateDocumentType call and SystemDateTime is taken per file.
            documentProperties["DocumentType"] = new DocumentFieldInfo() { Name = "DocumentType", Value = documentType, DataType = DataType.Text };
            documentProperties["FullOriFilename"] = new DocumentFieldInfo() { Name = "FullOriFilename", Value = info.Name, DataType = DataType.Text };
            documentProperties["OriFilename"] = new DocumentFieldInfo() { Name = "OriFilename", Value = Path.GetFileNameWithoutExtension(info.Name), DataType = DataType.Text };
            documentProperties["OriFileSize"] = new DocumentFieldInfo() { Name = "OriFileSize", Value = info.Length, DataType = DataType.Word };
            documentProperties["OriFileCreatedDateTime"] = new DocumentFieldInfo() { Name = "OriFileCreatedDateTime", Value = info.CreationTime, DataType = DataType.DateTime };
            documentProperties["OriFileLastModifiedDateTime"] = new DocumentFieldInfo() { Name = "OriFileLastModifiedDateTime", Value = info.LastWriteTime, DataType = DataType.DateTime };
            documentProperties["SystemDateTime"] = new DocumentFieldInfo() { Name = "SystemDateTime", Value = DateTime.Now, DataType = DataType.DateTime };
            foreach (Match match in formatMatches)
            {
                string placeholder = match.Groups[2].ToString();
                string fieldName = match.Groups[3].ToString();
                string valueFormat = match.Groups[5].ToString();

                // A '$' name that is not a known property leaves its placeholder text unchanged in
                // the name.
                if (fieldName.StartsWith("$"))
                {
                    fieldName = fieldName.TrimStart('$');

                    if (documentProperties.ContainsKey(fieldName))
                    {
                        name = name.Replace(placeholder, FormatValue(documentProperties[fieldName].Value, valueFormat, documentProperties[fieldName].DataType));
                    }
                }
                else if (fieldName.StartsWith("#"))
                {
                    fieldName = fieldName.TrimStart('#');

                    object value;
                    DataType type = DataType.Text;
                    // Additional fields take priority over members of the entity object with the
                    // same name.
                    if (additionalFields.ContainsKey(fieldName))
                    {
                        value = additionalFields[fieldName];
                        if (entityMetas != null && entityMetas.Count > 0)
                        {
                            var meta = entityMetas.FirstOrDefault(e => e.Name == fieldName);
                            if (meta != null)
                            {
                                type = meta.DataType;
                            }
                        }
                    }
                    else
                    {
                        // Reads a public field or property by name via reflection. An unknown name
                        // makes InvokeMember throw.
                        value = entityObject.GetType().InvokeMember(fieldName, BindingFlags.GetField | BindingFlags.GetProperty, null, entityObject, null);
                    }

                    if (value != null)
                    {
                        // For a non-null value the provider's type replaces any type found in the
                        // metas. For a null value FormatValue returns null anyway.
                        type = itemProvider.GetDataType(fieldName);
                    }

                    // Replace swaps every occurrence, so a repeated placeholder is handled by its
                    // first match.
                    name = name.Replace(placeholder, FormatValue(value, valueFormat, type));
                }
            }

            // The extension is the original file's, for example "Report" plus ".pdf" gives
            // "Report.pdf". The combined result is then passed through
            // Disk.RemoveInvalidCharFromFilename.
            return Disk.RemoveInvalidCharFromFilename(string.Format("{0}{1}", name, Path.GetExtension(info.Extension)));
        }

        /// <summary>
        /// Only affects names generated after this call, since DocumentType is read inside
        /// GenerateName.
        /// </summary>
        public void UpdateDocumentType(string documentType)
        {
            this.documentType = documentType;
        }
    }
}
