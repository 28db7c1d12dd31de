namespace TellaDor.Services
{
    /// <summary>
    /// Input action ids of the services' own commands.
    /// </summary>
    public static class InputActionID
    {
        public const int CIRCUIT_MAP = 649;
    }
}
