/*
 * Replaces the open scenes with the one named by sceneName whenever Load is called.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

namespace TellaDor
{
    public class LoadScene : MonoBehaviour
    {
        public string sceneName;
        public void Load()
        {
            SceneManager.LoadScene(sceneName);
        }
    }
}
