/*
 * Marks an object that heals a boss it touches by amount and holds the two beams drawn to that
 * boss.
 */
using UnityEngine;

public class BossHealer : MonoBehaviour
{
    public LineRenderer laser;
    public LineRenderer laser1;
    public int amount = 1;
}
