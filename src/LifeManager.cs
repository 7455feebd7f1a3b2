/*
 * Drains a battery value by 3 each second from the start, tops it up on pickups and mirrors it in
 * a slider and a colour; reaching 0 stops the game.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class LifeManager : MonoBehaviour
{
    public Slider batteryStatus;
    public Image batteryColor;
    public AudioSource collectBatterySound;
    int currentHealth = 100;
    // Start is called before the first frame update
    void Start()
    {
        StartCoroutine(ReduceBattery());
    }

    public void addHealth(int health)
    {
        // Capped at 100, e.g. 90 plus 25 gives 100.
        currentHealth = currentHealth + health;
        if(currentHealth > 100)
        {
            currentHealth = 100;
        }
        collectBatterySound.Play();
        updateBatteryStatus();
        updateBatteryColor();
    }

    IEnumerator ReduceBattery()
    {
        // The flag is rechecked only after each one-second wait, so draining stops within a second
        // of the game ending.
        while(GameController.IS_GAME_RUNNING)
        {
            currentHealth = currentHealth - 3;
            updateBatteryStatus();
            updateBatteryColor();
            yield return new WaitForSeconds(1f);
        }
    }

    void updateBatteryStatus()
    {
        if(currentHealth > 0)
        {
            batteryStatus.value = currentHealth;
        }
        else
        {
            batteryStatus.value = 0;
            GameController.setGameStop();
        }
    }

    void updateBatteryColor()
    {
        // Above 50 is green, 21 to 50 yellow, 20 or less red.
        if(currentHealth > 50)
        {
            batteryColor.color = Color.green;
        }
        else if(currentHealth > 20)
        {
            batteryColor.color = Color.yellow;
        }
        else
        {
            batteryColor.color = Color.red;
        }
    }
}
