/*
 * Holds one named document field with its value and metadata data type.
 */
using PELDEBEX.ServerCluster.MetaData;

namespace PELDEBEX.Client.Document.Depot
{
    public class DocumentFieldInfo
    {
        public string Name { get; set; }

        public object Value { get; set; }

        public DataType DataType { get; set; }
    }
}
