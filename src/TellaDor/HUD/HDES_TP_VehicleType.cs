/*
 * Holds one VehicleGroup per vehicle type, from the truck and several bus layouts to minibuses and
 * two snowplow variants, plus front and back bus door Images.
 */
using UnityEngine;
using UnityEngine.UI;

namespace TellaDor.HUD
{
    public class HDES_TP_VehicleType : AbstractHComponentDescriptor
    {
        public VehicleGroup TruckSprite;
        public VehicleGroup RigidInterurbanBus;
        public VehicleGroup BiarticulatedUrbanBus;
        public VehicleGroup ArticulatedUrbanBus;
        public VehicleGroup RigidUrbanBus;
        public VehicleGroup MiniBus;
        public VehicleGroup MiniBusVan;
        public VehicleGroup SnowplowPusher;
        public VehicleGroup SnowplowPlow;
        public VehicleGroup RigidInterurbanBusWithTrailer;

        public Image BusFrontDoor;
        public Image BusBackDoor;
    }
}
