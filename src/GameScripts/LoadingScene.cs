/*
 * Loads a scene by build index with the non-async SceneManager call.
 */
using UnityEngine.SceneManagement;

namespace GameScripts
{
    public static class LoadingScene
    {
        public static void LoadScene(int sceneIndex)
        {
            SceneManager.LoadScene(sceneIndex);
        }
    }
}
