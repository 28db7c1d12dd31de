// Stand-in for UnityEngine.EventSystems.EventSystem: the current event system and the selected object, with select and deselect events sent to handlers (engine stand-in, not the engine's code).
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
    public class EventSystem : UIBehaviour
    {
        private static readonly List<EventSystem> systems = new List<EventSystem>();
        private GameObject selected;
        private bool selecting;

        public static EventSystem current
        {
            // The most recently enabled system is current here, whereas Unity keeps the first
            // enabled one; the setter also adds a system not yet listed, which Unity's does not.
            get => systems.Count > 0 ? systems[systems.Count - 1] : null;
            set { if (value == null) return; systems.Remove(value); systems.Add(value); }
        }

        [SerializeField] private GameObject m_FirstSelected;
        public GameObject currentSelectedGameObject => selected;
        public GameObject lastSelectedGameObject { get; private set; }
        public bool alreadySelecting => selecting;

        protected override void OnEnable()
        {
            base.OnEnable();
            systems.Add(this);
        }

        protected override void OnDisable()
        {
            systems.Remove(this);
            base.OnDisable();
        }

        protected override void Start()
        {
            base.Start();
            if (m_FirstSelected != null && selected == null) SetSelectedGameObject(m_FirstSelected);
        }

        public void SetSelectedGameObject(GameObject selected) => SetSelectedGameObject(selected, new BaseEventData(this));

        public void SetSelectedGameObject(GameObject selected, BaseEventData pointer)
        {
            if (selecting)
            {
                Debug.LogError("Attempting to select " + selected + "while already selecting an object.");
                return;
            }
            selecting = true;
            try
            {
                if (selected == this.selected) return;
                var old = this.selected;
                if (old != null)
                    foreach (var h in old.GetComponents<IDeselectHandler>()) if (h is Behaviour b && b.isActiveAndEnabled) h.OnDeselect(pointer);
                lastSelectedGameObject = old;
                this.selected = selected;
                if (selected != null)
                    foreach (var h in selected.GetComponents<ISelectHandler>()) if (h is Behaviour b && b.isActiveAndEnabled) h.OnSelect(pointer);
            }
            finally
            {
                selecting = false;
            }
        }
    }
}
