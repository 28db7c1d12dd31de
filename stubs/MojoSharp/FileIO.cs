// Stand-in for the MojoSharp scripting library's FileIO: exercise scripts kept as <name>.ms files in the exercise's scripts folder.
using System.IO;
using UnityEngine;

namespace MojoSharp.IO
{
    public static class FileIO
    {
        private static string ScriptPath(string exerciseFolder, string scriptName) =>
            Application.streamingAssetsPath + "/TrainingManager/" + exerciseFolder + "/scripts/" + scriptName + ".ms";

        public static void WriteScript(string text, string exerciseFolder, string scriptName)
        {
            string path = ScriptPath(exerciseFolder, scriptName);
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllText(path, text);
        }

        public static string ReadScript(string exerciseFolder, string scriptName) => ReadScript(ScriptPath(exerciseFolder, scriptName));

        public static string ReadScript(string path) => File.Exists(path) ? File.ReadAllText(path) : string.Empty;
    }
}
