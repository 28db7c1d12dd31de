// Stand-in for Zenject's ModestTree.Assert: checks that throw ZenjectException (own code, not Zenject's).
using Zenject;

namespace ModestTree
{
    public static class Assert
    {
        public static void That(bool condition)
        {
            if (!condition) throw new ZenjectException("Assert hit!");
        }

        public static void That(bool condition, string message, params object[] args)
        {
            if (!condition) throw new ZenjectException("Assert hit! " + (args.Length > 0 ? string.Format(message, args) : message));
        }

        public static void IsNotNull(object value, string message = null)
        {
            if (value == null) throw new ZenjectException("Assert hit! Unexpected null value. " + message);
        }

        public static void IsNull(object value, string message = null)
        {
            if (value != null) throw new ZenjectException("Assert hit! Expected null but got " + value + ". " + message);
        }

        public static void IsEqual(object left, object right, string message = null)
        {
            if (!Equals(left, right)) throw new ZenjectException($"Assert hit! Expected '{right}' but got '{left}'. {message}");
        }
    }
}
