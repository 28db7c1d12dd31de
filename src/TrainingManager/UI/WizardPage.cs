/*
 * A wizard page that ties its visibility to its GameObject's active state and lets subclasses veto
 * moving on through Validate.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace TrainingManager.UI
{
    public class WizardPage : MonoBehaviour
    {
        public string Title { get { return title; } }

        [SerializeField] private string title = null;
        [SerializeField] public WizardPageActivation OnWizardPageActivation;

        public bool Enabled
        {
            // Reads activeSelf, so a page under an inactive parent still reports true.
            get { return gameObject.activeSelf; }
            set
            {
                gameObject.SetActive(value);
                // Listeners fire after the GameObject is toggled, and on every set, even when the
                // value is unchanged.
                if (OnWizardPageActivation != null)
                    OnWizardPageActivation.Invoke(value);
            }
        }

        public virtual bool Validate(out string errorMessage)
        {
            // Base pages always pass with an empty message.
            errorMessage = String.Empty;
            return true;
        }
    }
}
