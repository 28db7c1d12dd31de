// Stand-in for the Standalone File Browser package's native open-file dialog: no desktop to show
// it on, so every dialog is cancelled and gives no path (stand-in, not the package's code).
namespace SFB
{
    public struct ExtensionFilter
    {
        public string Name;
        public string[] Extensions;

        public ExtensionFilter(string filterName, params string[] filterExtensions)
        {
            Name = filterName;
            Extensions = filterExtensions;
        }
    }

    public static class StandaloneFileBrowser
    {
        public static string[] OpenFilePanel(string title, string directory, ExtensionFilter[] extensions, bool multiselect) => new string[0];
    }
}
