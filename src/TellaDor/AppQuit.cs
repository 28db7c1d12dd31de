/*
 * Both entry points start the same coroutine on the given service with typeof(AppQuit) as its
 * owner. The coroutine waits a frame, logs, relaunches when asked, then quits.
 */
using System.Collections.Generic;
using System.Diagnostics;
using TellaDor.Services;
using UnityEngine;

namespace TellaDor
{
    /// <summary>
    /// Closes or restarts the application on the next frame, so the caller's frame completes first.
    /// </summary>
    public static class AppQuit
    {
        public static void CloseApp(ICoroutineService coroutineService)
        {
            coroutineService.StartCoroutine(typeof(AppQuit), Quit(false));
        }

        public static void RestartApp(ICoroutineService coroutineService)
        {
            coroutineService.StartCoroutine(typeof(AppQuit), Quit(true));
        }

        private static IEnumerator<float> Quit(bool restart)
        {
            yield return CoroutineUtils.WaitForTheNextFrame();
            UnityEngine.Debug.Log(restart ? "Restarting application" : "Closing application");
            // The relaunch reuses the running executable and its arguments except the first, which
            // is the program itself, and starts before Application.Quit runs.
            if (restart) Process.Start(Process.GetCurrentProcess().MainModule.FileName, string.Join(" ", System.Environment.GetCommandLineArgs()[1..]));
            Application.Quit();
        }
    }
}
