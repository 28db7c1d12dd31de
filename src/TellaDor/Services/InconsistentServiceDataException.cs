/*
 * Named exception type for inconsistent service data, carrying a message and optionally an inner
 * exception.
 */
using System;

namespace TellaDor.Services {
    public class InconsistentServiceDataException : Exception{
        public InconsistentServiceDataException(string message) : base(message) { }
        public InconsistentServiceDataException(string message, Exception innerException) : base(message, innerException) { }
    }
}
