// Stand-in for the vehicle physics package's common tools GColor: chart colours.
namespace EdyCommonTools
{
    public enum GColor { yellow, cyan, red }
}
