using UnityEngine;

public static class Rigidbody2DExtensions
{
    // Unity has AddExplosionForce only for the 3D Rigidbody. This pushes the body away from the
    // position, with a force that falls to nothing at the radius.
    public static void AddExplosionForce(this Rigidbody2D body, float explosionForce, Vector2 explosionPosition, float explosionRadius)
    {
        Vector2 away = (Vector2)body.transform.position - explosionPosition;
        float falloff = 1 - away.magnitude / explosionRadius;

        if (falloff > 0)
        {
            body.AddForce(away.normalized * explosionForce * falloff);
        }
    }
}
