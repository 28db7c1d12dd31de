/*
 * Named exception type for a service factory that cannot be found, with message and optional inner
 * exception.
 */
using System;

namespace TellaDor.Services {
    public class ServiceFactoryNotFoundException : Exception {
        public ServiceFactoryNotFoundException(string message) : base(message) { }
        public ServiceFactoryNotFoundException(string message, Exception innerException) : base(message, innerException) { }
    }
}
