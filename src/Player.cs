/*
 * Controls a 2D platformer character. Horizontal input drives velocity, Jump adds an impulse only
 * while grounded, and inside a ladder trigger gravity is turned off so vertical input climbs.
 * Trigger callbacks set climb and the ladder's cell position, while collision callbacks keep
 * grounded in step with Ground contacts. Touching an Enemy makes it find the player, and a Finish
 * trigger calls Win. When GameOver disables this script, OnDisable stops the player.
 */
using UnityEngine;

[RequireComponent(typeof(Rigidbody2D))]
[RequireComponent(typeof(Animator))]
[RequireComponent(typeof(SpriteRenderer))]
public class Player : MonoBehaviour
{
    private Rigidbody2D rb;
    private Animator animator;
    private SpriteRenderer sr;

    public float speed = 5f;
    public float jumpForce = 20f;
    public bool climb;
    public bool activeClimbing;
    public bool grounded;
    public int lastDir = 1;

    private Vector3 currentLadder;

    public GridLayout gridLayout;
    public GameManager gm;

    void Start()
    {
        rb = GetComponent<Rigidbody2D>();
        animator = GetComponent<Animator>();
        sr = GetComponent<SpriteRenderer>();

        gm = GameObject.FindWithTag("GameManager").GetComponent<GameManager>();
    }
    // Update is called once per frame
    void Update()
    {
        float h = Input.GetAxis("Horizontal");

        // On a ladder but off the ground, horizontal speed is halved.
        if(climb && !grounded)
        {
            rb.velocity = new Vector2(h * speed / 2, rb.velocity.y);
        }
        else
        {
            rb.velocity = new Vector2(h * speed, rb.velocity.y);
        }
        animator.SetFloat("h", Mathf.Abs(h));


        //flip sprite
        if (h > 0.1f && lastDir == -1)
        {
            sr.flipX = false;
            lastDir = 1;
        }
        if (h < -0.1f && lastDir == 1)
        {
            sr.flipX = true;
            lastDir = -1;
        }

        if(Input.GetButtonDown("Jump") && grounded)
        {            
            rb.AddForce(Vector2.up * jumpForce, ForceMode2D.Impulse);
            // grounded is cleared at once so a repeat press does not add another impulse, though
            // OnCollisionStay2D may set it again while ground contact lasts.
            grounded = false;
        }



        if(climb)
        { 
            animator.SetFloat("v", Mathf.Abs(Input.GetAxis("Vertical")));
            rb.gravityScale = 0;

            if (Mathf.Abs(Input.GetAxis("Vertical")) > 0)
            {
                activeClimbing = true;
                // The force scales with input: full up input at speed 5 pushes with 50, and the
                // clamp below keeps vertical speed within plus or minus 4.
                rb.AddForce(Vector2.up * Input.GetAxis("Vertical") * speed * 10);
                //Caps max vertical velocity
                float verticalVelocityMax = 4f; //value configured with testing
                Vector2 tempVelocity = rb.velocity;
                tempVelocity.y = Mathf.Clamp(tempVelocity.y, -verticalVelocityMax, verticalVelocityMax);
                rb.velocity = tempVelocity;

                animator.SetBool("climbing", true);

                Vector3 ladderPosition = transform.position;
                // Snaps x to the ladder cell's corner plus 0.5, which centres the player on a
                // one-unit ladder tile.
                ladderPosition.x = currentLadder.x + 0.5f;
                transform.position = ladderPosition;
            }
            else
            {
                // Without vertical input, upward drift stops but downward velocity is kept.
                if (rb.velocity.y > 0)
                {
                    rb.velocity = new Vector2(rb.velocity.x, 0);
                }
            }

            Debug.DrawRay(transform.position + Vector3.down * 1.05f, Vector2.down * 0.1f, Color.red);
            // Probes 0.1 units just below the feet. The RaycastHit2D converts to true when it hit
            // something.
            RaycastHit2D hit = Physics2D.Raycast(transform.position + Vector3.down * 1.05f, Vector2.down, 0.1f);
            bool groundCheck = hit;

            if(hit.collider!=null)
            {
                print(hit.collider.tag);
            }
            if (Mathf.Abs(h) > 0)
            {
                // A sideways impulse of 25 times h lets an actively climbing player push off the
                // ladder unless it is standing on Ground.
                if (!groundCheck || hit.collider.tag != "Ground")
                {
                    if (activeClimbing)
                    {
                        rb.AddForce(Vector2.right * h * 25, ForceMode2D.Impulse);
                    }
                }
            }
            
        }
        else
        {
            animator.SetBool("climbing", false);
            rb.gravityScale = 1;
            activeClimbing = false;
        }     
    }

    void OnTriggerStay2D(Collider2D collision)
    {
        
        if (collision.tag == "Ladder")
        {
            climb = true;

            // WorldToCell followed by CellToWorld gives the world corner of the grid cell under
            // the player's pivot, which the climb step uses to centre the player.
            var tilePosition = gridLayout.WorldToCell(transform.position);
            currentLadder = gridLayout.CellToWorld(tilePosition);
        }
    }

    void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.tag == "Ladder")
        {
            climb = true;

            var tilePosition = gridLayout.WorldToCell(transform.position);

            currentLadder = gridLayout.CellToWorld(tilePosition);
        }
        if (collision.tag == "Finish")
        {
            gm.Win();
        }
    }

    void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.tag == "Ladder")
        {
            climb = false;
            // Leaving the ladder zeroes vertical velocity so climbing speed does not carry on.
            rb.velocity = new Vector2(rb.velocity.x, 0);
        }               
    }

    void OnCollisionEnter2D(Collision2D collision)
    {

        if(collision.collider.tag =="Ground")
        {
            grounded = true;
        }

        // Touching an enemy counts as being seen: the enemy turns toward the player and ends the
        // game.
        if(collision.collider.tag == "Enemy")
        {
            collision.gameObject.GetComponent<Enemy>().FoundPlayer(transform.position);
        }
    }

    void OnCollisionStay2D(Collision2D collision)
    {
        if (collision.collider.tag == "Ground")
        {
            grounded = true;
        }
    }

    void OnCollisionExit2D(Collision2D collision)
    {
        if (collision.collider.tag == "Ground")
        {
            grounded = false;
        }
    }

    private void OnDisable()
    {
        // Zeroing the animator speeds and the velocity leaves the player idle and still once the
        // script is disabled.
        animator.SetFloat("h", 0);
        animator.SetFloat("v", 0);
        rb.velocity = new Vector2(0, 0);
    }
}
