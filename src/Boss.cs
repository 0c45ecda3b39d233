/*
 * Drives a boss that moves toward the player, keeps its laser turret aimed at them and fires a
 * randomly chosen pattern of raycast beams. Idle checks every 0.5 s until the player is within
 * detection range, then stops the aiming, raises the Attacking animator flag and starts Fire. Fire runs the
 * pattern, turns aiming back on and schedules the next Idle, so Update and both coroutines share
 * the look flag. Healer triggers restore health, Damage updates the health bar and spawns wreckage
 * at zero, and Save appends the boss's pose and health to the game manager's boss list.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityStandardAssets._2D;

/// <summary>
/// One entry in the boss's attack pool. Type and id select the pattern in Fire, damage multiplies
/// the base damage, spread sets scatter or angular step, delay scales the pauses and amount sets
/// the repeats or full turns.
/// </summary>
[System.Serializable]
public class Attack
{
    public int type;
    public int id;
    public int damage;
    public float spread;
    public float delay;
    public int amount = 1;
}

[RequireComponent(typeof(HealthBar))]
public class Boss : MonoBehaviour
{
    Animator anim;

    public GameObject laserBeamPrefab;
    public GameObject laser;
    public int damage = 20;
    public float rotationSpeed = 45f;

    public List<Attack> attacks = new List<Attack>();

    public float speed;
    public float detectionRange;

    public int health;

    public List<GameObject> destroyPrefab;
    public LayerMask layerMask;

    public int id;
    BossData data = new BossData();

    /// <summary>
    /// While true, Update turns the laser toward the player every frame. Idle clears it when an
    /// attack starts and Fire sets it again at the end, so the aim stays fixed during an attack.
    /// </summary>
    bool look = true;

    private void Awake()
    {
        anim = GetComponent<Animator>();
    }

    void Start()
    {
        // Joins the game manager's boss list, then starts the first range check after half a
        // second.
        GameManager.control.bosses.Add(this);

        StartCoroutine(Idle(0.5f));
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
        data.id = id;

        data.health = health;

        GameManager.control.lists.bosses.Add(data);
    }

    void Update()
    {
        Transform target = GameManager.control.player.transform;

        if (look)
        {
            // Turns the turret-to-player direction into a z rotation. Atan2 returns radians and
            // Rad2Deg converts them to degrees, so a player straight above gives 90.
            Vector2 dir = (Vector2)target.position - (Vector2)laser.transform.position;
            float angle = Mathf.Atan2(dir.y, dir.x);
            float angleInDeg = Mathf.Rad2Deg * angle;
            laser.transform.rotation = Quaternion.Euler(0, 0, angleInDeg);
        }

        // Inside detection range, velocity is set to the boss-to-player offset times speed, so the
        // boss moves faster when farther away: 4 units away with speed 0.5 gives 2 units per
        // second. Outside range the last velocity is left as it was.
        if (Vector2.Distance(transform.position, GameManager.control.player.transform.position) < detectionRange)
        {
            Vector2 combinedVector = new Vector2((transform.position.x - GameManager.control.player.transform.position.x) * speed, (transform.position.y - GameManager.control.player.transform.position.y) * speed);

            GetComponent<Rigidbody2D>().velocity = -combinedVector;
        }

        if (GetComponent<Rigidbody2D>().velocity.x < 0)
        {
            transform.localScale = new Vector3(-1, 1, 1);
        }
        else if (GetComponent<Rigidbody2D>().velocity.x > 0)
        {
            transform.localScale = new Vector3(1, 1, 1);
        }
    }

    IEnumerator Fire()
    {
        // Picks any attack with equal chance. The integer Random.Range excludes its upper bound,
        // so every index is valid, but an empty attacks list makes the lookup at index 0 throw.
        Attack attack = attacks[Random.Range(0, attacks.Count)];

        // Normal bullet attacks
        if (attack.type == 0)
        {
            // Single bullet attack
            if (attack.id == 0)
            {
                // Fires amount beams with no pause between them. Each is raycast along the
                // turret's rotation, with that rotation's z component shifted at random by up to
                // ±spread×0.01.
                for (int i = 0; i < attack.amount; i++)
                {
                    Quaternion targetRot = laser.transform.rotation;
                    targetRot.z = laser.transform.rotation.z + Random.Range(attack.spread * -0.01f, attack.spread * 0.01f);

                    RaycastHit2D hit = Physics2D.Raycast(laser.transform.position, targetRot * Vector2.right, Mathf.Infinity, layerMask);

                    if (hit.collider != null)
                    {
                        // A player hit takes base damage times the attack's damage, for example 20
                        // × 3 = 60. A BossHealer hit is damaged the same way, so the boss's beams
                        // can destroy its own healers.
                        if (hit.collider.tag == "Player")
                        {
                            hit.collider.GetComponent<Player2D>().Damage(damage * attack.damage);
                        }
                        else if (hit.collider.tag == "BossHealer")
                        {
                            hit.collider.GetComponent<Destroyable>().Damage(damage * attack.damage);
                        }

                        // Each beam is a spawned LineRenderer running from the turret to the hit
                        // point, or 10 units along the aim when nothing on layerMask is hit.
                        GameObject laserBeam = Instantiate(laserBeamPrefab, laser.transform.position, laser.transform.rotation);

                        laserBeam.GetComponent<LineRenderer>().SetPosition(0, laser.transform.position);
                        laserBeam.GetComponent<LineRenderer>().SetPosition(1, hit.point);
                    }
                    else
                    {
                        GameObject laserBeam = Instantiate(laserBeamPrefab, laser.transform.position, laser.transform.rotation);

                        laserBeam.GetComponent<LineRenderer>().SetPosition(0, laser.transform.position);
                        laserBeam.GetComponent<LineRenderer>().SetPosition(1, laser.transform.position + targetRot * Vector2.right * 10);
                    }
                }
            }
            // Barrage attack
            else if (attack.id == 1)
            {
                // Sweeps the turret through amount full turns in steps of 12×spread, firing one
                // half-damage beam per step and waiting 0.05×delay seconds between steps. With
                // amount 1 and spread 1 that is 30 beams; a spread of zero or less steps as 1.
                for (float i = 0; i < (360 * attack.amount); i += 12 * (attack.spread > 0 ? attack.spread : 1))
                {
                    Quaternion targetRot = laser.transform.rotation;

                    RaycastHit2D hit = Physics2D.Raycast(laser.transform.position, targetRot * Vector2.right, Mathf.Infinity, layerMask);

                    if (hit.collider != null)
                    {
                        if (hit.collider.tag == "Player")
                        {
                            // Integer division halves the damage and drops any fraction: 20 × 3 /
                            // 2 = 30.
                            hit.collider.GetComponent<Player2D>().Damage(damage * attack.damage / 2);
                        }
                        else if (hit.collider.tag == "BossHealer")
                        {
                            hit.collider.GetComponent<Destroyable>().Damage(damage * attack.damage / 2);
                        }

                        GameObject laserBeam = Instantiate(laserBeamPrefab, laser.transform.position, laser.transform.rotation);

                        laserBeam.GetComponent<LineRenderer>().SetPosition(0, laser.transform.position);
                        laserBeam.GetComponent<LineRenderer>().SetPosition(1, hit.point);
                    }
                    else
                    {
                        GameObject laserBeam = Instantiate(laserBeamPrefab, laser.transform.position, laser.transform.rotation);

                        laserBeam.GetComponent<LineRenderer>().SetPosition(0, laser.transform.position);
                        laserBeam.GetComponent<LineRenderer>().SetPosition(1, transform.position + targetRot * Vector2.right * 10);
                    }

                    laser.transform.rotation = Quaternion.Euler(0, 0, i + targetRot.z);

                    yield return new WaitForSeconds(0.05f * attack.delay);
                }
            }
            // Twister attack
            else if (attack.id == 2)
            {
                // Works like the barrage, but each outer step fires a burst of beams spaced
                // 90×spread apart with no wait, which is 4 beams per step when spread is 1. The
                // pause comes only after each burst. A spread of zero or less steps as 1.
                for (float j = 0; j < (360 * attack.amount); j += 12 * (attack.spread > 0 ? attack.spread : 1))
                {
                    for (float i = 0; i < 360; i += 90 * (attack.spread > 0 ? attack.spread : 1))
                    {
                        Quaternion targetRot = laser.transform.rotation;

                        RaycastHit2D hit = Physics2D.Raycast(laser.transform.position, targetRot * Vector2.right, Mathf.Infinity, layerMask);

                        if (hit.collider != null)
                        {
                            if (hit.collider.tag == "Player")
                            {
                                hit.collider.GetComponent<Player2D>().Damage(damage * attack.damage / 2);
                            }
                            else if (hit.collider.tag == "BossHealer")
                            {
                                hit.collider.GetComponent<Destroyable>().Damage(damage * attack.damage / 2);
                            }

                            GameObject laserBeam = Instantiate(laserBeamPrefab, laser.transform.position, laser.transform.rotation);

                            laserBeam.GetComponent<LineRenderer>().SetPosition(0, laser.transform.position);
                            laserBeam.GetComponent<LineRenderer>().SetPosition(1, hit.point);
                        }
                        else
                        {
                            GameObject laserBeam = Instantiate(laserBeamPrefab, laser.transform.position, laser.transform.rotation);

                            laserBeam.GetComponent<LineRenderer>().SetPosition(0, laser.transform.position);
                            laserBeam.GetComponent<LineRenderer>().SetPosition(1, transform.position + targetRot * Vector2.right * 10);
                        }

                        laser.transform.rotation = Quaternion.Euler(0, 0, i + j + targetRot.z);
                    }

                    yield return new WaitForSeconds(0.05f * attack.delay);
                }
            }
        }

        Debug.Log("Boss performed attack #" + attack.type + ", " + attack.id);

        // Turns aiming back on, queues the next range check after a random pause between 1% and
        // 300% of the attack's delay, then clears the Attacking flag.
        look = true;

        StartCoroutine(Idle(Random.Range(attack.delay * 0.01f, attack.delay * 3)));
        anim.SetBool("Attacking", false);
    }

    IEnumerator Idle(float time)
    {
        yield return new WaitForSeconds(time);

        // While the player is out of range, Idle restarts itself every 0.5 s. Once the player is
        // in range it stops aiming, raises Attacking and starts Fire.
        if (Vector2.Distance(transform.position, GameManager.control.player.transform.position) < detectionRange)
        {
            look = false;

            anim.SetBool("Attacking", true);
            StartCoroutine(Fire());
        }
        else
        {
            StartCoroutine(Idle(0.5f));
        }
    }

    private void OnTriggerStay2D(Collider2D other)
    {
        // Heals by the healer's amount on every physics step the trigger overlaps, by calling
        // Damage with a negative value. The check only stops healing once health reaches 250, so
        // health can end a little above it, for example 249 + 5 = 254. Both healer beams are
        // redrawn to a point one unit above the boss.
        if (other.tag == "BossHealer")
        {
            int healAmount = other.GetComponent<BossHealer>().amount;

            if (health < 250)
            {
                Damage(-healAmount);
            }

            other.GetComponent<BossHealer>().laser.SetPosition(0, other.transform.position);
            other.GetComponent<BossHealer>().laser.SetPosition(1, transform.position + new Vector3(0, 1, 0));

            other.GetComponent<BossHealer>().laser1.SetPosition(0, other.transform.position);
            other.GetComponent<BossHealer>().laser1.SetPosition(1, transform.position + new Vector3(0, 1, 0));
        }
    }

    public void Damage(int damage)
    {
        health -= damage;
        // The bar treats 200 health as full: 200 × 0.005 = 1.
        GetComponent<HealthBar>().healthDisplay = health * 0.005f;

        // When this damage takes health to zero or below, every destroyPrefab entry is spawned at
        // the boss's position and rotation before the boss object is destroyed.
        if (health <= 0 && health + damage > 0)
        {
            for (int i = 0; i < destroyPrefab.Count; i++)
            {
                Instantiate(destroyPrefab[i], transform.position, transform.rotation);
            }

            Destroy(gameObject);
        }
    }
}
