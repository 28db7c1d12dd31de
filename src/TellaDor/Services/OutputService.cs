using UnityEngine;

namespace TellaDor.Services
{
    /// <summary>
    /// The station's outputs on its Babel board: the values of its output signals and the
    /// parameters of its widget modules (a module's parameter index is its widget number). While
    /// no board is active nothing reaches it, and each write that fails is logged.
    /// </summary>
    public class OutputService : IOutputService
    {
        public void WriteValue(BabelSignal signal, float value)
        {
            if (!BabelInput.IsActive() || !BabelInput.SetOutputValue(signal, value))
                Debug.Log("Output [" + signal + "] = " + value + " not written: no Babel board");
        }

        public void ChangeBabelModuleParameter(Babel.WIDGETS module, int value)
        {
            if (!BabelInput.IsActive() || !BabelInput.SetModuleParameter((int)module, value))
                Debug.Log("Babel module [" + module + "] parameter " + value + " not set: no Babel board");
        }
    }
}
