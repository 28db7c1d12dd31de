/*
 * Named exception type for a variable that cannot be found, with message and optional inner
 * exception.
 */
using System;

namespace TellaDor.Services {
    public class VariableNotFoundException : Exception {
        public VariableNotFoundException(string message) : base(message) { }
        public VariableNotFoundException(string message, Exception innerException) : base(message, innerException) { }
    }
}
