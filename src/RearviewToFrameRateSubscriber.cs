/*
 * Subscribes this object's camera to the frame-rate service once the rearview and frame-rate
 * services have both reported ready, in either order. It finds the RearviewDescriptor in its
 * parents and skips culling rearviews. It then waits for the descriptor and registers the camera
 * with the render priority of the configuration whose id matches.
 */
using Zenject;
using TellaDor.Services;
using TellaDor.Dynadvert.Services;
using UnityEngine;

public class RearviewToFrameRateSubscriber : MonoBehaviour
{
    [Inject]
    private IRearviewService rearviewService;

    [Inject]
    private IFrameRateService frameRateService;

    bool rearviewServiceReady = false;
    bool frameRateServiceReady = false;
    private RearviewDescriptor rwDescriptor;

    /// <summary>
    /// As an [Inject] method it runs after the fields above are injected, so both services are set
    /// when their events are hooked.
    /// </summary>
    [Inject]
    private void PrepareToSubscribe()
    {
        rearviewService.OnServiceReady += CheckIfCanSubscribe;
        frameRateService.OnServiceReady += CheckIfCanSubscribe;
    }

    private void CheckIfCanSubscribe(IService service)
    {
        // Each flag latches: once a matching ServiceName has been seen, the || keeps it true.
        rearviewServiceReady = service.ServiceName == rearviewService.ServiceName || rearviewServiceReady;
        frameRateServiceReady = service.ServiceName == frameRateService.ServiceName || frameRateServiceReady;

        if (rearviewServiceReady && frameRateServiceReady)
            Subscribe();
    }

    private void Subscribe()
    {
        rwDescriptor = GetComponentInParent<RearviewDescriptor>();

        if (ObjectUtil.IsNull(rwDescriptor))
        {
            Debug.Log(gameObject.name + " checking " + gameObject.transform.parent.gameObject.name + " and rwDescriptor is null!!!");
            return;
        }

        if (rwDescriptor.IsCullingRearview)
            return;
            
        // Hooking OnReady before testing IsReady covers both orders; ApplyRearview unhooks itself
        // first, so it runs once either way.
        rwDescriptor.OnReady += ApplyRearview;
        if(rwDescriptor.IsReady)
            ApplyRearview();
    }

    private void ApplyRearview()
    {
        rwDescriptor.OnReady -= ApplyRearview;

        string rearviewId = rwDescriptor.IdConfig;
        // Only the first configuration with a matching id is used; with no match the camera is not
        // subscribed.
        foreach(RearviewConfiguration.Sets rwSet in rearviewService.GetConfigurations().SetsRearviews)
        {
            if(rwSet.ConfigurationId == rearviewId)
            {
                frameRateService.SubscribeCamera(GetComponent<Camera>(), rwSet.RenderPriority, rwDescriptor.rearviewRenderer);
                break;
            }
        }
    }

    private void OnEnable()
    {
        bool cameraEnabled = this.gameObject.GetComponent<Camera>().enabled;
    }
}
