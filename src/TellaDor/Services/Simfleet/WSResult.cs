/*
 * Holds a transaction's code, message and source WS, fixed at construction, plus error fields that
 * stay unset until WS.Call maps an error code and calls SetError. ToString shows the error fields
 * once IsError is set and the message otherwise; for code 5, group G, code 7 and message m it
 * gives [WSResult: 5 error G_7: m].
 */
namespace TellaDor.Services.Simfleet
{
    /// <summary>
    /// The outcome of one web-service transaction: the service's return code and message and, when
    /// the code is an error, the error it maps to.
    /// </summary>
    public class WSResult
    {
        public int ReturnCode { get; }
        public string Message { get; }
        public WS Source { get; }

        public bool IsError { get; private set; }
        public string GroupErrorCode { get; private set; }
        public string ErrorCode { get; private set; }
        public string ErrorMessage { get; private set; }
        public bool HasToInterrupt { get; private set; }

        /// <summary>
        /// The message is the empty string with this constructor.
        /// </summary>
        public WSResult(int returnCode, WS source) : this(returnCode, string.Empty, source) { }

        public WSResult(int returnCode, string message, WS source)
        {
            ReturnCode = returnCode;
            Message = message;
            Source = source;
        }

        internal void SetError(string groupErrorCode, string errorCode, string errorMessage, bool hasToInterrupt)
        {
            IsError = true;
            GroupErrorCode = groupErrorCode;
            ErrorCode = errorCode;
            ErrorMessage = errorMessage;
            HasToInterrupt = hasToInterrupt;
        }

        public override string ToString()
        {
            return IsError
                ? string.Format("[WSResult: {0} error {1}_{2}: {3}]", ReturnCode, GroupErrorCode, ErrorCode, ErrorMessage)
                : string.Format("[WSResult: {0} {1}]", ReturnCode, Message);
        }
    }
}
