namespace TellaDor.Services
{
    /// <summary>
    /// Data that can be kept as one line of text.
    /// </summary>
    public interface IPersistent
    {
        string PersistentRepresentation { get; }
    }
}
