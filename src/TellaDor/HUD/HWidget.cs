/*
 * Abstract base for custom UI widgets, with a Zenject-injected GUI service, an optional
 * localization service, and slots for its screen, parent component and data object. Awake caches
 * the ScrollRect and Button on the same GameObject. Locked drives the cached button's
 * interactability.
 */
using TellaDor.Services;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace TellaDor.HUD
{
    /// <summary>
    /// Class defining an HWidget custom unity component (used prefabs).
    /// </summary>
    public abstract class HWidget : MonoBehaviour
    {
        protected readonly string logTag = "HWidget";
        [Inject]
        protected IGUIService _guiService;
        /// <summary>
        /// InjectOptional leaves this null when no localization service is bound.
        /// </summary>
        [InjectOptional]
        protected ILocalizationService _localization;

        public virtual IHScreen ContainerScreen { get; set; }
        public virtual AbstractHComponent ParentComponent { get; set; }
        public virtual object DataObject { get; set;}

        UnityEngine.UI.Navigation _cachedKeyNavigation;
        ScrollRect _cachedDragScrollView;
        Button _cachedUIButton;

        bool _locked = false;
		/// <summary>
		/// The setter writes interactable as the inverse of the given value, and the getter reads the
		/// inverse of the button's interactability, not _locked.
		/// </summary>
		public bool Locked
        {
            set
            {
                _locked = value;
                // When there is no Button, only _locked is stored.
                if(UIButtonComponent != null)
                {
                    UIButtonComponent.interactable = !_locked;
                }
            }

            get
            {
                // Needs a Button on this GameObject and Awake to have run, because the cached
                // button is read without a null check.
                return !UIButtonComponent.IsInteractable();
            }
        }

        public abstract void ApplyData(object data);

        public abstract void RefreshData(object data);

        #region Components 
        void Awake()
        {
            // A cache stays null when the GameObject lacks that component.
            _cachedDragScrollView = gameObject.GetComponent<ScrollRect>();
            _cachedUIButton = gameObject.GetComponent<Button>();
        }

        public ScrollRect UIDragScrollViewComponent 
        {
            get 
            {
                return _cachedDragScrollView;
            }
        }

        public Button UIButtonComponent 
        {
            get 
            {
                return _cachedUIButton;
            }
        }
        #endregion

        #region Navigation
        /// <summary>
        /// Only stores and returns the value; nothing here applies it to the button's navigation.
        /// </summary>
        public UnityEngine.UI.Navigation KeyNavegation {
            set {
                _cachedKeyNavigation = value;
            }
            get {
                return _cachedKeyNavigation;
            }
        }
        #endregion
    }
}
