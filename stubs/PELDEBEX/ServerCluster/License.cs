// Stand-in for the document server's licence feature list (checked by Global.IsEnabled, which refuses all).
namespace PELDEBEX.ServerCluster.License
{
    public enum ClientFeatureType
    {
        ScanFull, Scanning, Auto_Doc_Number, PDFConvert, SharePointIntegration, WorkgroupEdition
    }
}
