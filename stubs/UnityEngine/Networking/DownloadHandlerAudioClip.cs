// Stand-in for UnityEngine.Networking.DownloadHandlerAudioClip: makes an AudioClip from a received WAV file's format and length (engine networking stand-in, not the engine's code).
using System.IO;

namespace UnityEngine.Networking
{
    public sealed class DownloadHandlerAudioClip : DownloadHandler
    {
        private AudioClip clip;

        /// <summary>
        /// The url and audioType are ignored: every body received is parsed as a WAV file, unlike
        /// Unity, which decodes by the given audio type.
        /// </summary>
        public DownloadHandlerAudioClip(string url, AudioType audioType) { }

        public AudioClip audioClip => clip;

        internal override void Receive(byte[] bytes, string source)
        {
            base.Receive(bytes, source);
            clip = FromWav(bytes, Path.GetFileNameWithoutExtension(source));
        }

        public static AudioClip GetContent(UnityWebRequest www) => (www.downloadHandler as DownloadHandlerAudioClip)?.audioClip;

        /// <summary>Reads channels, rate and sample count from a RIFF/WAVE header; an unreadable file gives an empty clip.</summary>
        private static AudioClip FromWav(byte[] d, string name)
        {
            int channels = 1, rate = 44100, bits = 16, dataBytes = 0;
            if (d.Length >= 12 && d[0] == 'R' && d[1] == 'I' && d[2] == 'F' && d[3] == 'F' && d[8] == 'W' && d[9] == 'A' && d[10] == 'V' && d[11] == 'E')
            {
                int i = 12;
                while (i + 8 <= d.Length)
                {
                    string id = System.Text.Encoding.ASCII.GetString(d, i, 4);
                    int size = System.BitConverter.ToInt32(d, i + 4);
                    if (id == "fmt " && i + 24 <= d.Length)
                    {
                        channels = System.BitConverter.ToInt16(d, i + 10);
                        rate = System.BitConverter.ToInt32(d, i + 12);
                        bits = System.BitConverter.ToInt16(d, i + 22);
                    }
                    else if (id == "data") { dataBytes = System.Math.Min(size, d.Length - i - 8); break; }
                    i += 8 + size + (size & 1);
                }
            }
            int frameBytes = System.Math.Max(1, channels * bits / 8);
            // Only the clip's length, channel count and rate come from the file, and no sample
            // data is copied into the clip, unlike Unity, which decodes the audio into it.
            return AudioClip.Create(name, dataBytes / frameBytes, System.Math.Max(1, channels), rate, false);
        }
    }
}
