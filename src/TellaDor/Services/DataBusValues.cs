using System;
using System.Collections.Generic;

namespace TellaDor.Services
{
    /// <summary>
    /// The values and subscribers behind a data bus service, with the bus members of
    /// IDataBusService: every write reaches the OnWrite subscribers of its key, and a write that
    /// changes the value (or is the first) also reaches the OnChange subscribers.
    /// </summary>
    public class DataBusValues
    {
        private readonly Dictionary<DataBusKey, DataBusObject> values = new Dictionary<DataBusKey, DataBusObject>(new DataBusKeyComparer());
        private readonly Dictionary<DataBusKey, Action<DataBusObject>> onChange = new Dictionary<DataBusKey, Action<DataBusObject>>(new DataBusKeyComparer());
        private readonly Dictionary<DataBusKey, Action<DataBusObject>> onWrite = new Dictionary<DataBusKey, Action<DataBusObject>>(new DataBusKeyComparer());

        /// <summary>
        /// The last value written, or an object with a null value when the key was never written.
        /// </summary>
        public DataBusObject Read(DataBusKey key)
        {
            return values.TryGetValue(key, out var value) ? value : new DataBusObject(key, null);
        }

        public T Read<T>(DataBusKey key)
        {
            return TryRead(key, out T value) ? value : default(T);
        }

        public bool TryRead(DataBusKey key, out DataBusObject value)
        {
            return values.TryGetValue(key, out value);
        }

        public bool TryRead<T>(DataBusKey key, out T value)
        {
            if (values.TryGetValue(key, out var data) && data.Value is T typed)
            {
                value = typed;
                return true;
            }
            value = default(T);
            return false;
        }

        public void Write(DataBusKey key, object value)
        {
            bool changed = !values.TryGetValue(key, out var previous) || !Equals(previous.Value, value);
            var data = new DataBusObject(key, value);
            values[key] = data;
            if (onWrite.TryGetValue(key, out var written)) written?.Invoke(data);
            if (changed && onChange.TryGetValue(key, out var change)) change?.Invoke(data);
        }

        public void SubscribeOnChangeValue(DataBusKey key, Action<DataBusObject> handler) => Subscribe(onChange, key, handler);
        public void UnsubscribeOnChangeValue(DataBusKey key, Action<DataBusObject> handler) => Unsubscribe(onChange, key, handler);
        public void SubscribeOnWriteValue(DataBusKey key, Action<DataBusObject> handler) => Subscribe(onWrite, key, handler);
        public void UnsubscribeOnWriteValue(DataBusKey key, Action<DataBusObject> handler) => Unsubscribe(onWrite, key, handler);

        private static void Subscribe(Dictionary<DataBusKey, Action<DataBusObject>> table, DataBusKey key, Action<DataBusObject> handler)
        {
            table.TryGetValue(key, out var handlers);
            table[key] = handlers + handler;
        }

        private static void Unsubscribe(Dictionary<DataBusKey, Action<DataBusObject>> table, DataBusKey key, Action<DataBusObject> handler)
        {
            if (table.TryGetValue(key, out var handlers)) table[key] = handlers - handler;
        }
    }
}
