/*
 * Loads audio files from disk into clips stored by id and plays them through a single AudioSource.
 * LoadAudioClip starts a coroutine that requests the file as a local file URL and stores the clip
 * only when the request has finished. A PlayAudioClip call for that id made before then logs an
 * error and plays nothing. Loading again under an id that is already stored replaces the earlier
 * clip.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;

namespace TellaDor.Services.TrainingManager
{
    /// <summary>
    /// Plays the exercise's audio clips, loaded from the exercise's audio folder under an id.
    /// </summary>
    public class TrainingManagerAudioManager : MonoBehaviour
    {
        [SerializeField] AudioSource audioSource = null;

        /// <summary>
        /// Filled by Load as each request finishes, keyed by the id the caller passed to
        /// LoadAudioClip.
        /// </summary>
        private readonly Dictionary<string, AudioClip> clips = new Dictionary<string, AudioClip>();

        public void EnableAudioSource(bool enable)
        {
            // Playback is stopped before the source is disabled.
            if (!enable) audioSource.Stop();
            audioSource.enabled = enable;
        }

        public void LoadAudioClip(string id, string path)
        {
            StartCoroutine(Load(id, path));
        }

        private IEnumerator Load(string id, string path)
        {
            using (UnityWebRequest request = UnityWebRequestMultimedia.GetAudioClip("file://" + path, AudioType.UNKNOWN))
            {
                yield return request.SendWebRequest();
                AudioClip clip = DownloadHandlerAudioClip.GetContent(request);
                // When no clip comes back, nothing is stored, so any clip loaded earlier under the
                // same id stays in place.
                if (clip == null)
                    Debug.LogError($"Could not load the audio clip '{id}' from [{path}]");
                else
                    clips[id] = clip;
            }
        }

        public void PlayAudioClip(string id)
        {
            if (!clips.TryGetValue(id, out AudioClip clip))
            {
                Debug.LogError($"The audio clip '{id}' is not loaded");
                return;
            }
            // This replaces whatever clip the source held, and Play restarts the source even if
            // something was already playing.
            audioSource.clip = clip;
            audioSource.Play();
        }

        public void StopAudioClip()
        {
            audioSource.Stop();
        }
    }
}
