// Stands in for the Wwise Unity integration's AkBankManager: unloading a bank goes to the recording sound engine.
public static class AkBankManager
{
    public static void UnloadBank(string name) => AkSoundEngine.UnloadBank(name);
}
