using UnityEngine;
using TellaDor.Services.VR;
using UnityEngine.XR;
using TellaDor.Services;
using System.Linq;
using Zenject;

public partial class VRUILeapInteractionManager : MonoBehaviour, IFinalizeInExercise
{
    //Inject
    [Inject] private ISceneVRService _sceneVrService;
    [Inject] private IGlobalVRService _globalVrService;
    [Inject] private IOrchestrator _orchestrator;

    [SerializeField] private LayerMask layerMask; 
    [SerializeField] private float clickDist;
    [SerializeField] private float hoverDist;
    [SerializeField] private LineRenderer lr;
    [SerializeField] private float rayThickness;

    private Transform indexReference;

    private const float hoverRefDelta = 0.002f;

    private IVRLeapInteractable lastVRButton;
    private IVRLeapInteractable[] _hcoms;

    private VRUIPanel panel;

    private bool _checkInteractivePanel;

    /// <summary>
    /// Defaults set in the constructor; values serialized in the inspector replace them when Unity
    /// deserializes.
    /// </summary>
    public VRUILeapInteractionManager()
    {
        // Distances in metres: within 2 the ray clicks, between 2 and 4 it hovers, beyond 4
        // nothing is hit.
        clickDist = 2;
        hoverDist = 4;
        rayThickness = 0.003f;

        // Two entries, start and end of the drawn ray.
        lrPoints = new Vector3[2];
    }

    [Inject]
    private void Construct(IVRLeapInteractable[] hcoms)
    {
        _hcoms = hcoms;

        //Gets Index absolute ref. 
        //In LeapInteractionSystemInstaller this is handled so it is sure that the SceneVRService exits
        //If this is not the case It will throw and error because it cannot get the index reference!
        //  Therefore the sceneVR service will create a new transform with fake transform for not
        //  Breaking execution. (error can also occur when unity leap motion is turned off and the the scene does not use VR

        bool findIndex = _globalVrService.IsVR() && _sceneVrService.FingerIndexRef != null;

        //This is the most comprehensive way to check it. If indexReference is null then the leapRig is not properly descripted. 
        if (findIndex) indexReference = _sceneVrService.FingerIndexRef?.transform;
        else Debug.LogError("Check if the application is actually in VR mode, that there are no VRerrors in the console and that the finger index reference in the LeapRig descriptor is OK");

        // Needs lr assigned; the ray is drawn with the same width at both ends.
        lr.startWidth = rayThickness;
        lr.endWidth = rayThickness;

        // Subscribes so FinalizeInExercise can stop the per-frame raycast.
        SubscribeToFlow( _orchestrator );
        _checkInteractivePanel = true;
    }

    /// <summary>
    /// Raycasting runs every frame until the exercise is finalized.
    /// </summary>
    private void Update()
    {
        //Checks buttons all the time, unless the module has finalized the Exercise.
        //While this module works at all times, this improves the performance by diminishing the task by stopping it once it is not needed.
        if(_checkInteractivePanel) Raycat3DObjects();
    }

    /// <summary>
    /// Colisiononador para la parte derecha de los interruptores VR + LeapMotion
    /// User is able to press buttons through leap motion. 
    /// 
    /// Points from given position of an object. By using tag it is able to differentiate between buttons.
    /// This is not versatil but it is the best way with the current time + for future changes this is very comprehensible
    /// </summary>
    private void Raycat3DObjects()
    {
        //Raycast vars
        RaycastHit hit;

        // Would throw if indexReference was never set because VR or the finger reference was
        // missing.
        Vector3 refPos = indexReference.position;
        // The offset start, 2 mm up and right, is used only by the white debug ray.
        refPos.x += hoverRefDelta;
        refPos.y += hoverRefDelta;

        // Debug for raycast
        Debug.DrawRay(indexReference.position, indexReference.TransformDirection(Vector3.forward) * clickDist, Color.green);
        Debug.DrawRay(refPos, indexReference.TransformDirection(Vector3.forward) * hoverDist, Color.white);

        // Actual code for LR
        lr.SetPositions(lrPoints);

        // Hits are limited to hoverDist and to layerMask; anything farther resets all buttons.
        if (Physics.Raycast(indexReference.position, indexReference.TransformDirection(Vector3.forward), out hit, hoverDist, layerMask))
        {
            // Throws if the hit collider has no parent transform.
            panel = hit.collider.transform.parent.GetComponent<VRUIPanel>();
            bool foundPanel = panel != null;

            // Resets the previous button when a panel is hit or the ray moved to another
            // interactable.
            if (lastVRButton != null)
            {
                if ((panel != null) || (lastVRButton != hit.collider.transform.GetComponentInParent<IVRLeapInteractable>()))
                {
                    lastVRButton.OnNormal();
                    lastVRButton = null;
                }
            }

            lastVRButton = hit.collider.transform.GetComponentInParent<IVRLeapInteractable>();
            try
            {
                // Non-short-circuit OR; both operands are plain bools, so the result equals ||.
                bool showRay = lastVRButton != null | foundPanel;
                lr.enabled = showRay;

                //In case that it has to show
                if (showRay) {
                    lrPoints[0] = indexReference.position;
                    lrPoints[1] = indexReference.position + indexReference.TransformDirection(Vector3.forward) * hit.distance;
                }
            // Click within clickDist fires once while the button stays CLICKED; hover never fires
            // while a panel is under the ray.
            if (lastVRButton != null)
                {
                    if (hit.distance <= clickDist)
                    {
                        if (!(lastVRButton.CurrentStatus() == Status.CLICKED))
                        {
                            lastVRButton.OnClick();                          
                        }
                    }
                    else
                    {
                        if (lastVRButton.CurrentStatus() != Status.HOVER && !foundPanel)
                        {
                            lastVRButton.OnHover();
                        }
                    }
                }
            }
            catch (System.Exception e)
            {
                // Errors from button callbacks are logged so raycasting keeps running on later
                // frames.
                Debug.LogError(e.Message);
            }
        }
        else
        {
            lr.enabled = false;
            // Every known interactable goes back to normal each frame nothing is hit.
            _hcoms.ToList().ForEach(com => com.OnNormal());
        }
    }

    public void SubscribeToFlow( IOrchestrator orchestrator )
    {
        orchestrator.SubscribeFinalizeInExercise( this );
    }

    /// <summary>
    /// Zenject factory taking the interactables array; bound only when Leap is enabled.
    /// </summary>
    public class VRUILeapInteractionManagerFactory : Factory<IVRLeapInteractable[], VRUILeapInteractionManager>
    {
    }

    /// <summary>
    /// After this, Update stops raycasting; nothing here turns it back on.
    /// </summary>
    public void FinalizeInExercise()
    {
        _checkInteractivePanel = false;
    }
}
