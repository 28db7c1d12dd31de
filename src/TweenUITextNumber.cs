/*
 * On start, reads the number shown in the Text, clears the text, then counts a backing value up
 * from zero to that number with DOTween, rewriting the text each step using the format string.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

[RequireComponent(typeof(Text))]
public class TweenUITextNumber : MonoBehaviour {
    [SerializeField] private Text t;
    [SerializeField] private float delay;
    [SerializeField] private float duration;
    [SerializeField] private string format;
    [SerializeField] private bool tryInt = false;
    
    private float value;
    private float endValue;

    private void Start () {
        DoTween();
    }

    private void DoTween () {
        // If the text does not parse as a float, nothing runs and the text is left unchanged.
        if (float.TryParse(t.text, out endValue)) {
            // With tryInt, a whole number such as 42 gets format "F0", so no decimals appear while
            // counting.
            if (tryInt && !HasDecimals(endValue)) {
                format = "F0";
            }

            value = 0;
            t.text = string.Empty;
            DOTween.To(Getter, Setter, endValue, duration).SetDelay(delay);
        }     
    }

    private float Getter () {
        return value;
    }

    private void Setter (float newValue) {
        value = newValue;
        // For example, format "F2" gives the pattern "{0:F2}".
        string pattern = "{0:" + format + "}";
        t.text = string.Format(pattern, value);
    }

    private void Reset () {
        t = GetComponent<Text>();
    }

    private bool HasDecimals(float f) {
        return !(f % 1 == 0);
    }
}
