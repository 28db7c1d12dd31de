/*
 * Fills one row's input fields from a TrainingManager.TMText locution. Locked entries lose alias
 * editing, the edit button and the delete button.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class LocutionRowController : MonoBehaviour
{
    [SerializeField] private TMP_InputField aliasInputField = null;
    [SerializeField] private TMP_InputField contentInputField = null;
    [SerializeField] private Button deleteButton = null;
    [SerializeField] private Button editButton = null;

    public TMP_InputField AliasInputField => aliasInputField;
    public TMP_InputField ContentInputField => contentInputField;
    public Button DeleteButton => deleteButton;
    public Button EditButton => editButton;

    public void Initialize(TrainingManager.TMText tmLocution)
    {
        aliasInputField.text = tmLocution.Alias;
        contentInputField.text = tmLocution.Text;
        // Locked holds a string and is compared with the bool's ToString() form, so only the exact
        // text "True" locks the row; anything else leaves it fully editable.
        if (tmLocution.Locked == true.ToString())
        {
            aliasInputField.interactable = false;
            editButton.gameObject.SetActive(false);
            deleteButton.interactable = false;
        }
    }
}
