/*
 * Holds data only: an event to raise, a list of sprites and a sound number.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class Interactable : MonoBehaviour
{
    public UnityEvent onInteract;
    public List<Sprite> sprites;
    public int sound;
}
