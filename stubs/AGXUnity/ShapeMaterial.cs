// Stand-in for AGXUnity.ShapeMaterial: a material asset holding its native material (physics package stand-in).
using UnityEngine;

namespace AGXUnity
{
    public class ShapeMaterial : ScriptableObject
    {
        private agx.Material native;

        public agx.Material Native => native;

        public T GetInitialized<T>() where T : ShapeMaterial
        {
            native ??= new agx.Material();
            return this as T;
        }

        public agxSDK.Simulation GetSimulation() => UniqueGameObject<Simulation>.Instance.Native;
    }
}
