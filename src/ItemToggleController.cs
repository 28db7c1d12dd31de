/*
 * Swaps an Image's sprite between two assigned sprites to match a Toggle's isOn state, once at
 * Start and again whenever ChangeBackground is called.
 */
using UnityEngine;
using UnityEngine.UI;

public class ItemToggleController : MonoBehaviour
{
    [SerializeField] private Toggle toggle = null;
    [SerializeField] private Image background = null;
    [SerializeField] private Sprite onSprite = null;
    [SerializeField] private Sprite offSprite = null;

    private void Start()
    {
        ChangeBackground();
    }

    public void ChangeBackground()
    {
        if (toggle.isOn) background.sprite = onSprite;
        else background.sprite = offSprite;
            
    }
}
