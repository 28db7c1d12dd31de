// The host's print of the IMGUI screen: the texts, buttons and values that the last OnGUI pass drew, window by window.
using System;
using UnityEngine;

public static class ImguiDump
{
    public static void Print()
    {
        Console.WriteLine("IMGUI screen (last OnGUI pass, frame " + Time.frameCount + "):");
        foreach (var line in GUIHost.LastPass) Console.WriteLine("  " + line);
    }
}
