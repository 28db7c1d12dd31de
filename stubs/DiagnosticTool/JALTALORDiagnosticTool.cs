// Stand-in for the native diagnostic tool library (a device/OS check): it reports no parameters
// and every parameter check is refused.
using System;

public static class JALTALORDiagnosticTool
{
    public static IntPtr checkParameters() => IntPtr.Zero;

    public static int ReadCheckParametersResponse(string response) => 1;
}
