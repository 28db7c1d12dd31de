/*
 * Drives a cargo animation from how full the vehicle's cargo container is. Once the main vehicle
 * is ready, the matching descriptor's animator and renderer are cached and the tween is set up.
 * Each frame feeds the fill ratio to the tween, and enabling or disabling the component shows or
 * hides the animated mesh.
 */
using System.Linq;
using UnityEngine;
using Zenject;


public class VisualCargoRepresentation : MonoBehaviour
{
    #region Properties

    public SandCargoDescriptor.VisualContainerType Container;

    public bool invertAnimation = false;
	
    private VehicleDynamics.IVehicleService vehicleService;

    private Animator cargoAnimator;

    private VehicleCargoContainer sandContainer;

    private Renderer animationMesh;

    private bool initialized;

    [SerializeField]
    private AnimationTween animationTween;
	
    #endregion

    [Inject]
    void Initialize(VehicleDynamics.IVehicleService vehicleService,
                    TellaDor.Services.IDeformableTerrainsOperationsService deformableMeshesOperationsService)
    {
        this.vehicleService = vehicleService;
        this.vehicleService.SubscribeVehicleReady(OnVehicleServiceReady);
    }

    private void OnVehicleServiceReady()
    {
        sandContainer = GetComponent<VehicleCargoContainer>();
        // First throws if no descriptor on the main vehicle has this component's container type.
        var sandVehicleComponent = vehicleService.MainVehicle.GetComponentsInVehicle<SandCargoDescriptor>().First(item => item.ContainerType == Container);

        cargoAnimator = sandVehicleComponent.SandAnimator;
        animationMesh = cargoAnimator.GetComponentInChildren<Renderer>();

        animationTween.Setup(cargoAnimator, "Cargo");

        cargoAnimator.enabled = true;

        initialized = true;
        this.enabled = true;
    }


    #region Methods


    private void Update()
    {
        // Update can run before the vehicle is ready, while the cached references are still unset.
        if (!initialized)
            return;
        
        float cargoRatio = sandContainer.GetCargoRatio;
        // With inversion, a ratio of 0.3 plays the tween at 0.7.
        var animationPercentage = invertAnimation ? 1 - cargoRatio : cargoRatio;

        animationTween.PlayAnimationTween(animationPercentage);
    }
	
    void OnEnable()
    {
        if (!initialized)
            return;

        cargoAnimator.enabled = true;
        animationMesh.gameObject.SetActive(true);
    }


    void OnDisable()
    {
        // Skipped before setup, since the animator and mesh are not cached yet.
        if (!initialized)
            return;

        cargoAnimator.enabled = false;
        animationMesh.gameObject.SetActive(false);
    }

    #endregion
}
