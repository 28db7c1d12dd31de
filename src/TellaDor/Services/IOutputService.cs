namespace TellaDor.Services
{
    /// <summary>
    /// Writes values to the station's output signals.
    /// </summary>
    public interface IOutputService
    {
        void WriteValue(BabelSignal signal, float value);
        void ChangeBabelModuleParameter(Babel.WIDGETS module, int value);
    }
}
