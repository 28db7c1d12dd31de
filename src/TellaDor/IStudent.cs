namespace TellaDor
{
    public interface IStudent
    {
        string ID { get; }
        void Reset();
    }
}
