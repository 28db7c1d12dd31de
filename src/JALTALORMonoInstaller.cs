using TellaDor.Configuration;
using Zenject;

/// <summary>
/// Base of the project's installers: the configuration that every installer reads, and the
/// product's custom service implementations.
/// </summary>
public abstract class JALTALORMonoInstaller : MonoInstaller
{
    /// <summary>
    /// Set by the core installer before any other installer runs; the same object as the bound
    /// IConfiguration.
    /// </summary>
    public static IConfiguration Configuration { get; set; }

    /// <summary>
    /// The product's CustomServicesDefinition bound in the container, or an empty one when the
    /// product defines none.
    /// </summary>
    protected static TellaDor.Services.CustomServicesDefinition CustomServicesDefinition(DiContainer container)
    {
        return container.TryResolve<TellaDor.Services.CustomServicesDefinition>()
            ?? UnityEngine.ScriptableObject.CreateInstance<TellaDor.Services.CustomServicesDefinition>();
    }
}
