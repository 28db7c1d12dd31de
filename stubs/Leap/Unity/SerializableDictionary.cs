// Stand-in for the Leap Motion Unity module's SerializableDictionary: a dictionary the inspector can fill.
using System.Collections.Generic;

namespace Leap.Unity
{
    public class SerializableDictionary<TKey, TValue> : Dictionary<TKey, TValue>
    {
    }
}
