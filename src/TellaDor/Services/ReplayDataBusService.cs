using System;

namespace TellaDor.Services
{
    /// <summary>
    /// The data bus of the replay and trainer-review modes: the recorded values are written into
    /// it by the replay players; it is ready from the start.
    /// </summary>
    public class ReplayDataBusService : IDataBusService
    {
        private readonly DataBusValues values = new DataBusValues();

        public string ServiceName => GetType().ToString();
        public bool IsServiceReady => true;
        #pragma warning disable 67
        public event ServiceReady OnServiceReady;
        public event ServiceInitializationFailed OnServiceFailed;
#pragma warning restore 67

        public DataBusObject Read(DataBusKey key) => values.Read(key);
        public T Read<T>(DataBusKey key) => values.Read<T>(key);
        public bool TryRead(DataBusKey key, out DataBusObject value) => values.TryRead(key, out value);
        public bool TryRead<T>(DataBusKey key, out T value) => values.TryRead(key, out value);
        public void Write(DataBusKey key, object value) => values.Write(key, value);
        public void SubscribeOnChangeValue(DataBusKey key, Action<DataBusObject> handler) => values.Subscribe(true, key, handler);
        public void UnsubscribeOnChangeValue(DataBusKey key, Action<DataBusObject> handler) => values.Unsubscribe(true, key, handler);
        public void SubscribeOnWriteValue(DataBusKey key, Action<DataBusObject> handler) => values.Subscribe(false, key, handler);
        public void UnsubscribeOnWriteValue(DataBusKey key, Action<DataBusObject> handler) => values.Unsubscribe(false, key, handler);
    }
}
