using System;

namespace TellaDor.Services.Interop
{
    /// <summary>
    /// The answer of one launcher call: a return code, its message, and whether the simulator has
    /// to stop.
    /// </summary>
    public class InterOpResult
    {
        public int ReturnCode { get; }
        public string Message { get; }
        public bool HasToInterrupt { get; }
        public Exception InnerException { get; }

        public InterOpResult() { }

        public InterOpResult(int returnCode, string message, bool hasToInterrupt)
        {
            ReturnCode = returnCode;
            Message = message;
            HasToInterrupt = hasToInterrupt;
        }

        public InterOpResult(int returnCode, string message, bool hasToInterrupt, Exception innerException) : this(returnCode, message, hasToInterrupt)
        {
            InnerException = innerException;
        }
    }
}
