/*
 * Spawns obstacles from Start until the game stops, picking at random from the current level's
 * prefab list.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class Obstacle
{
    public GameObject[] obstacles;
}

public class ObstacleManager : MonoBehaviour
{
    public Obstacle[] obstacleLevel;
    public float timeFrame;
    
    // Start is called before the first frame update
    void Start()
    {
        StartCoroutine(SpawnObstacle());
    }

    IEnumerator SpawnObstacle()
    {
        while(GameController.IS_GAME_RUNNING)
        {
            // The int Range excludes its upper bound, so every index is valid; waits then run from
            // timeFrame to timeFrame plus 3 seconds.
            Instantiate(obstacleLevel[GameController.CURRENT_LEVEL].obstacles[UnityEngine.Random.Range(0, obstacleLevel[GameController.CURRENT_LEVEL].obstacles.Length)]);
            yield return new WaitForSeconds(timeFrame + UnityEngine.Random.Range(0f, 3f));
        }
    }

}
