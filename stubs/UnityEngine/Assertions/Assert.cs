// Stand-in for UnityEngine.Assertions.Assert: a failed assertion logs an assertion message, or throws AssertionException when raiseExceptions is set (engine stand-in, not the engine's code).
namespace UnityEngine.Assertions
{
    /// <summary>
    /// Unlike Unity, whose assertion methods are compiled only where UNITY_ASSERTIONS is defined,
    /// these always run.
    /// </summary>
    public static class Assert
    {
        public static bool raiseExceptions = false;

        private static void Fail(string failure, string message)
        {
            string text = "Assertion failure. " + failure + (string.IsNullOrEmpty(message) ? "" : "\n" + message);
            if (raiseExceptions) throw new AssertionException(failure, message);
            Debug.LogAssertion(text);
        }

        public static void IsTrue(bool condition) => IsTrue(condition, null);
        public static void IsTrue(bool condition, string message) { if (!condition) Fail("Value was False", message); }
        public static void IsFalse(bool condition, string message) { if (condition) Fail("Value was True", message); }

        public static void IsNotNull<T>(T value, string message = null) where T : class { if (IsNullValue(value)) Fail("Value was Null", message); }

        private static bool IsNullValue(object value) => value is Object o ? o == null : value == null;
    }

    public class AssertionException : System.Exception
    {
        public AssertionException(string message, string userMessage) : base(message + (string.IsNullOrEmpty(userMessage) ? "" : "\n" + userMessage)) { }
    }
}
