// Stands in for the Wwise Unity integration's AkAuxSendArray: the auxiliary bus sends set on a game object, kept as id and value.
using System.Collections.Generic;

public class AkAuxSendArray
{
    public readonly List<KeyValuePair<uint, float>> Sends = new List<KeyValuePair<uint, float>>();

    public void Add(uint in_auxBusID, float in_fValue) => Sends.Add(new KeyValuePair<uint, float>(in_auxBusID, in_fValue));

    public int Count() => Sends.Count;
}
