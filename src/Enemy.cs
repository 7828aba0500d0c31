/*
 * Patrols an enemy between waypoints along the x axis and casts a sight ray ahead of it each
 * frame. If the ray hits the player, or the player touches the enemy, FoundPlayer plays the aim
 * animation, tells the GameManager the game is over and disables this script. Status 0 means
 * patrolling and 1 means the player was found.
 */
using UnityEngine;

[RequireComponent(typeof(Animator))]
[RequireComponent(typeof(SpriteRenderer))]
public class Enemy : MonoBehaviour
{
    public Transform[] waypoints;
    public Transform currentTarget;

    private int currentIndex = 0;
    public float speed = 1.5f;

    public int status;
    private Vector3 origin;
    public Vector2 offset;

    private float timer;

    public int dir = 1;
    int lastDir = 1;
    public float sight = 5f;
    public float cooldown = 2f;

    private Animator animator;
    private SpriteRenderer sr;

    public GameManager gm;

    // Use this for initialization
    void Start()
    {
        currentTarget = waypoints[currentIndex];
        animator = GetComponent<Animator>();
        sr = GetComponent<SpriteRenderer>();
        gm = GameObject.FindGameObjectWithTag("GameManager").GetComponent<GameManager>();
    }
 
    void Update()
    {
        origin = transform.position + new Vector3(offset.x,offset.y,0);
        Color rayColor = Color.blue;
        // The colour only affects the debug drawing: blue within 10 units of the player, red
        // beyond.
        if(Vector2.Distance(transform.position, GameObject.FindWithTag("Player").transform.position) <= 10f)
        {
            rayColor = Color.blue;
        }
        else
        {
            rayColor = Color.red;
        }

        Debug.DrawRay(origin, Vector2.right * lastDir * sight, rayColor);
        // The ray follows lastDir, the last direction actually walked, so it keeps pointing the
        // same way while the enemy waits at a waypoint.
        RaycastHit2D hit = Physics2D.Raycast(origin, Vector2.right * lastDir, sight);
        if(hit.collider!=null)
        {
            if(hit.collider.tag == "Player")
                FoundPlayer();
            else
                status = 0;
        }

        if (status == 0)
        {// Go around
            if(timer > 0)
            {
                timer -= Time.deltaTime;
            }
            // Moves toward the target until within 0.2 units, but only once the wait timer has run
            // out.
            if(Vector2.Distance(currentTarget.position, transform.position) > 0.2f)
            {
                if(transform.position.x - currentTarget.position.x > 0)
                {
                    dir = -1;
                }
                else
                {
                    dir = 1;
                }
                if (timer <= 0)
                {
                    animator.SetBool("walking", true);
                    if (dir == 1)
                        sr.flipX = false;
                    else
                        sr.flipX = true;
                    lastDir = dir;
                    transform.position += Vector3.right * dir * speed * Time.deltaTime;
                }
            }
            else
            {
                // Advances to the next waypoint and wraps to 0 after the last, then waits cooldown
                // seconds; with 3 waypoints the order is 0, 1, 2, 0.
                if(currentIndex<waypoints.Length-1)
                    currentIndex++;
                else
                    currentIndex = 0;

                timer = cooldown;

                animator.SetBool("walking", false);
                currentTarget = waypoints[currentIndex];
            }
        }
    }

    /// <summary>
    /// Called when the player collides with the enemy; it turns the sprite toward the player's x
    /// before the shared handling.
    /// </summary>
    public void FoundPlayer(Vector3 playerPos)
    {
        if(playerPos.x - transform.position.x > 0)
        {
            sr.flipX = false;
        }
        else
        {
            sr.flipX = true;
        }
        FoundPlayer();
    }

    public void FoundPlayer()
    {
        status = 1;
        animator.SetTrigger("aim");
        gm.GameOver(transform);
        this.enabled = false;
    }
}
