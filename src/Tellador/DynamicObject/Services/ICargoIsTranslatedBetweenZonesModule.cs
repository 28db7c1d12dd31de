using System;
using UnityEngine;

namespace Tellador.DynamicObject.Services
{
    /// <summary>
    /// Tells when a load is carried from one loading area to another: the load, the area it left
    /// and the area it reached.
    /// </summary>
    public interface ICargoIsTranslatedBetweenZonesModule
    {
        event Action<GameObject, GameObject, GameObject> OnCargoTranslated;
    }
}
