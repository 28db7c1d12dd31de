// Stand-in for TMPro.TextMeshPro: the world-space text component (TextMeshPro stand-in, not the package's code).
namespace TMPro
{
    public class TextMeshPro : TMP_Text
    {
        public int sortingOrder { get; set; }
    }
}
