// Stand-in for the Babel I/O board SDK's entry point (a device): the board is absent, so it never exists and no parameter or output value reaches it.
public static class BabelInput
{
    /// <summary>The SDK's start status: -1, no board found.</summary>
    public static int initStatusCode = -1;

    public static bool Exists() => false;
    public static bool IsActive() => false;
    public static void InitializeBabel() { }
    public static void CloseBabel() { }
    public static bool ReloadBabelConfig(string configName) => false;
    public static bool SetModuleParameter(int index, int value) => false;
    public static bool SetOutputValue(BabelSignal signal, float value) => false;
    public static float GetAxisValue(BabelSignal signal) => 0f;
    public static bool GetButtonValue(BabelSignal signal) => false;
}
