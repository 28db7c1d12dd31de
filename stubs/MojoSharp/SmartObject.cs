// Stand-in for the MojoSharp scripting library's SmartObject: a scene object the scripts can address.
using UnityEngine;

namespace MojoSharp.SmartObjects
{
    public class SmartObject : MonoBehaviour
    {
    }
}
