/*
 * Gives a breakable object health. At zero it empties its health bar, triggers the Explode
 * animation and turns off its colliders; if explosive, it also damages everything on layerMask
 * within 5 units. Explode pushes nearby rigidbodies, and Destroy removes the object.
 */
using UnityEngine;

[RequireComponent(typeof(HealthBar))]
public class Destroyable : MonoBehaviour
{
    public int health;
    public bool explosive;

    public LayerMask layerMask;

    public void Damage(int damage)
    {
        health -= damage;

        if (health <= 0)
        {
            GetComponent<HealthBar>().healthDisplay = 0;
            GetComponent<Animator>().SetTrigger("Explode");

            // Disabling the colliders first keeps the dying object out of later raycasts and
            // overlaps, including its own blast check.
            Collider2D[] colliders = GetComponents<Collider2D>();

            foreach (Collider2D collider in colliders)
            {
                collider.enabled = false;
            }

            if (explosive)
            {
                Collider2D[] hits =Physics2D.OverlapCircleAll(transform.position, 5, layerMask);

                foreach (Collider2D hit in hits)
                {
                    // Each hit takes only one kind of damage, checked in order: player 20, enemy
                    // 50, other breakables 50. Hitting another explosive breakable can set off a
                    // chain of explosions.
                    if (hit.GetComponent<Player2D>() != null) hit.GetComponent<Player2D>().Damage(20);
                    else if (hit.GetComponent<Enemy>() != null) hit.GetComponent<Enemy>().Damage(50);
                    else if (hit.GetComponent<Destroyable>() != null && hit != GetComponent<Collider2D>()) hit.GetComponent<Destroyable>().Damage(50);
                }
            }
        }
        else
        {
            // The bar treats 100 health as full, so 60 health shows 0.6.
            GetComponent<HealthBar>().healthDisplay = health * 0.01f;
        }
    }

    public void Destroy()
    {
        Destroy(gameObject);
    }

    public void Explode()
    {
        // Only objects with a Rigidbody2D within 20 units are pushed, from a point 2 units to the
        // left of this object.
        Collider2D[] hits = Physics2D.OverlapCircleAll(transform.position, 20f, layerMask);

        foreach (Collider2D hit in hits)
        {
            if (hit.GetComponent<Rigidbody2D>() != null)
            {
                hit.GetComponent<Rigidbody2D>().AddExplosionForce(1000f, transform.position + new Vector3(-2, 0, 0), 50f);
                Debug.Log("Added explosion force to " + hit.name);
            }
        }
    }
}
