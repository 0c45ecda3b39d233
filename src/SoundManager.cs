using System.Collections;
using UnityEngine;

public class SoundManager : MonoBehaviour
{
	public static SoundManager sound;
	// The footstep clip of the area the player is in.
	public int soundIndex;

	private void Awake()
	{
		if (sound == null)
		{
			sound = this;
			DontDestroyOnLoad(gameObject);
		}
		else if (sound != this)
		{
			Destroy(gameObject);
		}
	}

	public IEnumerator UpdateSound(int index)
	{
		// Moves the footsteps to the new area's clip.
		soundIndex = index;
		yield break;
	}
}
