using System.Collections.Generic;
using UnityEngine.UI;

namespace TellaDor.HUD
{
    /// <summary>
    /// Instructor traffic event category: the train, the military events and the obstacles the
    /// vehicle offers, each in its own row.
    /// </summary>
    public class HDES_PI_Traffic : AbstractHComponentDescriptor
    {
        [System.Serializable]
        public class ObstacleSelectable
        {
            public string id;
            public Selectable component;
        }

        public Selectable TrainSelectable;
        public Selectable AmbushSelectable;
        public Selectable BarricadeSelectable;
        public Selectable SuspiciousVehicleIEDSelectable;
        public Selectable DeadAnimalIEDSelectable;
        public List<ObstacleSelectable> ObstacleSelectables = new List<ObstacleSelectable>();
    }
}
