// Stand-in for UnityEngine.Assertions.Assert: a failed assertion logs an assertion message, or throws AssertionException when raiseExceptions is set (engine stand-in, not the engine's code).
using System.Collections.Generic;

namespace UnityEngine.Assertions
{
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
        public static void IsFalse(bool condition) => IsFalse(condition, null);
        public static void IsFalse(bool condition, string message) { if (condition) Fail("Value was True", message); }

        public static void IsNull(Object value, string message = null) { if (value != null) Fail("Value was not Null", message); }
        public static void IsNull<T>(T value, string message = null) where T : class { if (!IsNullValue(value)) Fail("Value was not Null", message); }
        public static void IsNotNull(Object value, string message = null) { if (value == null) Fail("Value was Null", message); }
        public static void IsNotNull<T>(T value, string message = null) where T : class { if (IsNullValue(value)) Fail("Value was Null", message); }

        private static bool IsNullValue(object value) => value is Object o ? o == null : value == null;

        public static void AreEqual<T>(T expected, T actual, string message = null)
        {
            if (!EqualityComparer<T>.Default.Equals(expected, actual)) Fail("Values are not equal.\nExpected: " + expected + " == " + actual, message);
        }
        public static void AreNotEqual<T>(T expected, T actual, string message = null)
        {
            if (EqualityComparer<T>.Default.Equals(expected, actual)) Fail("Values are equal.\nExpected: " + expected + " != " + actual, message);
        }
        public static void AreApproximatelyEqual(float expected, float actual, float tolerance = 1e-5f, string message = null)
        {
            if (Mathf.Abs(expected - actual) > tolerance) Fail("Values are not close enough.\nExpected: " + expected + " == " + actual, message);
        }
    }

    public class AssertionException : System.Exception
    {
        public AssertionException(string message, string userMessage) : base(message + (string.IsNullOrEmpty(userMessage) ? "" : "\n" + userMessage)) { }
    }
}
