/*
 * Exposes a SpecialScreenManager on the same GameObject as a scene service that shows and hides
 * screens by id. InitializeInScene fetches the manager, hands it the configured setting and reads
 * the display layout from the global camera service. It then initializes the manager with the DI
 * container, the multi-display flag and the logic screen count before reporting ready. Show, hide
 * and exercise-end calls all forward to the manager, so they must come after InitializeInScene.
 */
using UnityEngine;
using Zenject;
using TellaDor.Services.ProductService;

namespace TellaDor {
  namespace Services {
    /// <summary>
    /// Service for handling screens and views outside the GUI UI drawing context
    /// </summary>
    public class SpecialScreenService : MonoBehaviour, ISpecialScreenService {
      [Inject]
      private DiContainer container = null;
      [Inject]
      private IProductService productService = null;
      [Inject]
      private Configuration.IConfiguration configuration = null;
      [Inject]
      private IGlobalCameraService globalCameraService = null;

      private SpecialScreenManager manager;
      private SpecialScreenConfigurableSetting configurableSetting;
      private bool isMultiDisplay;
      private int numLogicScreens;


      public string ServiceName { get; }

      public bool IsServiceReady { get; private set; }

      public event ServiceReady OnServiceReady;
      public event ServiceInitializationFailed OnServiceFailed;

      public void InitializeInScene(IExerciseConfiguration exerciseConfiguration) {
        this.manager = GetComponent<SpecialScreenManager>();
        // This must follow GetComponent, because it writes the setting onto the manager.
        this.SetProductSetting();
        // This uses the display values that SetProductSetting just read, so the two calls cannot
        // be swapped.
        this.manager.Initialize(container, isMultiDisplay, numLogicScreens);
        this.IsServiceReady = true;

        if (this.OnServiceReady != null)
          this.OnServiceReady(this);
      }

      private void SetProductSetting() {
        this.configurableSetting = configuration.GetSetting<SpecialScreenConfigurableSetting>();
        this.manager.ConfigurableSetting = this.configurableSetting;
        this.isMultiDisplay = this.globalCameraService.IsMultiDisplay;
        this.numLogicScreens = this.globalCameraService.NumLogicScreens();
      }

      public void FinalizeInScene() {
      }

      public void OnExerciseEndInScene() {
        // Hides every screen when the exercise ends.
        this.manager.HideAll();
      }

      /// <summary>
      /// Shows a screen given a specific screen identificator
      /// </summary>
      public void ShowScreen(SpecialScreenID id, float xPos, float yPos, float width, float height, params object[] optionals) {
        // Position and size are passed unchanged, and the optionals array is handed on as is.
        this.manager.ShowScreen(id, xPos, yPos, width, height, optionals);
      }

      /// <summary>
      /// Hides a specific screen given a screen identificator
      /// </summary>
      public void HideScreen(SpecialScreenID id) {
        this.manager.HideScreen(id);
      }
    }


  }
}
