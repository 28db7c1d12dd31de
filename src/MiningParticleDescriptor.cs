/*
 * Inspector data for one mining emitter: its particle system, its role and the arm it belongs to.
 */
using UnityEngine;

public class MiningParticleDescriptor : MonoBehaviour
{
    public ParticleSystem ParticleEmmiter;
    public TMiningParticleSystem ParticleEmmiterType;
    public bool isBackArm = false;
}
