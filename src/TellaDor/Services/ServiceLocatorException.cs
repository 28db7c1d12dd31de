/*
 * Named exception type for service locator errors, with a message and an optional inner exception.
 */
using System;

namespace TellaDor.Services {
    public class ServiceLocatorException : Exception{
        public ServiceLocatorException(string message) : base(message) { }
        public ServiceLocatorException(string message, Exception innerException) : base(message, innerException) { }
    }
}
