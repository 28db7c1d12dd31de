// Stand-in for the VLC video player plug-in's PlayVLC component: a video player, inert here.
using UnityEngine;

public class PlayVLC : MonoBehaviour
{
    public void StopVideo()
    {
    }
}
