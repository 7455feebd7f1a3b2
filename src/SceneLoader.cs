using UnityEngine;
using UnityEngine.SceneManagement;

public class SceneLoader : MonoBehaviour
{
    public void LoadScene(int level)
    {
        // The static flag outlives scene loads, so it is reset before the next scene starts.
        GameController.setGameStart();
        SceneManager.LoadScene(level);
    }
}
