using TellaDor.Services;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

/// <summary>
/// The training manager editor's popup: a localized title, a message and an icon in the colour
/// of its kind; or a question with confirm and cancel buttons.
/// </summary>
public class TMRuntimeDialog : MonoBehaviour
{
    public TextMeshProUGUI Title;
    public TextMeshProUGUI Message;
    public Image Icon;
    public string ErrorTitleText;
    public Color ErrorColor = Color.red;
    public Sprite ErrorSprite;
    public string OkTitleText;
    public Color OkColor = Color.green;
    public Sprite OkSprite;
    public Button ConfirmButton;
    public Button CancelButton;

    private ILocalizationService _localization;

    [Inject]
    private void Construct(ILocalizationService localization)
    {
        _localization = localization;
    }

    public void ShowPopup(string title, string message, string extra, Color color, Sprite sprite)
    {
        Title.text = _localization.Get(title);
        Message.text = message + extra;
        Icon.sprite = sprite;
        Icon.color = color;
        gameObject.SetActive(true);
    }

    /// <summary>
    /// Asks a localized question; either button closes the dialog and then runs its action.
    /// </summary>
    public void ShowDialog(string title, string message, string extra, System.Action confirm, System.Action cancel)
    {
        Title.text = _localization.Get(title);
        Message.text = _localization.Get(message) + extra;
        ConfirmButton.onClick.RemoveAllListeners();
        ConfirmButton.onClick.AddListener(() => { Close(); confirm(); });
        CancelButton.onClick.RemoveAllListeners();
        CancelButton.onClick.AddListener(() => { Close(); cancel(); });
        gameObject.SetActive(true);
    }

    public void Close() => gameObject.SetActive(false);
}
