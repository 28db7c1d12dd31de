/*
 * Sends the user's vehicle back to the nearest spawn point when it enters a restricted area. The
 * constructor collects every RigidBodyObservable in the loaded scene and builds one reusable
 * popup. It then hooks trigger-enter events on the observables tagged as restricted areas. Each
 * qualifying entry shows the popup and asks the vehicle spawner to respawn, and Release removes
 * the hooks and drops the references.
 */
using UnityEngine;

namespace TellaDor
{
  namespace Services
  {
    public class RespawnManager
    {
      IVehicleSpawnerService vehicleSpawnerService;
      IGUIService guiService;
      RigidBodyObservable[] rigidBodyObservables;

      HUD.PopUpData pdata;

      public RespawnManager(IVehicleSpawnerService vehicleSpawner, IGUIService gService){
        vehicleSpawnerService = vehicleSpawner;

        guiService = gService;
        // The scene is searched only once, here, so observables created later are never
        // subscribed.
        rigidBodyObservables = Object.FindObjectsOfType<RigidBodyObservable>();
        // The popup data must exist before any trigger can fire, so it is built before
        // subscribing.
        InitManagerMessages();
        SubscribeToRestrictedAreas();
      }

      private void SubscribeToRestrictedAreas()
      {
        for (int i = 0; i < this.rigidBodyObservables.Length; i++)
        {
          if (rigidBodyObservables[i].gameObject.GetComponent<MultiTag>().IsNotNull()
          && rigidBodyObservables[i].gameObject.GetComponent<MultiTag>().ContainsTag(Tags.RestrictedArea)) {
            rigidBodyObservables[i].OnTriggerEnterObserver += this.OnTriggerEnterToRestrictedArea;
          }
        }
      }

      void OnTriggerEnterToRestrictedArea(Collider col, GameObject self) {
        // Only a trigger collider on the user-vehicle layer counts; other bodies entering the area
        // are ignored.
        if (col.gameObject.layer == LayerMask.NameToLayer("P_UserVehicle") && col.isTrigger)
        {
          this.ShowRespawnPopup();
          vehicleSpawnerService.SpawnToTheNearestPoint();
        }
      }

      void UnsubscribeToRestrictedAreas()
      {
        if (this.rigidBodyObservables == null)
          return;
        for (int i = 0; i < this.rigidBodyObservables.Length; i++)
        {
          // Unity's overloaded null check skips observables destroyed since construction.
          if (this.rigidBodyObservables[i] == null || this.rigidBodyObservables[i].gameObject == null)
            continue;
          if (rigidBodyObservables[i].gameObject.GetComponent<MultiTag>().IsNotNull()
          && rigidBodyObservables[i].gameObject.GetComponent<MultiTag>().ContainsTag(Tags.RestrictedArea)) {
            rigidBodyObservables[i].OnTriggerEnterObserver -= this.OnTriggerEnterToRestrictedArea;
          }
        }
      }

      public void Release(){
        UnsubscribeToRestrictedAreas();
        rigidBodyObservables = null;
        pdata = null;
      }


      void InitManagerMessages()
      {
        pdata = ScriptableObject.CreateInstance<HUD.PopUpData>();
        pdata.title = "Locution_0074";
  			pdata.message = "Locution_1572";
				// The popup closes itself after four seconds and does not hide the screen behind
				// it.
				pdata.closeAt = 4f;
				pdata.hideScreenOnShow = false;
        pdata.autoClose = true;
      }

      void ShowRespawnPopup()
      {
        guiService.ShowPopup(
          pdata,
          "DefaultBlockSmallPopupPrefab",
  				POPUP_CLOSE_MODE.LAST
  				);
      }
    }
  }
}
