/*
 * Drives one fighter from input axes whose names end in playerId, which GameManager sets after
 * spawning. Each physics step moves the body, then runs either the dodge path, while the dodgeMode
 * axis is below -0.1, or the attack path, and finally checks health. Attacks reuse one hitbox
 * moved to low, medium or high height; dodges switch among three collider objects plus an idle
 * one. Other scripts write hitted and health, and GameManager reads Dead.
 */
using UnityEngine;
using System.Collections;

public class PlayerController : MonoBehaviour
{
    public int playerId;
    public float speedX;
    public float speedMinX;
    public float speedMaxX;
    public float jumpForce;
    public float fwdRaycastLength;
    public float attackDuration;
    public GameObject colliderPhysicLow;
    public GameObject colliderPhysicMedium;
    public GameObject colliderPhysicHigh;
    public GameObject colliderPhysicIdle;
    public GameObject attackcollider;
    private bool isJumping;
    private bool isDodging;
    private bool attackRelease;
    public bool hitted;
    private Vector2 hitvelocity;
    private Rigidbody2D rigid;
    private BoxCollider2D attackBox;
    private Animator animator;
    /// <summary>
    /// Facing sign, opposite to the horizontal input: input 0.5 gives -1. It keeps its last value
    /// while the stick is centred.
    /// </summary>
    private int direction;
    private bool dead;
    public int health = 2;
    // Use this for initialization
    void Start()
    {
        rigid = GetComponent<Rigidbody2D>();
        animator = GetComponent<Animator>();
        attackBox = attackcollider.GetComponent<BoxCollider2D>();
        isJumping = false;
        isDodging = false;
        attackRelease = true;
        direction = 1;
    }


    void FixedUpdate()
    {

        move();

        // -0.1 acts as a dead zone; dodging and attacking never both run in one step.
        if (Input.GetAxis("dodgeMode_" + playerId) < -0.1f)
        {
            dodge();
        }
        else
        {

            attack();
        }



        checkHealth();
    }

    void move()
    {
        if (Input.GetAxis("Horizontal_" + playerId) != 0)
        {
            direction = -(int)Mathf.Sign(Input.GetAxis("Horizontal_" + playerId));
        }
        transform.localScale = new Vector2(Mathf.Abs(transform.localScale.x) * direction, transform.localScale.y);
        float directionX = Input.GetAxis("Horizontal_" + playerId) * speedX;
        float directionY = rigid.velocity.y;


        // The ray starts one collider height below the transform and measures the drop to the
        // first collider underneath.
        Vector2 position = new Vector2(transform.position.x, transform.position.y - GetComponent<Collider2D>().bounds.size.y);
        RaycastHit2D raycast = Physics2D.Raycast(position, Vector2.down);




        // A jump needs ground closer than fwdRaycastLength and no jump in progress, and it adds
        // jumpForce to the current vertical speed.
        if (Input.GetAxis("Jump_" + playerId) > 0 && raycast.distance < fwdRaycastLength && !isJumping)
        {
            directionY += jumpForce;
            directionX /= 4;
            isJumping = true;
        }
        // isJumping clears only when the ray distance is 0 or less and vertical speed is not
        // upward.
        if (raycast.distance <= 0 && directionY <=0)
        {
            isJumping = false;
        }
        // On the take-off step, horizontal speed is divided by 4 and then by 5: input 1 with
        // speedX 8 gives 8, then 2, then 0.4.
        if (isJumping)
        {
            directionX /= 5;
            
        }
        // Horizontal speed is clamped to speedMinX..speedMaxX, so leftward motion needs a negative
        // speedMinX.
        Vector2 velocity = new Vector2(Mathf.Clamp(directionX, speedMinX, speedMaxX), directionY);
        rigid.velocity =  velocity;
        if (hitted)
        {
            // Knockback of 50 along the facing sign of the scale plus 10 upward, applied once. On
            // the next step input replaces the horizontal part, while the vertical 10 carries on
            // through rigid.velocity.y.
            rigid.velocity = new Vector2(transform.localScale.x  * 50, 10);

            hitted = false;
        }

        animator.SetFloat("run", Mathf.Abs(Input.GetAxis("Horizontal_" + playerId)));
        animator.SetBool("jump", isJumping);


    }

    void OnCollisionEnter2D(Collision2D collision)
    {

    }

    void attack()
    {
        // Each branch needs the hitbox inactive and attackRelease set, so when several attacks are
        // pressed together the low branch wins and the others see the active hitbox.
        if (Input.GetAxis("attack_low_" + playerId) > 0 && attackcollider.active == false && attackRelease == true)
        {
            attackcollider.SetActive(true);
            // The y offsets -0.2, 0 and 0.2 place the same 0.32 by 0.1 box low, in the middle or
            // high.
            attackBox.size = new Vector2(0.32f, 0.1f);
            attackBox.offset = new Vector2(-0.32f, -0.2f);
            attackRelease = false;
            StartCoroutine(timesUpAttack()); //Timer before atack is shutdown !~! Coroutine wait !~!
            animator.SetFloat("attack_low", Input.GetAxis("attack_low_" + playerId));
        }
        if (Input.GetAxis("attack_medium_" + playerId) > 0 && attackcollider.active == false && attackRelease == true)
        {
            attackcollider.SetActive(true);
            attackBox.size = new Vector2(0.32f, 0.1f);
            attackBox.offset = new Vector2(-0.32f, 0);
            attackRelease = false;
            StartCoroutine(timesUpAttack()); //Timer before atack is shutdown !~! Coroutine wait !~!
            animator.SetFloat("attack_medium", Input.GetAxis("attack_medium_" + playerId));
        }

        if (Input.GetAxis("attack_high_" + playerId) > 0 && attackcollider.active == false && attackRelease == true)
        {
            attackcollider.SetActive(true);
            attackBox.size = new Vector2(0.32f, 0.1f);
            attackBox.offset = new Vector2(-0.32f, 0.2f);
            attackRelease = false;
            StartCoroutine(timesUpAttack()); //Timer before atack is shutdown !~! Coroutine wait !~!
            animator.SetFloat("attack_high", Input.GetAxis("attack_high_" + playerId));
        }

        // Only releasing all three attack axes re-arms attacking, so a held button strikes once;
        // releasing also hides the hitbox before attackDuration ends.
        if (Input.GetAxis("attack_low_" + playerId) == 0 && Input.GetAxis("attack_medium_" + playerId) == 0 && Input.GetAxis("attack_high_" + playerId) == 0)
        {
            attackcollider.SetActive(false);
            attackRelease = true;
        }
    }

    void dodge()
    {
        // This reads as (dodgeMode and attack_low) or dodge_low, and dodgeMode is always below
        // -0.1 whenever dodge runs. A new dodge first hides all three colliders, so with several
        // held, the high branch, which runs last, is the one left showing.
        if (Input.GetAxis("dodgeMode_" + playerId) < -0.1f && Input.GetAxis("attack_low_" + playerId) > 0 || Input.GetAxis("dodge_low_" + playerId) > 0)
        {
            if (isDodging)
            {
                deactivateAllDodge();
            }
            colliderPhysicLow.SetActive(true);
            animator.SetFloat("dodge_low", Input.GetAxis("attack_low_" + playerId));
            isDodging = true;
        }
        // Each height's collider hides once both its attack and dodge axes read 0.
        if (Input.GetAxis("dodgeMode_" + playerId) < -0.1f && Input.GetAxis("attack_low_" + playerId) == 0 && Input.GetAxis("dodge_low_" + playerId) == 0)
        {
            colliderPhysicLow.SetActive(false);

        }

        if (Input.GetAxis("dodgeMode_" + playerId) < -0.1f && Input.GetAxis("attack_medium_" + playerId) > 0 || Input.GetAxis("dodge_medium_" + playerId) > 0)
        {
            if (isDodging)
            {
                deactivateAllDodge();
            }
            colliderPhysicMedium.SetActive(true);
            animator.SetFloat("dodge_medium", Input.GetAxis("attack_medium_" + playerId));
            isDodging = true;
        }
        if (Input.GetAxis("dodgeMode_" + playerId) < -0.1f && Input.GetAxis("attack_medium_" + playerId) == 0 && Input.GetAxis("dodge_medium_" + playerId) == 0)
        {
            colliderPhysicMedium.SetActive(false);
        }


        if (Input.GetAxis("dodgeMode_" + playerId) < -0.1f && Input.GetAxis("attack_high_" + playerId) > 0 || Input.GetAxis("dodge_high_" + playerId) > 0)
        {
            if (isDodging)
            {
                deactivateAllDodge();
            }
            colliderPhysicHigh.SetActive(true);
            animator.SetFloat("dodge_high", Input.GetAxis("attack_high_" + playerId));
            isDodging = true;
        }
        if (Input.GetAxis("dodgeMode_" + playerId) < -0.1f && Input.GetAxis("attack_high_" + playerId) == 0 && Input.GetAxis("dodge_high_" + playerId) == 0)
        {
            colliderPhysicHigh.SetActive(false);
        }
        // With all six axes at 0, the idle collider shows and the dodge state and animator values
        // reset; any press hides it.
        if (Input.GetAxis("attack_high_" + playerId) == 0 && Input.GetAxis("attack_medium_" + playerId) == 0 && Input.GetAxis("attack_low_" + playerId) == 0
            && Input.GetAxis("dodge_high_" + playerId) == 0 && Input.GetAxis("dodge_medium_" + playerId) == 0 && Input.GetAxis("dodge_low_" + playerId) == 0)
        {
            colliderPhysicIdle.SetActive(true);
            isDodging = false;
            animator.SetFloat("dodge_low", 0);
            animator.SetFloat("dodge_medium", 0);
            animator.SetFloat("dodge_high", 0);
        }
        else
        {
            colliderPhysicIdle.SetActive(false);
        }
    }

    void deactivateAllDodge()
    {
        colliderPhysicLow.SetActive(false);
        colliderPhysicMedium.SetActive(false);
        colliderPhysicHigh.SetActive(false);
    }

    IEnumerator timesUpAttack()
    { //Waitin before attack turnoff

        // Turns the hitbox off attackDuration seconds after each attack, even if the button is
        // still held.
        yield return new WaitForSeconds(attackDuration);
        attackcollider.SetActive(false);
        animator.SetFloat("attack_low", 0);
        animator.SetFloat("attack_medium", 0);
        animator.SetFloat("attack_high", 0);

    }

    void checkHealth()
    {
        // dead is only ever set to true here, so once health reaches 0 the player stays dead and
        // GameManager then reloads the scene.
        if (health <= 0)
        {
            animator.SetBool("dead", true);
            dead = true;
        }
    }

    public bool Dead
    {
        get { return dead; }

    }
}
