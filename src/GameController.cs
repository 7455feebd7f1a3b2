/*
 * Holds game state as statics shared by every script: the running flag, scroll speed and level
 * index, which upgradeLevel alternates between 0 and 1.
 */
using UnityEngine;

public class GameController : MonoBehaviour
{
    public static int CURRENT_LEVEL;
    public static float MOVEMENT_SPEED = 0.085f;
    public static bool IS_GAME_RUNNING = true;
    public GameOverManager gameOverManager;

    public static void setGameStart()
    {
        IS_GAME_RUNNING = true;
    }

    public static void setGameStop()
    {
        IS_GAME_RUNNING = false;
    }

    public static void upgradeLevel()
    {
        CURRENT_LEVEL = (CURRENT_LEVEL + 1) % 2;
    }
}
