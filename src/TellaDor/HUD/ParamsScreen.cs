/*
 * Shows title/value rows revealed one at a time: SetParams takes the rows as its first argument
 * and starts a coroutine that instantiates a prefab per row, injects it through the DI container
 * and fills its title and value. The first row becomes a total shown last, the middle rows appear
 * with a pause before each, and the final row goes into the bottom menu.
 */
using TellaDor.Configuration;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Serialization;
using UnityEngine.UI;
using Zenject;
using UnityEngine.EventSystems;

namespace TellaDor.HUD
{
    public class ParamsScreen : SpecialScreen
    {
        [SerializeField]
        [FormerlySerializedAs("ExitButton")]
        private Button exitButton;

        [SerializeField]
        private float waitBetweenRows = 2f; 

        [SerializeField]
        [FormerlySerializedAs("GenericParamPrefab")]
        private GameObject genericParamPrefab;

        [SerializeField]
        [FormerlySerializedAs("TimeParamPrefab")]
        private GameObject totalResultParamPrefab;

        [SerializeField]
        private GameObject enterParamPrefab;

        [SerializeField]
        private GameObject menuRoot;

        [SerializeField]
        private GameObject bottonMenu;

        private DiContainer container;

        private Param[] resultsParams;

        [Inject]
        void InitReferences(DiContainer diContainer)
        {
            container = diContainer;   
        }


        public override void SetParams(params object[] optionals)
        {
            // A first argument of another type throws InvalidCastException; null is accepted.
            var rowsInfo = (IEnumerable<KeyValuePair<string, string>>)optionals[0];

            ShowComponent(rowsInfo);
        }

        private void ShowComponent(IEnumerable<KeyValuePair<string, string>> rowsInfo)
        {
            // The rows are copied into an array for indexed access; with null rows nothing is
            // created but the exit button is still selected.
            if (rowsInfo != null)
                StartCoroutine(CreateParamsHUDElement(rowsInfo.ToArray()));

            EventSystem.current.SetSelectedGameObject(exitButton.gameObject);
        }

        private IEnumerator CreateParamsHUDElement(IList<KeyValuePair<string, string>> rowsInfo)
        {
            if (rowsInfo.Count == 0) yield break;

            // A blank copy of the first row holds the top slot while the others appear; it shows
            // an empty value, not "-".
            var emptyTotal = new KeyValuePair<string, string>(rowsInfo[0].Key, string.Empty);
            CreateRow(totalResultParamPrefab, emptyTotal, 0, menuRoot);

            int index = 1;
            // With 4 rows, rows 1 and 2 each follow one wait and row 3 becomes the bottom entry at
            // index 3; with 2 rows there is no wait, and a single row becomes both the bottom
            // entry and the total.
            for (; index < rowsInfo.Count - 1; index++)
            {
                yield return new WaitForSeconds(waitBetweenRows);
                CreateRow(genericParamPrefab, rowsInfo[index], index, menuRoot);
            }

            CreateRow(enterParamPrefab, rowsInfo[rowsInfo.Count - 1], index, bottonMenu);
            // Child 0 is the placeholder, as no other row takes index 0; Unity destroys it at
            // frame end, after the real total has taken index 0.
            Destroy(menuRoot.transform.GetChild(0).gameObject);
            CreateRow(totalResultParamPrefab, rowsInfo[0], 0, menuRoot);
        }

        private void CreateRow(GameObject prefab, KeyValuePair<string, string> rowInfo, int rowIndex, GameObject menuParent)
        {
            // A null value shows as "-".
            string value = rowInfo.Value ?? "-";
            CreateRow(prefab, rowInfo.Key, value, rowIndex, menuParent);
        }

        private void CreateRow(GameObject prefab, string title,string value, int rowIndex, GameObject menuParent)
        {

            GameObject paramPref = Instantiate(prefab);
            paramPref.transform.SetParent(menuParent.transform);
            paramPref.transform.SetSiblingIndex(rowIndex);

            // Injection runs before HDES_InfoParam is read, so the row's dependencies are set when
            // its value is assigned.
            container.InjectGameObject(paramPref);

            var paramControl = paramPref.GetComponent<HDES_InfoParam>();
            paramControl.m_Title.text = title;
            paramControl.SetParamValue(value); ;
        }
    }
}
