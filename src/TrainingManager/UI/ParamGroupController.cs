/*
 * Each time it is enabled, hides every listed group under which GetComponentInChildren finds no
 * ToggleGroupController or AdvancedVehicleConfig; by default that search skips inactive objects.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Assertions;

namespace TrainingManager.UI
{
    public class ParamGroupController : MonoBehaviour
    {
        [SerializeField]
        private List<GameObject> paramGroups = null;

        private void OnEnable()
        {
            foreach (var group in paramGroups)
            {
                if (group.GetComponentInChildren<ToggleGroupController>() == null && group.GetComponentInChildren<AdvancedVehicleConfig>() == null)
                {
                    group.SetActive(false);
                }
            }
        }
    }
}
