using TellaDor.Services;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

/// <summary>
/// The training manager editor's popup: a localized title, a message and an icon in the colour
/// of its kind.
/// </summary>
public class TMRuntimeDialog : MonoBehaviour
{
    public TextMeshProUGUI Title;
    public TextMeshProUGUI Message;
    public Image Icon;
    public Color ErrorColor = Color.red;
    public Sprite ErrorSprite;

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
}
