// Stands in for the Wwise Unity integration's AkGameObj (the component that makes a GameObject a Wwise game object); it holds nothing.
using UnityEngine;

public class AkGameObj : MonoBehaviour
{
}
