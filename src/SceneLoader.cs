using UnityEngine;
using UnityEngine.SceneManagement;

public class SceneLoader : MonoBehaviour
{
    public void LoadScene(int level)
    {
        // The statics outlive scene loads, so they are reset before the next scene starts.
        GameController.setGameStart();
        GameController.CURRENT_LEVEL = 0;
        SceneManager.LoadScene(level);
    }
}
