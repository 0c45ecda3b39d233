/*
 * Drives the player character. Update reads input each frame and toggles crawling by reshaping the
 * capsule collider. It then runs either the standing routine (weapon switching, aiming, gun,
 * medkit, bat, carrying and throwing objects, facing the mouse) or the crawling routine. The Use
 * button is shared by pickups, doors, interactables and throwables, which the trigger enter and
 * exit handlers gather into lists and fields. Health, ammo, keys and owned items live on
 * GameManager.control, and one timestamp, delay, spaces out pickups, heals, shots, swings and door
 * attempts.
 */
using System.Collections.Generic;
using UnityEngine;
using TMPro;

[RequireComponent(typeof(Animator))]
public class Player2D : MonoBehaviour
{
    //All Prefabs
    //Lasers
    public GameObject laserPrefab;
    /// <summary>
    /// Spawned once per gun shot to draw the tracer from the muzzle to the hit point, or to a point
    /// 50 units out on a miss.
    /// </summary>
    public GameObject shotLaserPrefab;

    //Knife Hit
    public GameObject hitPrefab;


    //Layers
    public LayerMask layerMask;
    /// <summary>
    /// Used only by the stand-up check: while a collider on this layer is within 2 units above the
    /// player's position, releasing Crawl does not stand the player back up.
    /// </summary>
    public LayerMask roof;

    /// <summary>
    /// Scales Input.mousePosition before the child camera converts it, so with 0.33 a mouse at
    /// (900, 600) is converted as (297, 198).
    /// </summary>
    public float mouseMultiplier = 0.33f;
    /// <summary>
    /// Subtracted from the height difference in the aim angle, so aim is measured from a point this
    /// far above the player's position.
    /// </summary>
    public float aimOffsetY;

    //Prefabs
    public GameObject textPrefab;

    //Sources
    public GameObject shot;
    /// <summary>
    /// Rotated toward the mouse while aiming, and reset to zero rotation and unit scale when the
    /// gun is not aimed; a carried throwable is moved to its position every frame.
    /// </summary>
    public GameObject arms;

    /// <summary>
    /// Index into items and the animator's Equipped value: 0 candle, 1 gun, 2 medkit, 3 bat,
    /// matching the number keys 1 to 4 and pickup ids 5 to 8.
    /// </summary>
    public int equipped;

    //Laser Objects
    GameObject laser;

    //Sounds
    public AudioClip gunSound;
    /// <summary>
    /// Indexed both by SoundManager.sound.soundIndex and by a FootstepSoundOverride id on the
    /// ground, so both must be valid indices here.
    /// </summary>
    public List<AudioClip> footstepSounds = new List<AudioClip>();

    //Pickup item Logic
    public List<Item> pickups;
    /// <summary>
    /// Items and interactables currently in reach; filled on trigger enter, and emptied on trigger
    /// exit or when used.
    /// </summary>
    public List<Interactable> interactions;

    //Throwing object
    public Throwable thrower;
    /// <summary>
    /// thrower is the object being carried; throwable is the one in reach that the next Use press
    /// picks up.
    /// </summary>
    public Throwable throwable;

    //Items
    public List<GameObject> items;

    /// <summary>
    /// Only one door in reach is tracked: entering a second door replaces it, and leaving any door
    /// clears it.
    /// </summary>
    public Door openableDoor;

    /// <summary>
    /// Set in Awake; the RequireComponent attribute ensures the Animator exists.
    /// </summary>
    private Animator anim;

    /// <summary>
    /// Index 0 plays gunshots, 1 footsteps, and 2 pickup and interaction sounds, so at least three
    /// sources are needed.
    /// </summary>
    public List<AudioSource> audioSources;
    public List<AudioClip> clips;

    /// <summary>
    /// Switched in Update between a tall vertical capsule and a low horizontal one when crawling
    /// toggles.
    /// </summary>
    public CapsuleCollider2D playerCollider;

    /// <summary>
    /// Time.time of the last timed action. Each action compares delay plus its own cooldown with
    /// the current time, so a heal also blocks a bat swing for half a second.
    /// </summary>
    private float delay;

    public ContactFilter2D contacts;

    /// <summary>
    /// Stays true while Crawl is held or a roof collider is overhead; decides which per-frame
    /// routine runs.
    /// </summary>
    public bool crawling;

    private void Awake()
    {
        // Only the Animator is required, so GetComponent gives null here when no CapsuleCollider2D
        // is attached.
        playerCollider = GetComponent<CapsuleCollider2D>();
        anim = GetComponent<Animator>();
    }

    // Start is called before the first frame update
    void Start()
    {

        // Registers this object as GameManager's player and moves it to the position GameManager
        // holds.
        GameManager.control.player = gameObject;
        transform.position = GameManager.control.playerPos;
        if (GameManager.control.hasCandle)
        {
            // The candle is equipped on spawn whenever it has been collected; other items wait for
            // a number key.
            Equip(0);
        }
    }

    // Update is called once per frame
    void Update()
    {

        // Crawling starts on the press. The capsule turns horizontal at 2.2 by 0.9, with its
        // offset at half its height so its bottom stays at the transform's origin.
        if (Input.GetButtonDown("Crawl"))
        {
            crawling = true;
            anim.SetBool("Crawling", true);
            playerCollider.direction = CapsuleDirection2D.Horizontal;
            playerCollider.size = new Vector2(2.2f, .9f);
            playerCollider.offset = new Vector2(0, .45f);

        }
        // Standing needs Crawl released and no roof collider within 2 units straight up. The
        // standing shape, 0.9 by 2.3 with offset 1.15, also keeps its bottom at the origin, and
        // this branch reapplies it every frame while standing.
        if (!Input.GetButton("Crawl") && !Physics2D.Raycast(transform.position, Vector2.up, 2, roof))
        {
            crawling = false;
            anim.SetBool("Crawling", false);
            playerCollider.direction = CapsuleDirection2D.Vertical;
            playerCollider.size = new Vector2(.9f, 2.3f);
            playerCollider.offset = new Vector2(0, 1.15f);
        }

        // These are two separate checks, but crawling does not change between them, so exactly one
        // routine runs per frame.
        if (!crawling)
        {
            UpdateStand();
        }

        if (crawling)
        {
            UpdateCrawl();
        }

        // One Use press serves only the first case that applies, in this order: pickups, then the
        // door, then interactables. The lists are walked from the end because Use and Interact
        // remove the entry they handle. The cooldown is not rechecked inside the loop, so one
        // press takes every item in reach.
        if (Input.GetButtonDown("Use") && pickups.Count > 0 && delay + .5f < Time.time)
        {
            for (int i = pickups.Count - 1; i >= 0; i--)
            {
                Use(pickups[i]);
            }
        }
        else if (Input.GetButtonDown("Use") && openableDoor != null && delay + 2f < Time.time)
        {
            // Shows "Locked" when the door is locked and the matching key count is zero: special
            // doors check specialKeys, others check keys. Open is called in both cases, and the
            // 2-second cooldown applies either way.
            if (openableDoor.locked && GameManager.control.keys < 1 && !openableDoor.special || (openableDoor.locked && GameManager.control.specialKeys < 1 && openableDoor.special))
            {

                // The floating text spawns 3 units above the door.
                GameObject g = Instantiate(textPrefab, openableDoor.transform.position + new Vector3(0, 3), openableDoor.transform.rotation);
                g.transform.GetChild(0).GetComponent<TextMeshProUGUI>().text = "Locked";
            }
            openableDoor.Open();
            delay = Time.time;
        }
        else if (Input.GetButtonDown("Use") && interactions.Count > 0 && delay + .5f < Time.time)
        {
            for (int i = interactions.Count - 1; i >= 0; i--)
            {
                Interact(interactions[i]);
            }
        }
    }

    /// <summary>
    /// Per-frame routine while standing. Its blocks run in order, so a carried object is handled
    /// before a new one is picked up, and the gun block runs before facing is updated.
    /// </summary>
    void UpdateStand()
    {
        // Number keys switch only to items already collected, and the else-if chain allows one
        // switch per frame.
        if (Input.GetKeyDown("1") && GameManager.control.hasCandle)
        {
            Equip(0);
        }
        else if (Input.GetKeyDown("2") && GameManager.control.hasGun)
        {
            Equip(1);
        }
        else if (Input.GetKeyDown("3") && GameManager.control.hasMedkit)
        {
            Equip(2);
        }

        else if (Input.GetKeyDown("4") && GameManager.control.hasBat)
        {
            Equip(3);
        }

        //Throw detector and mechanics
        if (thrower != null)
        {
            // While carrying, the object follows the arms each frame. Holding Aim turns both
            // toward the mouse and draws an aim line, and Fire1 throws.
            thrower.transform.position = arms.transform.position;
            if (Input.GetButton("Aim"))
            {
                //Aiming
                float angle = Mathf.Atan2(Camera.main.transform.GetChild(0).GetComponent<Camera>().ScreenToWorldPoint(new Vector3(Input.mousePosition.x * mouseMultiplier, Input.mousePosition.y * mouseMultiplier, 1)).y - transform.position.y - aimOffsetY, Camera.main.transform.GetChild(0).GetComponent<Camera>().ScreenToWorldPoint(new Vector3(Input.mousePosition.x * mouseMultiplier, Input.mousePosition.y * mouseMultiplier, 1)).x - transform.position.x);

                // The angle is atan2 of the mouse's world point minus the player's position, with
                // aimOffsetY taken off the height. A cursor 3 units right of and 3 units above
                // that offset point gives atan2(3, 3), which is 45 degrees.
                float eulerValue = Mathf.Rad2Deg * angle;
                arms.transform.rotation = Quaternion.Euler(0, 0, eulerValue);
                thrower.transform.rotation = Quaternion.Euler(0, 0, eulerValue);
                Vector3 newScale = arms.transform.localScale;
                // Both scale axes take the player's x scale, so when facing left (-1) the arms and
                // carried object are mirrored on both axes.
                newScale.x = transform.localScale.x;
                newScale.y = transform.localScale.x;
                arms.transform.localScale = newScale;
                thrower.transform.localScale = newScale;

                Cursor.visible = false;
                Debug.DrawRay(shot.transform.position, Quaternion.Euler(0, 0, eulerValue) * Vector2.right * 20);

                // The aim line is created once and reused. It is destroyed when Aim is released or
                // nothing is carried.
                if (laser == null)
                {
                    laser = Instantiate(laserPrefab, transform);
                }
                LineRenderer line = laser.GetComponent<LineRenderer>();
                line.SetPosition(0, thrower.transform.position);
                // The line runs 20 units along the carried object's local right, which is the aim
                // direction.
                line.SetPosition(1, thrower.transform.position + thrower.transform.rotation * Vector2.right * 20);

                if (Input.GetButtonDown("Fire1"))
                {
                    // A throw restores gravity, applies a force of 1000 along the object's own
                    // right (the aim direction), turns its colliders back on and releases it, so
                    // later frames stop moving it.
                    Rigidbody2D b = thrower.GetComponent<Rigidbody2D>();
                    b.gravityScale = 1;
                    b.AddRelativeForce(new Vector2(1000, 0));
                    Collider2D[] c = thrower.GetComponents<Collider2D>();
                    foreach (Collider2D co in c)
                    {
                        co.enabled = true;
                    }
                    thrower = null;
                }
            }
            else
            {
                Destroy(laser);
            }
        }
        else
        {
            // With nothing carried, the Holding animation flag is cleared every frame.
            anim.SetBool("Holding", false);
            Destroy(laser);
        }
        // Picking up turns gravity off, disables every collider so the object touches nothing
        // while carried, and stops its spin. This runs after the throw block, so the object is
        // first moved to the arms on the next frame.
        if (throwable != null && Input.GetButtonDown("Use"))
        {

            //Animate holding
            throwable.GetComponent<Rigidbody2D>().gravityScale = 0;
            anim.SetBool("Holding", true);
            thrower = throwable;
            Collider2D[] c = thrower.GetComponents<Collider2D>();
            foreach (Collider2D co in c)
            {
                co.enabled = false;
            }
            thrower.GetComponent<Rigidbody2D>().angularVelocity = 0;
        }

        //Armed Things
        //Medkit
        if (Input.GetButtonDown("Fire1") && GameManager.control.health < 100 && GameManager.control.healAmmo > 0 && equipped == 2 && delay + .5f < Time.time)
        {
            // A heal needs the medkit equipped, health below 100 and at least one charge. It adds
            // a flat 50, so 80 health becomes 130.
            anim.SetTrigger("Use");
            GameManager.control.health += 50;
            GameManager.control.healAmmo--;
            delay = Time.time;
        }

        //Gun
        if (Input.GetButton("Aim") && equipped == 1)
        {
            // The gun model shows only while Aim is held with the gun equipped; the else branch
            // hides it again.
            items[1].SetActive(true);
            anim.SetBool("Aiming", true);

            //AIMING

            float angle = Mathf.Atan2(Camera.main.transform.GetChild(0).GetComponent<Camera>().ScreenToWorldPoint(new Vector3(Input.mousePosition.x * mouseMultiplier, Input.mousePosition.y * mouseMultiplier, 1)).y - transform.position.y - aimOffsetY, Camera.main.transform.GetChild(0).GetComponent<Camera>().ScreenToWorldPoint(new Vector3(Input.mousePosition.x * mouseMultiplier, Input.mousePosition.y * mouseMultiplier, 1)).x - transform.position.x);

            float eulerValue = Mathf.Rad2Deg * angle;
            arms.transform.rotation = Quaternion.Euler(0, 0, eulerValue);
            Vector3 newScale = arms.transform.localScale;
            newScale.x = transform.localScale.x;
            newScale.y = transform.localScale.x;
            arms.transform.localScale = newScale;

            Cursor.visible = false;
            Debug.DrawRay(shot.transform.position, Quaternion.Euler(0, 0, eulerValue) * Vector2.right * 20);

            // A shot needs ammo and 0.2 s since the last timed action. Fire does the hit test, and
            // one round is deducted afterwards.
            if (Input.GetButtonDown("Fire1") && GameManager.control.ammo > 0 && delay + .2f < Time.time)
            {
                Fire();
                GameManager.control.ammo -= 1;
                delay = Time.time;
            }
        }
        else
        {
            // Whenever the gun is not being aimed, the arms go back to no rotation and unit scale,
            // and the cursor is shown.
            arms.transform.rotation = Quaternion.Euler(0, 0, 0);
            Vector3 newScale = arms.transform.localScale;
            newScale.x = 1;
            newScale.y = 1;
            arms.transform.localScale = newScale;
            items[1].SetActive(false);
            Cursor.visible = true;
            anim.SetBool("Aiming", false);
        }

        // A bat swing happens at most once per 0.5 s, through Hit.
        if (Input.GetButtonDown("Fire1") && equipped == 3 && delay + .5f < Time.time)
        {
            Hit();
            delay = Time.time;
        }

        //Sprite Flipping
        if (Camera.main.transform.GetChild(0).GetComponent<Camera>().ScreenToWorldPoint(new Vector3(Input.mousePosition.x * mouseMultiplier, Input.mousePosition.y * mouseMultiplier, 1)).x > transform.position.x)
        {
            // Facing follows the cursor: a cursor right of the player sets x scale 1, left sets
            // -1, and equal x leaves it unchanged. WalkingForward is true only when horizontal
            // velocity points the same way the player faces.
            if (GetComponent<Rigidbody2D>().velocity.x > 0)
            {
                anim.SetBool("WalkingForward", true);
            }
            else
            {
                anim.SetBool("WalkingForward", false);
            }

            Vector3 newScale = transform.localScale;
            newScale.x = 1;
            transform.localScale = newScale;
        }
        else if (Camera.main.transform.GetChild(0).GetComponent<Camera>().ScreenToWorldPoint(new Vector3(Input.mousePosition.x * mouseMultiplier, Input.mousePosition.y * mouseMultiplier, 1)).x < transform.position.x)
        {
            if (GetComponent<Rigidbody2D>().velocity.x < 0)
            {
                anim.SetBool("WalkingForward", true);
            }
            else
            {
                anim.SetBool("WalkingForward", false);
            }

            Vector3 newScale = transform.localScale;
            newScale.x = -1;
            transform.localScale = newScale;

        }
    }

    /// <summary>
    /// While crawling, the candle is re-equipped every frame if owned, and facing follows
    /// horizontal velocity instead of the mouse. A carried object is dropped with a push of 200
    /// instead of the 1000 used for a throw.
    /// </summary>
    void UpdateCrawl()
    {
        if (GameManager.control.hasCandle)
        {
            Equip(0);
        }
        if (GetComponent<Rigidbody2D>().velocity.x < 0)
        {
            Vector3 newScale = transform.localScale;
            newScale.x = -1;
            transform.localScale = newScale;
        }
        else if (GetComponent<Rigidbody2D>().velocity.x > 0)
        {
            Vector3 newScale = transform.localScale;
            newScale.x = 1;
            transform.localScale = newScale;
        }

        if (thrower == null)
        {
            return;
        }

        Rigidbody2D b = thrower.GetComponent<Rigidbody2D>();
        b.gravityScale = 1;
        b.AddRelativeForce(new Vector2(200, 0));
        Collider2D[] c = thrower.GetComponents<Collider2D>();
        foreach (Collider2D co in c)
        {
            co.enabled = true;
        }
        thrower = null;
    }

    /// <summary>
    /// Health is kept on GameManager. Any hit that leaves it at or below zero starts GameManager's
    /// Die coroutine, which runs on this component.
    /// </summary>
    public void Damage(int damage)
    {
        GameManager.control.health -= damage;
        if (GameManager.control.health <= 0)
        {
            StartCoroutine(GameManager.control.Die());
        }
    }

    public void PlaySound(AudioClip sound)
    {
        // A random pitch between 0.85 and 1.15 varies repeated sounds.
        audioSources[2].pitch = Random.Range(.85f, 1.15f);
        audioSources[2].clip = sound;
        audioSources[2].Play();
    }

    public void FootStep()
    {
        audioSources[1].pitch = Random.Range(.85f, 1.15f);
        // The default clip comes from the current SoundManager index. A FootstepSoundOverride on
        // ground hit within 0.5 units below replaces it with its own id.
        audioSources[1].clip = footstepSounds[SoundManager.sound.soundIndex];


        RaycastHit2D hit = Physics2D.Raycast(transform.position, Vector2.down, .5f, layerMask);

        if (hit.collider != null)
        {
            if (hit.collider.GetComponent<FootstepSoundOverride>() != null)
            {
                audioSources[1].clip = footstepSounds[hit.collider.GetComponent<FootstepSoundOverride>().id];
            }
        }
        audioSources[1].Play();
    }

    void Interact(Interactable other)
    {

        // Fires the interactable's event and drops it from reach, so it can't be used again until
        // the player re-enters its trigger. Then it plays clips[sound].
        other.onInteract.Invoke();
        interactions.Remove(other);
        PlaySound(clips[other.sound]);
    }
    void Use(Item item)
    {

        // Notes are checked first, so a Note's id is ignored. A Note opens in the GUI and stays in
        // the scene, while every other item is destroyed after use.
        if (item.GetComponent<Note>() != null)
        {
            GameManager.control.guiManager.OpenNote(item.GetComponent<Note>().title, item.GetComponent<Note>().body);
        }
        else if (item.id == 0)
        {
            // Keys and equipment pickups call Save; ammo and medkit charges do not.
            GameManager.control.keys++;
            GameManager.control.Save();

        }
        else if (item.id == 1)
        {
            GameManager.control.specialKeys++;
            GameManager.control.Save();
        }
        else if (item.id == 2)
        {
            //Gun Ammo pickup
            GameManager.control.ammo += 16;
        }
        else if (item.id == 3)
        {
            //Small MED kit
            GameManager.control.healAmmo += 1;
        }
        else if (item.id == 4)
        {
            //Large MED kit
            GameManager.control.healAmmo += 2;
        }
        else if (item.id == 5)
        {
            //Picked up candle
            GameManager.control.hasCandle = true;
            Equip(0);
            GameManager.control.Save();
        }
        else if (item.id == 6)
        {
            //Picked up gun
            GameManager.control.hasGun = true;
            GameManager.control.ammo += 16;
            Equip(1);
            GameManager.control.Save();
        }
        else if (item.id == 7)
        {
            //Picked up med
            GameManager.control.hasMedkit = true;
            Equip(2);
            GameManager.control.Save();
        }
        else if (item.id == 8)
        {
            //Picked up bat
            GameManager.control.hasBat = true;
            Equip(3);
            GameManager.control.Save();
        }

        // For every item, this plays its sound and spawns floating text 3 units up showing the
        // GameObject's name.
        PlaySound(clips[item.sound]);
        GameObject g = Instantiate(textPrefab, transform.position + new Vector3(0, 3), transform.rotation);
        g.transform.GetChild(0).GetComponent<TextMeshProUGUI>().text = item.name;
        pickups.Remove(item);
        if (item.GetComponent<Note>() == null)
        {
            Destroy(item.gameObject);
        }
        // Sets the shared cooldown timestamp after each item.
        delay = Time.time;
    }

    void Fire()
    {


        // Each shot alerts every Enemy within 20 units of a point 2 units above the player by
        // setting its cooldown to 600.
        Collider2D[] cs = Physics2D.OverlapCircleAll(transform.position + new Vector3(0, 2, 0), 20);
        foreach (Collider2D c in cs)
        {
            if (c.GetComponent<Enemy>() != null)
            {
                c.GetComponent<Enemy>().cooldown = 60 * 10;
            }
        }
        anim.SetTrigger("Use");
        audioSources[0].pitch = Random.Range(.90f, 1f);
        audioSources[0].clip = gunSound;
        audioSources[0].Play();
        
        // Adds a random amount up to ±0.02 to the quaternion's z component of the arms' rotation
        // before it is used as the ray direction.
        Quaternion rot = arms.transform.rotation;
        rot.z = arms.transform.rotation.z + Random.Range(-.02f, .02f);

        // Hit-scan ray of 50 units against layerMask, cast from the shot object's position.
        RaycastHit2D hit = Physics2D.Raycast(shot.transform.position, rot * Vector2.right, 50, layerMask);
        if (hit.collider != null)
        {
            // The impact effect is placed at the hit point with its up axis set toward the surface
            // normal.
            Instantiate(hitPrefab, hit.point, Quaternion.LookRotation(transform.TransformDirection(Vector3.forward), hit.normal));

            Debug.DrawLine(shot.transform.position, hit.point, Color.green, 2);

            GameObject a = Instantiate(shotLaserPrefab, shot.transform.position, rot);
            a.GetComponent<LineRenderer>().SetPosition(0, shot.transform.position);
            a.GetComponent<LineRenderer>().SetPosition(1, hit.point);


            // Only the first matching component is acted on. Enemy and Boss take 15, a DeadBoss
            // counts as killed and starts its Die coroutine, an EnemyBullet has Die called, and a
            // Destroyable takes 20.
            if (hit.collider.GetComponent<Enemy>() != null)
            {

                hit.collider.GetComponent<Enemy>().Damage(15);
            }
            else if (hit.collider.GetComponent<Boss>() != null)
            {
                hit.collider.GetComponent<Boss>().Damage(15);
            }
            else if (hit.collider.GetComponent<DeadBoss>() != null)
            {
                GameManager.control.bossesKilled++;
                StartCoroutine(hit.collider.GetComponent<DeadBoss>().Die());
            }
            else if (hit.collider.GetComponent<EnemyBullet>() != null)
            {
                hit.collider.GetComponent<EnemyBullet>().Die();
            }
            else if (hit.collider.GetComponent<Destroyable>() != null)
            {
                hit.collider.GetComponent<Destroyable>().Damage(20);
            }

        }
        else
        {
            // On a miss the tracer is drawn the full 50 units.
            Debug.DrawRay(shot.transform.position, rot * Vector2.right * 50, Color.red, 2);
            GameObject g = Instantiate(shotLaserPrefab, shot.transform.position, shot.transform.rotation);
            g.GetComponent<LineRenderer>().SetPosition(0, shot.transform.position);
            g.GetComponent<LineRenderer>().SetPosition(1, shot.transform.position + rot * Vector2.right * 50);
        }

    }

    /// <summary>
    /// Shows only items[id] and passes id to the animator; id must be a valid index into items.
    /// </summary>
    void Equip(int id)
    {
        anim.SetInteger("Equipped", id);
        equipped = id;
        foreach (GameObject g in items)
        {
            g.SetActive(false);
        }
        items[id].SetActive(true);
    }
    void Hit()
    {
        anim.SetTrigger("Use");
        Quaternion curRot = Quaternion.Euler(0, 0, 90);
        // The loop runs 27 times (angle 0 to -130 in steps of 5). curRot is set after each cast,
        // so the first two rays point straight up and the last points at 90 - 125 × facing. That
        // sweeps from 90 down to -35 degrees when facing right, or from 90 to 215 when facing
        // left. Every ray that hits deals damage, so one target can be hit several times in a
        // swing.
        for (float angle = 0; angle > -135; angle -= 5)
        {

            RaycastHit2D hit = Physics2D.Raycast(items[3].transform.position, curRot * Vector2.right, 2, layerMask);
            if (hit.collider != null)
            {

                Debug.DrawLine(items[3].transform.position, hit.point, Color.green, 1);

                // The bat deals 1 to Enemy and Boss per ray and 10 to a Destroyable. An
                // EnemyBullet gets a velocity along the player's up at its own speed before Die is
                // called.
                if (hit.collider.GetComponent<Enemy>() != null)
                {

                    hit.collider.GetComponent<Enemy>().Damage(1);
                }
                else if (hit.collider.GetComponent<Boss>() != null)
                {
                    hit.collider.GetComponent<Boss>().Damage(1);
                }
                else if (hit.collider.GetComponent<DeadBoss>() != null)
                {
                    GameManager.control.bossesKilled++;
                    StartCoroutine(hit.collider.GetComponent<DeadBoss>().Die());
                }
                else if (hit.collider.GetComponent<EnemyBullet>())
                {
                    hit.collider.GetComponent<EnemyBullet>().rb.velocity = transform.rotation * Vector2.up * hit.collider.GetComponent<EnemyBullet>().speed;
                    hit.collider.GetComponent<EnemyBullet>().Die();
                }
                else if (hit.collider.GetComponent<Destroyable>() != null)
                {
                    hit.collider.GetComponent<Destroyable>().Damage(10);
                }
            }
            else
            {
                Debug.DrawRay(items[3].transform.position, curRot * Vector2.right * 2, Color.red, 1);
            }
            curRot = Quaternion.Euler(0, 0, 90 + angle * (int)transform.localScale.x);
        }
    }

    /// <summary>
    /// Only the first matching component type is handled. Items, doors, interactables and
    /// throwables switch to sprites[1]. A SoundArea starts SoundManager's UpdateSound with its clip
    /// index and moves to its mixer snapshot over 0.1 s.
    /// </summary>
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.GetComponent<Item>() != null)
        {
            Item i = collision.GetComponent<Item>();
            pickups.Add(i);
            i.GetComponent<SpriteRenderer>().sprite = i.sprites[1];
        }
        else if (collision.GetComponent<SoundArea>() != null)
        {
            SoundArea sa = collision.GetComponent<SoundArea>();
            StartCoroutine(SoundManager.sound.UpdateSound(sa.clipIndex));
            sa.snapshot.TransitionTo(.1f);
        }
        else if (collision.GetComponent<Door>() != null)
        {
            Door d = collision.GetComponent<Door>();
            d.GetComponent<SpriteRenderer>().sprite = d.sprites[1];
            openableDoor = d;
        }
        else if (collision.GetComponent<Interactable>())
        {
            Interactable i = collision.GetComponent<Interactable>();
            interactions.Add(i);
            i.GetComponent<SpriteRenderer>().sprite = i.sprites[1];
        }
        else if (collision.GetComponent<Throwable>())
        {
            throwable = collision.GetComponent<Throwable>();
            throwable.GetComponent<SpriteRenderer>().sprite = throwable.sprites[1];
        }

    }

    /// <summary>
    /// Undoes enter: entries leave their lists and sprites return to index 0, or to index 2 for a
    /// door that is open. Leaving a throwable turns its BoxCollider2D back on and clears throwable.
    /// Leaving a SoundArea does nothing.
    /// </summary>
    private void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.GetComponent<Item>() != null)
        {
            Item i = collision.GetComponent<Item>();
            pickups.Remove(i);
            i.GetComponent<SpriteRenderer>().sprite = i.sprites[0];
        }
        else if (collision.GetComponent<Door>() != null)
        {
            Door d = collision.GetComponent<Door>();
            d.GetComponent<SpriteRenderer>().sprite = d.sprites[d.open ? 2 : 0];
            openableDoor = null;
        }
        else if (collision.GetComponent<Interactable>())
        {
            Interactable i = collision.GetComponent<Interactable>();
            interactions.Remove(i);
            i.GetComponent<SpriteRenderer>().sprite = i.sprites[0];
        }
        else if (collision.GetComponent<Throwable>())
        {
            throwable = collision.GetComponent<Throwable>();
            throwable.GetComponent<SpriteRenderer>().sprite = throwable.sprites[0];
            throwable.GetComponent<BoxCollider2D>().enabled = true;
            throwable = null;
        }
    }
}
