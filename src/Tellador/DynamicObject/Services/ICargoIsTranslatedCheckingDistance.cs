using System;
using UnityEngine;

namespace Tellador.DynamicObject.Services
{
    /// <summary>
    /// Tells when a load has been carried away from where it started.
    /// </summary>
    public interface ICargoIsTranslatedCheckingDistance
    {
        event Action<GameObject> OnCargoTranslated;
    }
}
