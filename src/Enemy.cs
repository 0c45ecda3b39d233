/*
 * Runs a ground or flying enemy that chases the player once it spots them, melees with a short
 * raycast in its facing direction and, if ranged, spawns bullets on a timer. CanSeePlayer sets a
 * 500-frame cooldown that keeps the chase going after the player is out of sight, and Update
 * counts it down. At zero health Die turns off the colliders and removes this component, leaving
 * the body to play its death animation. Save appends health, pose and facing to the game manager's
 * enemy list.
 */
using UnityEngine;

[RequireComponent(typeof(HealthBar))]
[RequireComponent(typeof(AudioSource))]
[RequireComponent(typeof(Rigidbody2D))]
[RequireComponent(typeof(Animator))]
public class Enemy : MonoBehaviour
{
    private Animator anim;

    public float speed = 5;
    public float detectionRange;
    public LayerMask layerMask;
    public LayerMask coverMask;
    public int damage;
    private float attackDelay;
    public float attackDelayAmount;

    public int id;

    public bool flying;
    public bool ranged;
    public GameObject bulletPrefab;

    AudioSource audioSource;
    public AudioClip deathSound;

    Rigidbody2D rb;

    bool dead;

    EnemyData data = new EnemyData();

    public int health = 50;

    /// <summary>
    /// Facing direction, used by the melee ray and the view cone. Start sets it from the x scale,
    /// and movement updates it.
    /// </summary>
    Vector3 direction;

    public Vector3 raycastOffset = new Vector3(0, 2, 0);

    /// <summary>
    /// Frames of pursuit left since the player was last seen. Zero or a negative count means no
    /// pursuit.
    /// </summary>
    public int cooldown;
    public float FOV = 45f;

    void Start()
    {
        direction = Vector2.right * transform.localScale.x;
        GameManager.control.enemies.Add(this);
    }

    private void Awake()
    {
        audioSource = GetComponent<AudioSource>();
        rb = GetComponent<Rigidbody2D>();
        anim = GetComponent<Animator>();
    }

    public void Save()
    {
        data.posX = transform.position.x;
        data.posY = transform.position.y;
        data.posZ = transform.position.z;
        data.rotX = transform.rotation.x;
        data.rotY = transform.rotation.y;
        data.rotZ = transform.rotation.z;
        data.rotW = transform.rotation.w;

        data.health = health;
        data.id = id;

        data.dirX = direction.x;
        data.dirY = direction.y;

        GameManager.control.lists.enemies.Add(data);
    }

    void Update()
    {
        if (health > 0)
        {
            // Chases when the player is seen, was seen within the last 500 frames, or is within 2
            // units.
            if (CanSeePlayer() || cooldown > 0 || Vector2.Distance(transform.position, GameManager.control.player.transform.position) < 2)
            {
                // Ranged and melee attacks share attackDelay. A shot waits five times
                // attackDelayAmount, so a value of 1 gives one shot every 5 s.
                if (ranged && attackDelay < Time.time)
                {
                    Instantiate(bulletPrefab, transform.position, transform.rotation);
                    anim.SetTrigger("Fire");
                    attackDelay = Time.time + attackDelayAmount * 5;
                }

                // Velocity points 2 units above the player's position and grows with distance.
                // Ground enemies keep their vertical velocity so gravity still applies.
                Vector2 combinedVector = new Vector2((transform.position.x - GameManager.control.player.transform.position.x) * speed, (transform.position.y - (GameManager.control.player.transform.position.y + 2)) * speed);

                anim.SetFloat("Speed", Mathf.Abs(rb.velocity.x));

                if (!flying)
                {
                    rb.velocity = new Vector2(-combinedVector.x, rb.velocity.y);
                }
                else
                {
                    rb.velocity = -combinedVector;
                }

            }

            // A speed below 0.001×speed (0.005 when speed is 5) leaves facing unchanged and skips
            // the melee check, so an enemy only melees while moving.
            if (rb.velocity.x <= -0.001 * speed)
            {
                direction = Vector2.left;
                transform.localScale = new Vector3(-1, 1, 1);
                Attack();
            }
            else if (rb.velocity.x >= 0.001 * speed)
            {
                direction = Vector2.right;
                transform.localScale = new Vector3(1, 1, 1);
                Attack();
            }

            cooldown--;
        }
    }

    void Attack()
    {
        // Melee reach is 2 units from raycastOffset. Any hit triggers the attack animation, but
        // only the player takes damage, at most once per attackDelayAmount seconds.
        RaycastHit2D hit = Physics2D.Raycast(transform.position + raycastOffset, direction, 2, layerMask);

        if (hit.collider != null)
        {
            Debug.DrawLine(transform.position + raycastOffset, hit.point, Color.green, attackDelayAmount);
            anim.SetTrigger("Attack");

            if (hit.collider.tag == "Player" && attackDelay < Time.time)
            {
                Debug.Log("Somthing has hit the player!");
                hit.collider.GetComponent<Player2D>().Damage(damage);
                attackDelay = Time.time + attackDelayAmount;
            }
        }
        else
        {
            Debug.DrawRay(transform.position + raycastOffset, direction, Color.red, attackDelayAmount);
        }
    }

    public void Damage(int damageAmount)
    {
        anim.SetTrigger("Damage");
        health -= damageAmount;

        if (health <= 0)
        {
            // dead stops Die from running twice if more damage arrives before the component is
            // removed.
            if (!dead)
            {
                GetComponent<HealthBar>().healthDisplay = 0;
                Die();
            }
        }
        else
        {
            GetComponent<HealthBar>().healthDisplay = health * 0.01f;
        }
    }

    void Die()
    {
        dead = true;
        PlaySound(deathSound);
        anim.SetTrigger("Die");
        Collider2D[] colliders = GetComponents<Collider2D>();
        foreach (Collider2D collider in colliders)
        {
            collider.enabled = false;
        }
        rb.gravityScale = 0.0f;
        // Destroy(this) removes only this component, so the object and its animation stay in the
        // scene.
        Destroy(this);
    }

    protected bool CanSeePlayer()
    {
        RaycastHit2D hit;
        Vector3 raycastAngle = GameManager.control.player.transform.position - (transform.position + raycastOffset);

        // Sight needs the player within half the FOV of the facing direction (22.5° by default),
        // and the first coverMask hit within detectionRange must be the player, so cover blocks
        // the view.
        if (Vector3.Angle(raycastAngle, direction) <= FOV * 0.5f)
        {
            hit = Physics2D.Raycast(transform.position + raycastOffset, raycastAngle, detectionRange, coverMask);

            if (hit.collider != null)
            {
                Debug.DrawLine(transform.position + raycastOffset, hit.point, Color.green);
                if (hit.transform.CompareTag("Player"))
                {
                    cooldown = 500;
                    return true;
                }
            }
            else
            {
                Debug.DrawRay(transform.position + raycastOffset, raycastAngle, Color.red);
            }
        }

        return false;
    }

    public void PlaySound(AudioClip sound)
    {
        audioSource.clip = sound;
        audioSource.Play();
    }
}
