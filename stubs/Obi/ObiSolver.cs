// Stand-in for the Obi particle package's solver: per-particle arrays sized to its capacity; each
// fixed step raises OnStepBegin. It simulates nothing, so OnCollision is raised by no contact.
using System;
using UnityEngine;

namespace Obi
{
    /// <summary>
    /// Particle arrays are made on first read with maxParticles entries, and particle i maps to
    /// index i; Obi's solver instead fills particleToActor from the actors added to it.
    /// </summary>
    public class ObiSolver : MonoBehaviour
    {
        public class ObiCollisionEventArgs : EventArgs
        {
            public ObiList<Oni.Contact> contacts = new ObiList<Oni.Contact>();
        }

        public struct ParticleInActor
        {
            public int indexInActor;
        }

        public int maxParticles = 1000;

        public event EventHandler OnStepBegin;
        public event EventHandler<ObiCollisionEventArgs> OnCollision;

        private ParticleInActor[] _particleToActor;
        private Vector3[] _positions, _velocities, _principalRadii;
        private Quaternion[] _orientations, _restOrientations;

        public ParticleInActor[] particleToActor => _particleToActor ??= Array(i => new ParticleInActor { indexInActor = i });
        public Vector3[] positions => _positions ??= new Vector3[maxParticles];
        public Vector3[] velocities => _velocities ??= new Vector3[maxParticles];
        public Vector3[] principalRadii => _principalRadii ??= new Vector3[maxParticles];
        public Quaternion[] orientations => _orientations ??= new Quaternion[maxParticles];
        public Quaternion[] restOrientations => _restOrientations ??= new Quaternion[maxParticles];

        private T[] Array<T>(Func<int, T> value)
        {
            var array = new T[maxParticles];
            for (int i = 0; i < array.Length; i++) array[i] = value(i);
            return array;
        }

        private void FixedUpdate()
        {
            OnStepBegin?.Invoke(this, EventArgs.Empty);
        }
    }

    public class ObiList<T>
    {
        public T[] Data = new T[0];
        public int Count;
    }

    public static class Oni
    {
        public struct Contact
        {
            public int particle;
            public int other;
            public float distance;
        }
    }

    [Flags]
    public enum ParticleData
    {
        PROPERTIES = 1 << 0
    }
}
