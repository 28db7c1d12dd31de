// Stand-in for Zenject's ModestTree.Assert: checks that throw ZenjectException (own code, not Zenject's).
using Zenject;

namespace ModestTree
{
    public static class Assert
    {
        public static void That(bool condition, string message, params object[] args)
        {
            if (!condition) throw new ZenjectException("Assert hit! " + (args.Length > 0 ? string.Format(message, args) : message));
        }
    }
}
