namespace TellaDor.Services
{
    /// <summary>
    /// One value on the data bus: its key and the boxed value last written.
    /// </summary>
    public class DataBusObject
    {
        public DataBusKey Id { get; private set; }
        public object Value { get; private set; }

        public DataBusObject(DataBusKey id, object value)
        {
            Id = id;
            Value = value;
        }
    }
}
