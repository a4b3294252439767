/*
 * Plain data holder with public fields for one document conversion: the document name, request id,
 * success flag, and the server and temp locations of its input and output.
 */
using PELDEBEX.Client.Access.Proxy;
using PELDEBEX.Library.BaseWorker;
using PELDEBEX.Library.ClientLibrary;
using PELDEBEX.ServerCluster.Document;

namespace PELDEBEX.Client.Document.Depot
{
    public class ConversionResult
    {
        public string DocumentName;

        public string TempLoc;

        public string ServerInput;

        public string RequestId;

        public bool IfSuccess;

        public string ServerOuput;

        public string OutputTempLoc;
    }
}
