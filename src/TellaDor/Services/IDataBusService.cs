using System;

namespace TellaDor.Services
{
    /// <summary>
    /// The vehicle's values by key: read on demand, or pushed to subscribers when a value is
    /// written (OnWrite) or changes (OnChange).
    /// </summary>
    public interface IDataBusService : IService
    {
        DataBusObject Read(DataBusKey key);
        T Read<T>(DataBusKey key);
        bool TryRead(DataBusKey key, out DataBusObject value);
        bool TryRead<T>(DataBusKey key, out T value);
        void Write(DataBusKey key, object value);
        void SubscribeOnChangeValue(DataBusKey key, Action<DataBusObject> handler);
        void UnsubscribeOnChangeValue(DataBusKey key, Action<DataBusObject> handler);
        void SubscribeOnWriteValue(DataBusKey key, Action<DataBusObject> handler);
        void UnsubscribeOnWriteValue(DataBusKey key, Action<DataBusObject> handler);
    }
}
