/*
 * Empty PropertyAttribute marker that custom inspector drawers can key on.
 */
using UnityEngine;

namespace Assets.tellador.CommonTools.Utils
{
    public class ReadOnlyAttribute : PropertyAttribute{}
}
