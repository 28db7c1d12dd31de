/*
 * Builds one MaterialCreator for each MaterialDescriptor found under a vehicle model, and on
 * Create initializes each creator in simulation mode.
 */
using System.Collections.Generic;
using System.Linq;
using Assets.tellador.CommonTools.Utils;
using TellaDor.Graphics;
using TellaDor.SimulatorModes;
using TellaDor.Vehicles;
using UnityEngine;

namespace Assets.tellador.platform.VehicleDynamics.Scripts.User_Vehicle_Behaviours
{
    public class ColorMaskHandler : IUserVehicleBehaviourDeprecated
    {
        
        private List<MaterialCreator> creators = new List<MaterialCreator>();
        

        public ColorMaskHandler(GameObject model3D)
        {
            // The search covers the model root and its active descendants, so descriptors on
            // inactive children get no creator.
            var materialDescriptors = model3D.GetComponentsInChildren<MaterialDescriptor>().ToList();
            
            foreach (var materialDescriptor in materialDescriptors)
            {
                creators.Add(DescriptorCreators<MaterialDescriptor, MaterialCreator>.Create(materialDescriptor.gameObject));
            }

        }

        public void Create()
        {
            foreach (var colorMaskCreator in creators)
            {
                // A null creator is logged and skipped, so the remaining creators are still
                // initialized.
                if(ObjectUtil.IsNotNull(colorMaskCreator)) colorMaskCreator.InitializeCreator(Mode.Simulation);    
                else Debug.LogError( "MaterialHandler is null");
            }
        }

        public void OnUpdate()
        {
            
        }

        public void OnFixedUpdate()
        {
            
        }
    }
}
