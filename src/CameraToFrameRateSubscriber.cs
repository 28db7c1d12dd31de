/*
 * Registers the Camera on this object with the injected frame-rate service at high priority once
 * that service reports it is ready. The handler is attached during injection.
 */
using UnityEngine;
using TellaDor.Services;
using Zenject;

public class CameraToFrameRateSubscriber : MonoBehaviour
{
    [Inject]
    private IFrameRateService frameRateService;

    bool frameRateServiceReady = false;

    [Inject]
    private void PrepareToSubscribe()
    {
        frameRateService.OnServiceReady += CheckIfCanSubscribe;
    }

    private void CheckIfCanSubscribe(IService service)
    {
        // The flag stays true once a ready event with a matching service name has arrived, and
        // every call made while it is true subscribes the camera.
        frameRateServiceReady = service.ServiceName == frameRateService.ServiceName || frameRateServiceReady;

        if (frameRateServiceReady)
            DoSubscribe();
    }

    private void DoSubscribe()
    {
        frameRateService.SubscribeCamera(GetComponent<Camera>(), TellaDor.Services.FrameRateService.Priority.HIGH);
    }
}
