// Stand-in for the Babel I/O board's UI input module (a device SDK; plain stand-in).
using UnityEngine;

public class BabelInputModule : MonoBehaviour
{
}
