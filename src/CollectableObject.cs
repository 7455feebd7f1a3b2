/*
 * Finds the object tagged LifeManager when created; when the Player touches it, it passes its
 * health value to that manager and removes itself.
 */
using UnityEngine;

public class CollectableObject : MonoBehaviour
{
    public int health;
    LifeManager lifeManager;

    void Awake()
    {
        lifeManager = GameObject.FindGameObjectWithTag("LifeManager").GetComponent<LifeManager>();
    }

    void OnTriggerEnter2D(Collider2D collision)
    {
        if(collision.gameObject.CompareTag("Player"))
        {
            lifeManager.addHealth(health);
            Destroy(gameObject);
        }
    }
}
