/// <summary>
/// Product installer that adds no bindings to the container.
/// </summary>
public class EmptyProductInstaller : ProductInstaller
{
    public override void InstallBindings()
    {
    }
}
