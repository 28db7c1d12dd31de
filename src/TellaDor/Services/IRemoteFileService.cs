using System;
using System.Collections.Generic;
using TellaDor.Services.RemoteFile;

namespace TellaDor.Services
{
    /// <summary>
    /// The replays recorded on a simulator of the network, listed and downloaded by its address.
    /// </summary>
    public interface IRemoteFileService
    {
        List<SessionInfo> GetAllRemoteReplays(string address);
        /// <summary>
        /// Reads the simulator's replay folder again and calls back when the list is up to date.
        /// </summary>
        void ReloadRemoteFolderInfo(string address, Action onReloaded);
        RemoteFileDownloadPaths DownloadRemoteReplay(string address, string sessionId);
    }
}
