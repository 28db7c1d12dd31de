/*
 * Declares an empty component, allowed once per GameObject, under the AGXUnity/Assembly menu.
 */
using UnityEngine;

namespace AGXUnity
{
    [AddComponentMenu("AGXUnity/Assembly")]
    [DisallowMultipleComponent]
    public class Assembly : ScriptComponent
    {
    }
}
