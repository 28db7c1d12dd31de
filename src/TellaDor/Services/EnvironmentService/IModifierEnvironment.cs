namespace TellaDor.Services.EnvironmentService
{
    /// <summary>
    /// A preset asset of one modifier type.
    /// </summary>
    public interface IModifierEnvironment
    {
        EnvironmentParams.TModifiers ModifierType { get; }
        string ConfigurationId { get; set; }
    }
}
