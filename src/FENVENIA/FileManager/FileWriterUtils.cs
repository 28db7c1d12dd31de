using System.IO;
using UnityEngine;

namespace FENVENIA.FileManager
{
    /// <summary>
    /// Writes one binary file of the performance debugger at a time, under the Temp folder beside
    /// the data path: a flat sequence of values, read back in the same order by FileReaderUtils.
    /// </summary>
    public static class FileWriterUtils
    {
        private static BinaryWriter writer;

        public static string Folder => Application.dataPath + "/../Temp";

        public static void CreateFile(string fileName, string extension)
        {
            Directory.CreateDirectory(Folder);
            writer = new BinaryWriter(File.Create(Path.Combine(Folder, fileName + "." + extension)));
        }

        public static void Write(int value) => writer.Write(value);
        public static void Write(float value) => writer.Write(value);
        public static void Write(bool value) => writer.Write(value);

        public static void Write(Vector3 value)
        {
            Write(value.x);
            Write(value.y);
            Write(value.z);
        }

        public static void Write(Rect value)
        {
            Write(value.x);
            Write(value.y);
            Write(value.width);
            Write(value.height);
        }

        public static void Write(Color value)
        {
            Write(value.r);
            Write(value.g);
            Write(value.b);
            Write(value.a);
        }

        public static void CloseFile()
        {
            writer.Dispose();
            writer = null;
        }
    }
}
