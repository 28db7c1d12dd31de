/*
 * Shared paths, file name prefixes and separators for copying remote files and for replay and
 * telemetry files.
 */
using System;

namespace TellaDor.Services.RemoteFile
{
    public class RemoteFileConstants
    {
        /// <summary>
        /// Resolved once, at class initialization, from the project's data path plus "/../Temp/".
        /// </summary>
        public static readonly String COPY_PATH = UnityEngine.Application.dataPath + "/../Temp/";
        public static readonly String REPLAY_PATH = "IP\\Telemetry";
        /// <summary>
        /// Equals the first segment of REPLAY_PATH.
        /// </summary>
        public static readonly String REPLAY_PATH_REPLACE_KEY = "IP";
        public static readonly String REPLAY_FILE_BASE = "replay_";
        public static readonly string TELEMETRY_FILE_BASE = "telemetry_";
        public static readonly String LOCAL_DIRECTORY = "C:/";
        public static readonly String INFO_FILENAME = "Info.txt";
        public static readonly Char INFO_SEPARATOR = ';';
    }
}
