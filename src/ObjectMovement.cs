/*
 * Slides its object left each frame by MOVEMENT_SPEED times fraction, e.g. 0.085 × 0.5 = 0.0425
 * units, while running or if told to continue.
 */
using UnityEngine;

public class ObjectMovement : MonoBehaviour
{
    public float fraction = 1;
    public bool shouldContinueAfterEnd;

    // Update is called once per frame
    void Update()
    {
        if(shouldContinueAfterEnd || GameController.IS_GAME_RUNNING)
        {
            transform.position += Vector3.left * (GameController.MOVEMENT_SPEED * fraction);
        }
    }
}
