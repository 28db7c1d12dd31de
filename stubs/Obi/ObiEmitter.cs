// Stand-in for the Obi particle package's emitter, its material and its emission shapes: emitting
// activates the next of its particles; the shape keeps the distribution points it is given.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Obi
{
    public class ObiEmitter : MonoBehaviour
    {
        public class ObiParticleEventArgs : EventArgs
        {
        }

        public float speed = 0.25f;
        public int capacity = 1000;
        public ObiEmitterMaterial EmitterMaterial;

        public event EventHandler<ObiParticleEventArgs> OnKillParticle;

        private float[] _life;
        private Vector3[] _principalRadii;
        private int[] _particleIndices;

        public float[] life => _life ??= new float[capacity];
        public Vector3[] principalRadii => _principalRadii ??= new Vector3[capacity];
        public int[] particleIndices
        {
            get
            {
                if (_particleIndices == null)
                {
                    _particleIndices = new int[capacity];
                    for (int i = 0; i < capacity; i++) _particleIndices[i] = i;
                }
                return _particleIndices;
            }
        }
        public int NumParticles => capacity;
        public int ActiveParticles { get; private set; }

        public bool EmitParticle(float offset)
        {
            if (ActiveParticles >= capacity) return false;
            life[ActiveParticles++] = float.PositiveInfinity;
            return true;
        }

        /// <summary>
        /// Empty here, so nothing reaches a solver. In Obi, this pushes the emitter's particle data
        /// to its solver.
        /// </summary>
        public void PushDataToSolver(ParticleData data) { }
    }

    public class ObiEmitterMaterial : ScriptableObject
    {
        public float resolution = 1;

        public void CommitChanges() { }
    }

    public class ObiEmitterShape : MonoBehaviour
    {
        public struct DistributionPoint
        {
            public Vector3 position;
            public Vector3 velocity;

            public DistributionPoint(Vector3 position, Vector3 velocity)
            {
                this.position = position;
                this.velocity = velocity;
            }
        }

        public List<DistributionPoint> distribution = new List<DistributionPoint>();
        public ObiEmitter Emitter { get; set; }
    }

    public class ObiEmitterShapeBasic : ObiEmitterShape
    {
    }
}
