using System.IO;
using UnityEngine;

namespace FENVENIA.FileManager
{
    /// <summary>
    /// Reads one file written by FileWriterUtils at a time; values must be read in the order and
    /// with the types they were written.
    /// </summary>
    public static class FileReaderUtils
    {
        private static BinaryReader reader;

        /// <summary>
        /// Opens a file in the debugger's folder; false when there is none.
        /// </summary>
        public static bool OpenFile(string fileName, string extension)
        {
            return OpenFile(Path.Combine(FileWriterUtils.Folder, fileName + "." + extension));
        }

        public static bool OpenFile(string completeFileName)
        {
            if (!File.Exists(completeFileName)) return false;
            reader = new BinaryReader(File.OpenRead(completeFileName));
            return true;
        }

        public static bool EndOfFile() => reader.BaseStream.Position >= reader.BaseStream.Length;

        public static int ReadInt() => reader.ReadInt32();
        public static float ReadFloat() => reader.ReadSingle();
        public static bool ReadBool() => reader.ReadBoolean();
        public static Vector3 ReadVector3() => new Vector3(ReadFloat(), ReadFloat(), ReadFloat());
        public static Rect ReadRect() => new Rect(ReadFloat(), ReadFloat(), ReadFloat(), ReadFloat());
        public static Color ReadColor() => new Color(ReadFloat(), ReadFloat(), ReadFloat(), ReadFloat());

        public static void CloseFile()
        {
            reader.Dispose();
            reader = null;
        }
    }
}
