/*
 * Stores a note's title and body, which saves copy out and load restores.
 */
using UnityEngine;

public class Note : MonoBehaviour
{
    public string title;
    [Multiline]
    public string body;
}
