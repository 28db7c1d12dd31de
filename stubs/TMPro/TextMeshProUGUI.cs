// Stand-in for TMPro.TextMeshProUGUI: the UI text component (TextMeshPro stand-in, not the package's code).
namespace TMPro
{
    public class TextMeshProUGUI : TMP_Text { }
}
