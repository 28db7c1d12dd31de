// Stand-in for UnityEngine.Assertions.Assert: a failed assertion logs an assertion error, as the engine does in development builds.
namespace UnityEngine.Assertions
{
    public static class Assert
    {
        public static void IsNotNull(object value, string message = null)
        {
            if (value == null || (value is Object o && o == null)) Debug.LogAssertion("Assertion failed. Value was Null" + (message != null ? ": " + message : ""));
        }

        public static void IsTrue(bool condition, string message = null)
        {
            if (!condition) Debug.LogAssertion("Assertion failed. Value was False" + (message != null ? ": " + message : ""));
        }
    }
}
