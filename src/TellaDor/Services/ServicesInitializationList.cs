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
        public static readonly List<Type> SceneInitializationOrder = new List<Type>();
    }
}
