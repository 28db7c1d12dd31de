/*
 * Sorts download paths into a replay slot and a telemetry slot by the file-name prefix each path
 * contains.
 */
using System;
using System.Linq;

namespace TellaDor.Services.RemoteFile
{
    public class RemoteFileDownloadPaths
    {
        public String ReplayPath { get; private set; }
        public String TelemetryPath { get; private set; }

        /// <summary>
        /// A path containing both prefixes fills both slots. Later matches overwrite earlier ones,
        /// and a null path throws.
        /// </summary>
        public void AddPath(String path)
        {
            if (path.Contains(RemoteFileConstants.REPLAY_FILE_BASE)) ReplayPath = path;
            if (path.Contains(RemoteFileConstants.TELEMETRY_FILE_BASE)) TelemetryPath = path;
        }
    }
}
