// Stand-in for UnityEngine.Assertions.Assert: a failed assertion logs an error, as the engine does.
namespace UnityEngine.Assertions
{
    public static class Assert
    {
        public static void IsNotNull(object value, string message)
        {
            if (value == null || (value is Object o && o == null)) Debug.LogError("Assertion failed. Value was Null. " + message);
        }
    }
}
