using UnityEngine;
using UnityEngine.UI;

public class ScoreManager : MonoBehaviour
{
    int totalScore;
    public Text scoreText;
    // Start is called before the first frame update
    void Start()
    {
        totalScore = 0;
    }

    // Update is called once per frame
    void Update()
    {
        if(GameController.IS_GAME_RUNNING)
        {
            // The score grows by one per rendered frame, so metres depend on frame rate.
            totalScore++;
            scoreText.text = totalScore + "m";
        }
    }
}
