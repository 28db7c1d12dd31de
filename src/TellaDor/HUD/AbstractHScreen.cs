/*
 * Builds a HUD screen at runtime from descriptor components found under its transform, and manages
 * the screen's visibility, stacking and selection. InitializeScreen collects the descriptors and,
 * for a VR screen when the optional camera service is present, sets the child canvas's world
 * camera to the VR HUD camera. ShowScreen then looks up each descriptor's type name in the
 * injected "descriptorsToComponents" table, creates the listed component types on the descriptor's
 * GameObject, initializes them with this screen and the descriptor, and shows them with the screen
 * data. Components added through RegisterComponent form a registry keyed by id, which HideScreen
 * and the id-based show and hide use. GoBack and GoFront dim or restore the screen through its
 * CanvasGroup.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Zenject;
using TellaDor.Configuration;
using TellaDor.Services;
using VehicleDynamics;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace TellaDor.HUD
{
    public abstract class AbstractHScreen : MonoBehaviour, IHScreen, IScreenHasSelectableObject, IStackable
    {
        [Inject]
        protected IGUIService _GUIService;
        [Inject]
        protected DiContainer container;
        [Inject]
        protected IConfiguration _configuration;
        [InjectOptional]
        private IAWSCameraService cameraService;
        [Inject]
        private IGlobalCameraService _cameraService;
        /// <summary>
        /// Keyed by a descriptor's Type.ToString(), the full type name. The value is a
        /// comma-separated list of component type names that are trimmed and resolved with
        /// Type.GetType.
        /// </summary>
        [Inject(Id = "descriptorsToComponents")]
        protected Dictionary<string, string> DescriptorToComponent;
        /// <summary>
        /// Filled only by RegisterComponent and null until the first registration, so the
        /// components property and HideScreen treat null as "nothing registered".
        /// </summary>
        protected Dictionary<string, IHComponent> _ComponentsRegistry;
        /// <summary>
        /// Assigned by InitializeScreen and iterated by ShowScreen, so InitializeScreen must run
        /// first.
        /// </summary>
        protected AbstractHComponentDescriptor[] _ComponentsDescriptors;

        [SerializeField]
        protected bool _DebugMode;
        /// <summary>
        /// When true, ShowScreen does not re-create component types that already exist among the
        /// children, and HideScreen leaves the components visible.
        /// </summary>
        [SerializeField]
        protected bool _StaticScreen = false;

        #region MONOBEHAVIOUR's
        public bool DebugMode
        {
            get { return _DebugMode; }
            set { _DebugMode = value; }
        }
        #endregion

        #region Virtual Properties
        public virtual bool IsVRScreen => false;
        #endregion

        #region IHScreen's Properties

        public bool StaticScreen
        {
            get { return _StaticScreen; }
            set { _StaticScreen = value; }
        }
        #endregion

        #region IScreenHasSelectableObject's Properties
        public GameObject firstSelectableObject { get; set; }

        GameObject m_lastSelectedObject;
        /// <summary>
        /// Uses Unity's object truthiness, so it falls back to firstSelectableObject both when
        /// nothing was stored and when the stored object has been destroyed.
        /// </summary>
        public GameObject lastSelectedObject
        {
            get
            {
                if (m_lastSelectedObject) return m_lastSelectedObject;
                else
                    return firstSelectableObject;
            }
            set
            {
                m_lastSelectedObject = value;
            }
        }
        #endregion

        #region IScreenHasDefaultSelectableObject methods

        [SerializeField]
        protected GameObject m_defaultSelectedObjectInScreen;

        public virtual GameObject defaultSelectedObjectInScreen
        {
            get { return m_defaultSelectedObjectInScreen; }
            set { m_defaultSelectedObjectInScreen = value; }
        }

        protected GameObject m_lastSelectedObjectInScreen;
        public virtual GameObject lastSelectedObjectInScreen { get { return m_lastSelectedObjectInScreen; } }
        #endregion

        /// <summary>
        /// ToList builds a fresh snapshot on every access, so iterating it is unaffected by later
        /// registrations. It is null while nothing is registered.
        /// </summary>
        protected List<IHComponent> components
        {
            get { return _ComponentsRegistry == null ? null : _ComponentsRegistry.Values.ToList(); }
        }

        protected object screenData;


        #region IVScreen's Methods

        public virtual Transform GetRootPivot()
        {
            return transform;
        }

        #region IHScreen's methods

        public virtual void InitializeScreen()
        {
            _ComponentsDescriptors = transform.GetComponentsInChildren<AbstractHComponentDescriptor>();
            // Only a VR screen with the optional camera service gets a new world camera; every
            // other screen keeps its canvas as authored.
            if (cameraService != null && IsVRScreen)
            {
                var canvas = GetComponentInChildren<Canvas>();
                if (canvas != null)
                {
                    var logicCamera = cameraService.MainLogicCamera;
                    // The cast yields null when the main logic camera has no VR extension, and in
                    // that case the canvas is left unchanged.
                    var vrLogicalCamera = logicCamera as IVRLogicCameraExtension;
                    if (vrLogicalCamera != null)
                    {
                        canvas.worldCamera = vrLogicalCamera.VRHudCamera;
                        if (canvas.worldCamera)
                            TransformUtils.AddChildAndResetItsLocalPositionAndRotation(canvas.worldCamera.transform, transform);
                    }
                }
            }
        }

        /// <summary>
        /// The components for all descriptors are created and initialized before any of them is
        /// shown, so no ShowComponent runs before every InitializeComponent. For a table value
        /// "HCOM_A, HCOM_B", two components are added to that descriptor's GameObject in that
        /// order.
        /// </summary>
        public virtual void ShowScreen(object screenData)
        {
            this.screenData = screenData;
            List<AbstractHComponent> instancesToShow = new List<AbstractHComponent>();

            for (var i = 0; i < _ComponentsDescriptors.Length; i++)
            {
                AbstractHComponentDescriptor descriptor = _ComponentsDescriptors[i];
                string descriptorKey = descriptor.GetType().ToString();
                string componentsToInstantiate;
                if (DescriptorToComponent.TryGetValue(descriptorKey, out componentsToInstantiate))
                {
                    bool doInject = true;
                    string[] componentsToInstantiateSplit = componentsToInstantiate.Split(new[] {','});
                    for (int k = 0; k < componentsToInstantiateSplit.Length; k++)
                    {
                        Type componentsToInstantiateType = Type.GetType(componentsToInstantiateSplit[k].Trim());
                        // On a static screen, if a component of this type already exists among the
                        // children, this type and the rest of the descriptor's list are skipped
                        // and the descriptor is not injected. Types earlier in the list that were
                        // created in this pass are still shown.
                        if (StaticScreen && ObjectUtil.IsNotNull(GetComponentInChildren(componentsToInstantiateType)))
                        {
                            doInject = false;
                            break;
                        }

                        var instance = (AbstractHComponent) container.InstantiateComponent(componentsToInstantiateType
                            , descriptor.gameObject);
                        instance.InitializeComponent(this, descriptor);
                        instancesToShow.Add(instance);
                    }

                    /* Injects the descriptor */
                    if (doInject) container.InjectGameObject(descriptor.gameObject);
                }
                else
                {
                    // A descriptor without a table entry is logged and skipped; the remaining
                    // descriptors are still processed.
                    Debug.LogError("Handler doesn't exists for descriptor [" + descriptorKey + "]");
                }
            }

            foreach (AbstractHComponent instance in instancesToShow)
            {
                instance.ShowComponent(screenData);
            }
        }

        /// <summary>
        /// Repeats the descriptor expansion for a spawned child object, without the static-screen
        /// check or descriptor injection. The new components are shown with whatever screenData is
        /// stored at the time, which stays null if ShowScreen never stored any. A null instance
        /// does nothing.
        /// </summary>
        protected virtual void ShowScreenChildInstance(GameObject instance)
        {
            if (instance != null)
            {
                List<AbstractHComponent> instancesToShow = new List<AbstractHComponent>();

                AbstractHComponentDescriptor[] componentDescriptors = instance.GetComponentsInChildren<AbstractHComponentDescriptor>();

                for (var i = 0; i < componentDescriptors.Length; i++)
                {
                    AbstractHComponentDescriptor descriptor = componentDescriptors[i];
                    string descriptorKey = descriptor.GetType().ToString();
                    string componentsToInstantiate;
                    if (DescriptorToComponent.TryGetValue(descriptorKey, out componentsToInstantiate))
                    {
                        string[] componentsToInstantiateSplit = componentsToInstantiate.Split(new[] { ',' });
                        for (int k = 0; k < componentsToInstantiateSplit.Length; k++)
                        {
                            var childComponent = (AbstractHComponent)container.InstantiateComponent(Type.GetType(componentsToInstantiateSplit[k].Trim())
                            , descriptor.gameObject);
                            childComponent.InitializeComponent(this, componentDescriptors[i]);
                            instancesToShow.Add(childComponent);
                        }
                    }
                    else
                    {
                        Debug.LogError("Handler doesn't exists for descriptor [" + descriptorKey+"]");
                    }
                }

                foreach (var childComponent in instancesToShow)
                {
                    childComponent.ShowComponent(screenData);
                }
            }
        }

        /// <summary>
        /// Returns without hiding anything when no component has registered or the screen is
        /// static.
        /// </summary>
        public virtual void HideScreen()
        {
            if (components == null) return;
            if (StaticScreen) return;
            foreach (IHComponent component in components)
            {
                component.HideComponent();
            }
        }

        /// <summary>
        /// Sets the CanvasGroup to alpha 0.5 and turns off interaction and raycast blocking; a
        /// screen without a CanvasGroup is left unchanged.
        /// </summary>
        public virtual void GoBack()
        {
            var canvasGroup = this.gameObject.GetComponent<CanvasGroup>();
            if (canvasGroup != null)
            {
                canvasGroup.alpha = 0.5f;
                canvasGroup.interactable = false;
                canvasGroup.blocksRaycasts = false;
            }
        }

        /// <summary>
        /// Reverses GoBack and restores selection. Because lastSelectedObject already falls back to
        /// firstSelectableObject, defaultSelectedObjectInScreen is selected only when both of those
        /// are null.
        /// </summary>
        public virtual void GoFront()
        {
            var canvasGroup = this.gameObject.GetComponent<CanvasGroup>();
            if (canvasGroup != null)
            {
                canvasGroup.alpha = 1;
                canvasGroup.interactable = true;
                canvasGroup.blocksRaycasts = true;
            }

            if (lastSelectedObject != null)
            {
                EventSystem.current.SetSelectedGameObject(lastSelectedObject);
            }
            else
            {
                EventSystem.current.SetSelectedGameObject(defaultSelectedObjectInScreen);
            }
        }

        #region Show/Hide

        /// <summary>
        /// Looks the id up in the registry that RegisterComponent fills; an unknown id is ignored.
        /// </summary>
        public void ShowComponent(string id)
        {
            if (_ComponentsRegistry.ContainsKey(id))
                _ComponentsRegistry[id].ShowComponent();
        }

        public void HideComponent(string id)
        {
            if (_ComponentsRegistry.ContainsKey(id))
                _ComponentsRegistry[id].HideComponent();
        }

        #endregion

        #region HeaderAndFooter
        [Obsolete]
        public virtual bool MustShowStudentInfo()
        {
            return false;
        }
        #endregion

        #region Background
        /// <summary>
        /// Each concrete screen decides whether the monitor background is shown and which material
        /// name it uses.
        /// </summary>
        public abstract bool MustShowMonitorBackground();
        public abstract string GetMaterialBackgroundName();
        #endregion
        #endregion

        /// <summary>
        /// Keyed by the component's ComponentID, the id that ShowComponent and HideComponent take.
        /// </summary>
        public virtual void RegisterComponent(IHComponent component)
        {
            // The registry is created on the first registration. A later component with the same
            // ComponentID replaces the earlier entry.
            if (_ComponentsRegistry == null) _ComponentsRegistry = new Dictionary<string, IHComponent>();
            _ComponentsRegistry[((AbstractHComponent) component).ComponentID] = component;
        }

        /// <summary>
        /// A configured HUD monitor index is used only when "Product_Screen_Number" exists and is
        /// greater than 1. For example, 3 screens and an index setting of 2 return 2, while a
        /// single screen or a missing count returns 0.
        /// </summary>
        public virtual int GetMonitorIndexForThisScreen()
        {
            int numScreens;
            if (_configuration.TryGetValue<int>("Product_Screen_Number", out numScreens))
            {
                if (numScreens > 1)
                {
                    int index;
                    _configuration.TryGetValue<int>("Product_Hud_Monitor_Index_Configuration", out index);
                    return index;
                }
            }
            return 0;
        }
        #endregion
    }
}
