// Stand-in for CTS's terrain shading profile asset (renderer stand-in: holds nothing but its name).
using UnityEngine;

namespace CTS
{
    public class CTSProfile : ScriptableObject
    {
    }
}
