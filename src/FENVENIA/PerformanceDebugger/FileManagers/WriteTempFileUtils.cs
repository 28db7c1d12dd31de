using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace FENVENIA.PerformanceDebugger.FileManagers
{
	/// <summary>
	/// Writes the debugger's exports under the project folder (the parent of the data path).
	/// </summary>
	public static class WriteTempFileUtils
	{
		/// <summary>
		/// Replaces the file at the path, relative to the project folder, with the lines.
		/// </summary>
		public static void WriteFile(string path, List<string> lines)
		{
			string fullPath = Application.dataPath + "/../" + path;
			Directory.CreateDirectory(Path.GetDirectoryName(fullPath));
			File.WriteAllLines(fullPath, lines);
		}
	}
}
