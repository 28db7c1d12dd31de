namespace Core.CullingSystem
{
    /// <summary>
    /// Queue priority of a culling action; the queue drains HIGH, then MEDIUM, then LOW.
    /// </summary>
    public enum Priority
    {
        HIGH,
        MEDIUM,
        LOW
    }
}
