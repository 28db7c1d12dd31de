/*
 * Adds an Inspector-set four-cascade shadow split vector to ShadowValue.
 */
using UnityEngine;

namespace TellaDor.Services.EnvironmentService.Shadow
{
    public partial class ShadowValue
    {
        [SerializeField] private Vector3 _shadowCascade4Split;
    }
}
