// Stand-in for the document server's file transfer exception.
using System;

namespace PELDEBEX.ServerCluster.CustomException
{
    public class FileTransferException : Exception
    {
        public enum ExceptionType
        {
            Cancel, MaxLenExceeded, FTPUserAuthenticationError
        }

        public FileTransferException(ExceptionType type, string message) : base(message)
        {
            Type = type;
        }

        public ExceptionType Type { get; }
    }
}
