/*
 * Checks the running flag every frame, showing the ending panel with the score text copied over
 * while stopped and hiding it otherwise.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameOverManager : MonoBehaviour
{
    public GameObject endingScene;
    public Text scoreText;
    public Text finalScore;

    private void Update()
    {
        if(GameController.IS_GAME_RUNNING == false)
        {
            showEnding();
        }
        else
        {
            endingScene.SetActive(false);
        }
    }

    public void showEnding()
    {
        endingScene.SetActive(true);
        finalScore.text = scoreText.text;
    }
}
