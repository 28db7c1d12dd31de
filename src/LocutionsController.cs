/*
 * Lists the locutions held by the injected global service as prefab rows under a container, and
 * shows or hides the locutions dialog. Construct stores the service and builds the list at once.
 * Each row's delete button removes its alias through the service and rebuilds the whole list.
 */
using System.Collections.Generic;
using TellaDor.Services;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

public class LocutionsController : PanelController
{
    public GameObject LocutionPrefab;
    public Transform LocutionsContainer;
    public GameObject LocutionsDialogInstance;

    [Inject]
    void Construct(ITrainingManagerEditorGlobalService tmGlobalService)
    {
        // The as-cast gives null for any other implementation of the interface, and every later
        // service call relies on the concrete type.
        _tmGlobalService = tmGlobalService as TellaDor.Services.TrainingManager.TrainingManagerEditorGlobalService;
        RefreshLocutions();
    }

    private void Dispose()
    {

    }

    public void OpenLocutionsDialog()
    {
        LocutionsDialogInstance.SetActive(true);
        // Player input maps stay off while the dialog is open and are turned back on by
        // CloseLocutionsDialog.
        SetInputMapsEnabled(false);
    }

    public void CloseLocutionsDialog()
    {
        LocutionsDialogInstance.SetActive(false);
        SetInputMapsEnabled(true);
    }

    public void RefreshLocutions()
    {
        if(LocutionsContainer.childCount > 0)
        {
            TransformUtils.DestroyAllChildrens(LocutionsContainer);
        }
        List<TrainingManager.TMText> locutions = _tmGlobalService.GetLocutions();
        foreach (TrainingManager.TMText locution in locutions)
        {
            GameObject locutionRow = GameObject.Instantiate(LocutionPrefab);
            locutionRow.name = locution.Alias;
            // The prefab must hold the alias text at child 0, the content text at child 1 and the
            // delete Button at child 2.
            locutionRow.transform.GetChild(0).GetComponent<TextMeshProUGUI>().text = locution.Alias;
            locutionRow.transform.GetChild(1).GetComponent<TextMeshProUGUI>().text = locution.Text;
            Button deleteLocutionButton = locutionRow.transform.GetChild(2).GetComponent<Button>();
            // Each loop iteration captures its own locution variable, so each button deletes its
            // own row's alias.
            deleteLocutionButton.onClick.AddListener(delegate {  DestroyLocution(locution.Alias); });
            locutionRow.transform.SetParent(LocutionsContainer);
        }
    }
    /// <summary>
    /// Deletes through the service and then rebuilds every row instead of removing only the clicked
    /// one.
    /// </summary>
    private void DestroyLocution(string alias)
    {
        _tmGlobalService.DeleteLocution(alias);
        RefreshLocutions();
    }
}
