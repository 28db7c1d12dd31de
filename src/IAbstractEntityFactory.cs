/// <summary>
/// A factory that loads entity prefabs and creates their instances.
/// </summary>
public interface IAbstractEntityFactory
{
    string ServiceName { get; }
    bool IsServiceReady { get; }
}
