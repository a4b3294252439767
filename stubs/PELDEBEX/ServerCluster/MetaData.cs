// Stand-in for the document server's record field metadata (used for auto-naming).
namespace PELDEBEX.ServerCluster.MetaData
{
    public enum DataType
    {
        UnKnown, Text, Word, Date, DateTime, Time, Timestamp
    }

    public interface IEntityMeta
    {
        string Name { get; }
        DataType DataType { get; }
    }

    public class EntityMeta : IEntityMeta
    {
        public string Name { get; set; }
        public DataType DataType { get; set; }
    }
}
