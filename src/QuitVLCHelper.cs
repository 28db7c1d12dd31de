/*
 * Finds the active PlayVLC components once in Start and stops them all on request, before calling
 * Application.Quit, and when the application quits. PlayVLC objects created or activated after
 * Start are not included.
 */
using UnityEngine;

public class QuitVLCHelper : MonoBehaviour
{
    PlayVLC[] videos;

    void Start()
    {
        videos = FindObjectsOfType<PlayVLC>();
    }

    public void QuitAllVideos()
    {
        foreach(PlayVLC playVCLComponent in videos)
        {
            playVCLComponent.StopVideo();
        }
    }

    public void QuitApplication()
    {
        foreach (PlayVLC playVCLComponent in videos)
        {
            playVCLComponent.StopVideo();
        }
        Application.Quit();
    }

    private void OnApplicationQuit()
    {
        foreach (PlayVLC playVCLComponent in videos)
        {
            playVCLComponent.StopVideo();
        }
    }

}
