/*
 * Adds an explosion-style push to Rigidbody2D: the force acts along the direction from the blast
 * point to the body, optionally tilted upward, and is scaled by distance.
 */
using UnityEngine;

public static class Rigidbody2DExt
{
    public static void AddExplosionForce(this Rigidbody2D rb, float explosionForce, Vector2 explosionPosition, float explosionRadius, float upwardsModifier = 0.0f, ForceMode2D mode = ForceMode2D.Force)
    {
        Vector2 dir = (rb.position - explosionPosition);
        float wearoff = dir.magnitude;

        if (upwardsModifier == 0.0f)
        {
            dir /= wearoff;
        }
        else
        {
            dir.y += upwardsModifier;
            dir.Normalize();
        }

        // Lerp clamps t to 0..1, so a body a quarter of explosionRadius away gets 75% of
        // explosionForce, and one at explosionRadius or beyond gets none.
        rb.AddForce(Mathf.Lerp(0.0f, explosionForce, (1.0f - wearoff / explosionRadius)) * dir, mode);
    }
}
