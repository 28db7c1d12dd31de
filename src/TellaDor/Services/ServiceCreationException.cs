/*
 * Named exception type for service creation errors, with a message and an optional inner
 * exception.
 */
using System;

namespace TellaDor.Services {
    public class ServiceCreationException : Exception{
        public ServiceCreationException(string message) : base(message) { }
        public ServiceCreationException(string message, Exception innerException) : base(message, innerException) { }
    }
}
