/*
 * NotifyCargoBroken raises OnCargoBroken with the cargo object and ignores the contact.
 * GetPlugin<T> returns this instance when it is a T, else null, which lets the collision service
 * find it.
 */
using System;
using UnityEngine;
using Zenject;

namespace TellaDor.Services.Algoryx.Plugins
{
    public class CargoCollisionPlugin : ICargoCollisionPlugin
    {
        public event Action<GameObject> OnCargoBroken;

        public void NotifyCargoBroken(GameObject cargo, agxCollide.GeometryContact geometryContact)
        {
            OnCargoBroken?.Invoke(cargo);
        }

        public T GetPlugin<T>() where T : class
        {
            return this as T;
        }
    }
}
