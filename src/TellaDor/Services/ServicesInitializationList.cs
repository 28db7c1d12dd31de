using System;
using System.Collections.Generic;

namespace TellaDor.Services
{
    /// <summary>
    /// The order in which the services loader initializes the scene services; services whose
    /// contract is not listed follow in binding order.
    /// </summary>
    public static class ServicesInitializationList
    {
        /// <summary>
        /// The physic environment comes first: it hears the vehicle service get ready (chains,
        /// adherence and the environment's grounds), and the environment once its vehicle is there.
        /// </summary>
        public static readonly List<Type> SceneInitializationOrder = new List<Type> { typeof(IPhysicEnvironmentService) };
    }
}
