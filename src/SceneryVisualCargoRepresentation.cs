/*
 * Plays a cargo fill animation on a scenery mesh each frame to match an unload zone's fill ratio,
 * through an AnimationTween set up on the Cargo state. Disabling the component hides the mesh and
 * stops its animator.
 */
using UnityEngine;

public class SceneryVisualCargoRepresentation : MonoBehaviour
{
    [SerializeField]
    Animator cargoAnimator;
    [SerializeField]
    UnloadZoneContainer sandContainer;
    [SerializeField]
    Renderer animationMesh;

    private bool initialized = false;

    public bool invertAnimation = false;


    [SerializeField]
    private AnimationTween animationTween;


    void Start()
    {
        animationTween.Setup(cargoAnimator, "Cargo");

        cargoAnimator.enabled = true;

        initialized = true;
        enabled = true;
    }

    void Update()
    {
        if (!initialized)
            return;

        float sandRatio = sandContainer.GetCargoRatio;
        // With invertAnimation set, a ratio of 0.3 drives the tween at 0.7.
        float animationRatio = invertAnimation ? 1.0f - sandRatio : sandRatio;

        animationTween.PlayAnimationTween(animationRatio);
    }

    private void OnEnable()
    {
        // Unity calls OnEnable before Start, so the first call returns early and Start does the
        // enabling instead.
        if (!initialized)
            return;

        cargoAnimator.enabled = true;

        animationMesh.gameObject.SetActive(true);
    }

    private void OnDisable()
    {
        if (!initialized)
            return;

        cargoAnimator.enabled = false;
        animationMesh.gameObject.SetActive(false);
    }


}
