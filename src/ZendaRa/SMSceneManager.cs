using UnityEngine.SceneManagement;

namespace ZendaRa
{
    /// <summary>
    /// Loads scenes and remembers the one left last.
    /// </summary>
    public class SMSceneManager : Singleton<SMSceneManager>
    {
        public string LastScene { get; private set; }

        public void LoadScreen(string sceneName)
        {
            LastScene = SceneManager.GetActiveScene().name;
            SceneManager.LoadScene(sceneName);
        }
    }
}
