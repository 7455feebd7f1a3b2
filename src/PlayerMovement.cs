/*
 * Makes the player jump on the Jump input or a left click, using the animator's isJumping flag to
 * allow one jump until the Ground is touched again; hitting an Obstacle plays the death animation,
 * raises gravity and stops the game.
 */
using UnityEngine;

public class PlayerMovement : MonoBehaviour
{
    public float thrust;
    public AudioSource runningSound;
    public AudioSource jumpSound;
    private Animator animator;
    private Rigidbody2D rb;
    // Start is called before the first frame update
    void Start()
    {
        animator = GetComponent<Animator>();
        rb = GetComponent<Rigidbody2D>();
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if(collision.gameObject.CompareTag("Obstacle"))
        {
            animator.SetTrigger("dead");
            // Raising gravityScale to 5 makes the body fall faster after death.
            rb.gravityScale = 5;
            GameController.setGameStop();
        }
    }

    private void OnCollisionEnter2D(Collision2D collision)
    {
        if(collision.gameObject.CompareTag("Ground"))
        {
            animator.SetBool("isJumping", false);
            runningSound.Play();
        }
    }

    void Update()
    {
        float buttonPressed = Input.GetAxisRaw("Jump");
        setAnimation(buttonPressed);
    }

    void setAnimation(float jump)
    {
        // Once stopped, both sounds are silenced every frame and input is ignored.
        if(!GameController.IS_GAME_RUNNING)
        {
            runningSound.Stop();
            jumpSound.Stop();
            return;
        }
        else if(jump != 0 || Input.GetMouseButtonDown(0))
        {
            // isJumping is cleared only in OnCollisionEnter2D with Ground, so held input adds no
            // further force mid-air.
            if(!animator.GetBool("isJumping"))
            {
                animator.SetBool("isJumping", true);
                runningSound.Stop();
                jumpSound.Play();
                rb.AddForce(transform.up * thrust);
            }
        }
    }
}
