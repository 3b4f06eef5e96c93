/*
 * A pickup that picks a random mode at Start, shows the matching sprite and passes the mode to its
 * animator. Car_Drive reads Mode when it hits the pickup to choose an effect. Any collision starts
 * the pop animation and removes the object shortly after.
 */
using UnityEngine;

public class PowerUp : MonoBehaviour
{
    public Sprite fast;
    public Sprite turn;
    public Sprite heart;
    public Sprite shrink;
    public Sprite grow;
    public Sprite back;
    public Animator animator;
    public Car_Drive carDrive;

    public int Mode;
    void Start()
    {
        // Integer Random.Range excludes the upper bound, so the mode is 1 to 6.
        OnCreate(Random.Range(1, 7));
    }
    void OnCreate(int mode)
    {
        Mode = mode; 
        if (mode==1)
        {
            gameObject.GetComponent<SpriteRenderer>().sprite = fast;
            animator.SetInteger("mode", 1);
        }
        if (mode == 2)
        {
            gameObject.GetComponent<SpriteRenderer>().sprite = turn;
            animator.SetInteger("mode", 2);
        }
        if (mode == 3)
        {
            gameObject.GetComponent<SpriteRenderer>().sprite = heart;
            animator.SetInteger("mode", 3);
        }
        if (mode == 4)
        {
            gameObject.GetComponent<SpriteRenderer>().sprite = shrink;
            animator.SetInteger("mode", 4);
        }
        if (mode == 5)
        {
            gameObject.GetComponent<SpriteRenderer>().sprite = grow;
            animator.SetInteger("mode", 5);
        }
        if (mode == 6)
        {
            gameObject.GetComponent<SpriteRenderer>().sprite = back;
            animator.SetInteger("mode", 6);
        }
        
    }
    void OnCollisionEnter2D(Collision2D collision)
    {
        // Destruction waits 0.6 s, which gives the pop animation that long to play; any collision
        // triggers it, not only a car.
        Destroy(gameObject,.6f);
        animator.SetBool("pop", true);
    }
    
}
