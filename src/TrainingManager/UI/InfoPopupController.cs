using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace TrainingManager.UI
{
    /// <summary>
    /// An information popup of the editor panels: title, message and an icon in the colour of
    /// its kind.
    /// </summary>
    public class InfoPopupController : MonoBehaviour
    {
        public TextMeshProUGUI Title;
        public TextMeshProUGUI Message;
        public Image Icon;

        public void ShowPopup(string title, string message, string extra, Color color, Sprite sprite)
        {
            Title.text = title;
            Message.text = message + extra;
            Icon.sprite = sprite;
            Icon.color = color;
            gameObject.SetActive(true);
        }

        public void ClosePopup()
        {
            gameObject.SetActive(false);
        }
    }
}
