// Stand-in for the client's configuration: document auto-naming settings and prompt thresholds.
// They hold what the host sets; nothing is preset.
using System.Collections.Generic;
using PELDEBEX.ServerCluster.MetaData;
using PELDEBEX.ServerCluster.Object;

namespace PELDEBEX.Client.Config
{
    public sealed class DocumentAutoNaming
    {
        private static readonly DocumentAutoNaming instance = new DocumentAutoNaming();

        /// <summary>The naming rule of each entity type.</summary>
        public static DocumentAutoNamingRules Rules { get; } = new DocumentAutoNamingRules();

        public static DocumentAutoNaming InstanceOf()
        {
            return instance;
        }

        public List<string> DateFormats { get; } = new List<string>();

        public List<string> TimeFormats { get; } = new List<string>();

        public List<DocumentAutoNamingField> CompanyFields { get; } = new List<DocumentAutoNamingField>();

        public List<DocumentAutoNamingField> ContactFields { get; } = new List<DocumentAutoNamingField>();

        public List<DocumentAutoNamingField> ProjectFields { get; } = new List<DocumentAutoNamingField>();
    }

    public sealed class DocumentAutoNamingRules
    {
        private readonly Dictionary<EntityType, DocumentAutoNamingRule> rules = new Dictionary<EntityType, DocumentAutoNamingRule>();

        /// <summary>The rule of the type; a type never set has a disabled rule with no format.</summary>
        public DocumentAutoNamingRule this[EntityType type]
        {
            get
            {
                lock (rules)
                {
                    if (!rules.TryGetValue(type, out DocumentAutoNamingRule rule))
                    {
                        rules[type] = rule = new DocumentAutoNamingRule();
                    }
                    return rule;
                }
            }
        }
    }

    public sealed class DocumentAutoNamingRule
    {
        public bool Enabled { get; set; }

        public string FormatString { get; set; }
    }

    public sealed class DocumentAutoNamingField
    {
        public string Name { get; set; }

        public DataType DataType { get; set; }
    }

    public static class ClientPrompt
    {
        public static class Prompt
        {
            /// <summary>From this many items a delete asks to confirm.</summary>
            public static int ListItemsConfirmDelete { get; set; }
        }
    }
}
