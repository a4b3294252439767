// Stand-in for the document server's record reads: a contact, company or project with its extra field values.
using System.Collections.Generic;

namespace PELDEBEX.ServerCluster.Client
{
    using PELDEBEX.ServerCluster.Object;

    public class RecordExtension
    {
        public IDictionary<string, object> Extensions { get; } = new Dictionary<string, object>();
    }

    public class ContactLong
    {
        public Entity Contact { get; set; }
        public RecordExtension Extension { get; set; }
    }

    public class CompanyLong
    {
        public Entity Company { get; set; }
        public RecordExtension Extension { get; set; }
    }

    public class ProjectLong
    {
        public Entity Project { get; set; }
        public RecordExtension Extension { get; set; }
    }
}
