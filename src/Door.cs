/*
 * Controls a door that opens when Open is called, using up a normal or special key if it is
 * locked, and plays one of three clips for opened, refused and disabled. An open door has its
 * colliders off, the dark overlay hidden and sprites[2] shown on the background layer. Start
 * applies that look to doors that begin open, and Save appends the door's flags and pose to the
 * game manager's door list.
 */
using UnityEngine;
using System.Collections.Generic;

[RequireComponent(typeof(AudioSource))]
public class Door : MonoBehaviour
{
    AudioSource audio;
    public GameObject dark;
    public List<Sprite> sprites;

    public bool disabled;
    public bool locked;
    public bool special;
    public bool open;

    public int id;
    DoorData data = new DoorData();

    public List<AudioClip> sounds;

    void Start()
    {
        GameManager.control.doors.Add(this);

        // A closed door shows the dark overlay. A door that starts open gets the open look without
        // any sound or key handling.
        if (!open)
        {
            dark.SetActive(true);
        }
        else
        {
            Collider2D[] colliders = GetComponents<Collider2D>();

            foreach (Collider2D collider in colliders)
            {
                collider.enabled = false;
            }

            GetComponent<SpriteRenderer>().sortingLayerName = "Background";
            GetComponent<SpriteRenderer>().sprite = sprites[2];
        }

        audio = GetComponent<AudioSource>();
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

        data.disabled = disabled;
        data.locked = locked;
        data.special = special;
        data.open = open;

        GameManager.control.lists.doors.Add(data);
    }

    public void Open()
    {
        if (!disabled)
        {
            // A special door needs a special key and a normal door needs a normal key. Unlocked
            // doors open freely and use no key. The locked flag stays set after the door opens.
            if (!locked || (GameManager.control.keys > 0 && !special) || (GameManager.control.specialKeys > 0 && special))
            {
                if (locked)
                {
                    if (special)
                    {
                        GameManager.control.specialKeys--;
                    }
                    else
                    {
                        GameManager.control.keys--;
                    }
                }

                // sounds must hold at least three clips: 0 for opening, 1 for a missing key, 2 for
                // a disabled door. Pitch varies a little each time.
                audio.clip = sounds[0];
                audio.pitch = Random.Range(0.8f, 1.2f);
                audio.Play();

                Collider2D[] colliders = GetComponents<Collider2D>();

                foreach (Collider2D collider in colliders)
                {
                    collider.enabled = false;
                }

                dark.SetActive(false);
                GetComponent<SpriteRenderer>().sortingLayerName = "Background";
                GetComponent<SpriteRenderer>().sprite = sprites[2];
                open = true;
            }
            else
            {
               audio.clip = sounds[1];
                audio.pitch = Random.Range(0.9f, 1.1f); 
                audio.Play();
            }
        }
        else
        {
            audio.clip = sounds[2];
            audio.pitch = Random.Range(0.9f, 1.1f);
            audio.Play();
        }
    }
}
