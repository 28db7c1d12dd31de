// Stand-in for Wwise's AkAudioListener: the component that marks the object the sound engine listens from (audio engine stand-in, inert).
using UnityEngine;

public class AkAudioListener : MonoBehaviour
{
}
