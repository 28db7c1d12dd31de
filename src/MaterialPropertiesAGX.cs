/*
 * Configures six AGX shape materials assigned in the Inspector during initialization. It enables
 * friction on all of them and sets the friction type and surface roughness from the Inspector
 * fields. It also registers a wood–steel contact material in the simulation obtained from the wood
 * material. Afterwards, setting updateValues at runtime makes Update reapply the roughness values
 * and the wood and steel viscosities once.
 */
using UnityEngine;
using AGXUnity;
using agx;

/// <summary>
/// Este script se centra en asignar los distintos materiales presentes en el escenario.
/// </summary>
public class MaterialPropertiesAGX : ScriptComponent
{
    /// <summary>
    /// Acts as a one-shot trigger: Update clears it right after applying the values, so it has to
    /// be set again for each new change.
    /// </summary>
    public bool updateValues;

    [Header("Surface Wood Properties")]
    public AGXUnity.ShapeMaterial wood;
    public bool fricionWoodEnabled;
    public float roughnessWood;
    public float adhesionForceWood;
    public float adhesionOverlapWood;
    public float viscosityWood;


    [Header("Surface Steel Properties")]
    public AGXUnity.ShapeMaterial steel;
    public bool fricionSteelEnabled;
    public float roughnessSteel;
    public float adhesionForceSteel;
    public float adhesionOverlapSteel;
    public float viscositySteel;

    [Header("Surface Box Properties")]
    public AGXUnity.ShapeMaterial box;
    public bool fricionBoxEnabled;
    public float roughnessBox;
    public float adhesionForceBox;
    public float adhesionOverlapBox;
    public float viscosityBox;
    public float dampingBox;
    public float densityBox;
    public float youngModulusBox;

    [Header("Surface Ground Properties")]
    public AGXUnity.ShapeMaterial ground;
    public bool fricionGroundEnabled;
    public float roughnessGround;
    public float adhesionForceGround;
    public float adhesionOverlapGround;
    public float viscosityGround;
    
    [Header("Surface Rear-Tire Properties")]
    public AGXUnity.ShapeMaterial rearTire;
    public bool fricionRearTireEnabled;
    public float roughnessRearTire;
    public float adhesionForceRearTire;
    public float adhesionOverlapRearTire;
    public float viscosityRearTire;

    [Header("Surface Front-Tire Properties")]
    public AGXUnity.ShapeMaterial frontTire;
    public bool fricionFrontTireEnabled;
    public float roughnessFrontTire;
    public float adhesionForceFrontTire;
    public float adhesionOverlapFrontTire;
    public float viscosityFrontTire;

    /// <summary>
    /// Holds the simulation reached through the wood material, which Initialize uses to add the
    /// contact material.
    /// </summary>
    private agxSDK.Simulation sim = null;

    /// <summary>
    /// All six material fields must be assigned, because each is initialized and then accessed
    /// through Native with no null check.
    /// </summary>
    protected override bool Initialize()
    {
        // Obtenemos los materiales
        wood.GetInitialized<AGXUnity.ShapeMaterial>();
        steel.GetInitialized<AGXUnity.ShapeMaterial>();
        box.GetInitialized<AGXUnity.ShapeMaterial>();
        ground.GetInitialized<AGXUnity.ShapeMaterial>();
        rearTire.GetInitialized<AGXUnity.ShapeMaterial>();
        frontTire.GetInitialized<AGXUnity.ShapeMaterial>();

        // Reads the simulation only after wood has been initialized, so wood.Native and its
        // simulation are available.
        sim = wood.GetSimulation();

        /* Activamos el valor de friccion en todos los materiales */
        wood.Native.getSurfaceMaterial().setFrictionEnabled(true);
        steel.Native.getSurfaceMaterial().setFrictionEnabled(true);
        box.Native.getSurfaceMaterial().setFrictionEnabled(true);
        ground.Native.getSurfaceMaterial().setFrictionEnabled(true);
        rearTire.Native.getSurfaceMaterial().setFrictionEnabled(true);
        frontTire.Native.getSurfaceMaterial().setFrictionEnabled(true);

        /* Cambiamos el modelo de friccion IterativeProjectedConeFriction por el modelo DIRECT */
        wood.Native.setFrictionType(agx.Material.FrictionType.DIRECT);
        steel.Native.setFrictionType(agx.Material.FrictionType.DIRECT);
        box.Native.setFrictionType(agx.Material.FrictionType.DIRECT);
        ground.Native.setFrictionType(agx.Material.FrictionType.DIRECT);
        rearTire.Native.setFrictionType(agx.Material.FrictionType.DIRECT);
        // Unlike the other five materials, the front tire is given the DEFAULT friction type
        // instead of DIRECT.
        frontTire.Native.setFrictionType(agx.Material.FrictionType.DEFAULT);

        /* Seteamos los valores de rugosidad de los materiales */
        wood.Native.getSurfaceMaterial().setRoughness(roughnessWood);
        // Roughness comes from the Inspector fields; the same six values are reapplied in Update
        // when updateValues is set.
        box.Native.getSurfaceMaterial().setRoughness(roughnessBox);
        steel.Native.getSurfaceMaterial().setRoughness(roughnessSteel);
        ground.Native.getSurfaceMaterial().setRoughness(roughnessGround);
        rearTire.Native.getSurfaceMaterial().setRoughness(roughnessRearTire);
        frontTire.Native.getSurfaceMaterial().setRoughness(roughnessFrontTire);

        /* Se crea una variable para el tipo de friccion e instanciamos el objeto */
        IterativeProjectedConeFriction ipcFriction = new IterativeProjectedConeFriction();

        ipcFriction.setSolveType(agx.FrictionModel.SolveType.DIRECT);
        // Gets the existing wood–steel contact material or creates a new one, then adds it to the
        // simulation.
        agx.ContactMaterial cm = wood.GetSimulation().getMaterialManager().getOrCreateContactMaterial(wood.Native, steel.Native);
        sim.add(cm);
        return base.Initialize();
    }

    private void Update()
    {
        if(updateValues)
        {
            // The flag is cleared before the values are written, so they are applied exactly once
            // per toggle.
            updateValues = false;
            wood.Native.getSurfaceMaterial().setRoughness(roughnessWood);
            box.Native.getSurfaceMaterial().setRoughness(roughnessBox);
            steel.Native.getSurfaceMaterial().setRoughness(roughnessSteel);
            ground.Native.getSurfaceMaterial().setRoughness(roughnessGround);
            rearTire.Native.getSurfaceMaterial().setRoughness(roughnessRearTire);
            frontTire.Native.getSurfaceMaterial().setRoughness(roughnessFrontTire);

            // Only wood and steel viscosity are applied, and only here; Initialize never sets
            // viscosity, so these values take effect only after updateValues is set.
            wood.Native.getSurfaceMaterial().setViscosity(viscosityWood);
            steel.Native.getSurfaceMaterial().setViscosity(viscositySteel);


        }
    }

    

}
