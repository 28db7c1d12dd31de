using System;
using System.Collections.Generic;
using TellaDor.Services;
using TellaDor.SimulatorModes;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace TellaDor.HUD
{
    /// <summary>
    /// Base for every HUD component: built at run time for a descriptor, initialised with its
    /// screen and descriptor, then shown and hidden.
    /// </summary>
    public abstract class AbstractHComponent : MonoBehaviour, IHComponent
    {
        [Inject]
        protected IGUIService _guiService;
        [Inject]
        protected DiContainer _container;
        [Inject]
        protected ISimulatorModes hln;
        [Inject(Id = "descriptorsToComponents")]
        protected Dictionary<string, string> _descriptorsToComponents;

        protected IHScreen _screen;
        protected object _screenData;

        public AbstractHComponentDescriptor ComponentDescriptor { get; private set; }

        public virtual string ComponentID => GetType().ToString();

        public virtual void InitializeComponent(IHScreen screen, IHComponentDescriptor descriptor)
        {
            _screen = screen;
            ComponentDescriptor = descriptor as AbstractHComponentDescriptor;
        }

        public virtual void ShowComponent(object screenData)
        {
            _screenData = screenData;
        }

        public virtual void ShowComponent()
        {
            gameObject.SetActive(true);
        }

        public virtual void HideComponent()
        {
            gameObject.SetActive(false);
        }

        /// <summary>
        /// Builds the components of the descriptors under a spawned child, as the screen does.
        /// </summary>
        protected void LoadDescriptorsToComponents(GameObject instance)
        {
            var instances = new List<AbstractHComponent>();
            foreach (var descriptor in instance.GetComponentsInChildren<AbstractHComponentDescriptor>())
            {
                string key = descriptor.GetType().ToString();
                if (!_descriptorsToComponents.TryGetValue(key, out string types))
                {
                    Debug.LogError("Handler doesn't exists for descriptor [" + key + "]");
                    continue;
                }
                foreach (string type in types.Split(','))
                {
                    var component = (AbstractHComponent)_container.InstantiateComponent(Type.GetType(type.Trim()), descriptor.gameObject);
                    component.InitializeComponent(_screen, descriptor);
                    instances.Add(component);
                }
            }
            foreach (var component in instances) component.ShowComponent(_screenData);
        }

        /// <summary>
        /// Marks an instructor button as active or not: it stays usable only while inactive.
        /// </summary>
        protected void ToggleVisualActivation(Selectable selectable, bool active)
        {
            if (selectable == null) return;
            selectable.interactable = !active;
        }
    }
}
