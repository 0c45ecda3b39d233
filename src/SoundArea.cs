using UnityEngine;
using UnityEngine.Audio;

public class SoundArea : MonoBehaviour
{
    public int clipIndex;
    public AudioMixerSnapshot snapshot;
}
