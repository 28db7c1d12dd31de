using System;
using System.Linq;
using TellaDor.Services;
using UnityEngine;
using Zenject;

/// <summary>
/// Marks a rear-view mirror of a vehicle: its configuration set, its place in the adjustment
/// cycle and the renderer of its glass. On injection it takes its own mirror camera, puts it at
/// the mirror's pose and registers with the rear-view service; on Start the camera renders into a
/// new texture shown on the glass, and the mirror is ready.
/// </summary>
public class RearviewDescriptor : MonoBehaviour
{
    public int IdOrder;
    public string IdConfig;
    public string DescriptionKey;
    public bool IsCullingRearview;
    public bool isRearViewVRAdjustable;
    public Renderer rearviewRenderer;
    public RenderTexture targetRenderTexture;

    public RearviewCameras RearviewCamera { get; private set; }
    public bool IsReady { get; private set; }
    public event Action OnReady;

    [Inject]
    private void Resolve(IRearviewService rearviewService, RearviewCameras rearviewCameras)
    {
        RearviewCamera = rearviewCameras;
        transform.AddChildAndResetItsLocalPositionAndRotation(rearviewCameras.transform);
        rearviewService.AddRearview(this);
    }

    private void Start()
    {
        // The mirrors come as a piece of their own, set on the vehicle after the model: the glass
        // they name is the model's, and this vehicle's copy of it is the one of that name here.
        if (rearviewRenderer != null)
            rearviewRenderer = gameObject.FindRootParent().GetComponentsInChildren<Renderer>(true).FirstOrDefault(glass => glass.name == rearviewRenderer.name) ?? rearviewRenderer;
        targetRenderTexture = new RenderTexture(512, 256, 16);
        GetComponentInChildren<Camera>().targetTexture = targetRenderTexture;
        if (rearviewRenderer != null)
            rearviewRenderer.sharedMaterial.mainTexture = targetRenderTexture;
        IsReady = true;
        OnReady?.Invoke();
    }
}
