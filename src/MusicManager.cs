using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MusicManager : MonoBehaviour
{
	public static MusicManager music;
	private AudioSource audioSource;
	public List<AudioClip> tracks = new List<AudioClip>();

	private void Awake()
	{
		if (music == null)
		{
			music = this;
			DontDestroyOnLoad(gameObject);
		}
		else if (music != this)
		{
			Destroy(gameObject);
			return;
		}
		audioSource = gameObject.GetComponent<AudioSource>();
	}

	void Start()
	{
		if (tracks.Count > 0)
		{
			ChooseSong();
		}
	}

	void Update()
	{

	}

	private void ChooseSong() // Picks a random song from a list, plays it, then waits for the clip to finish to choose the next one.
	{
		audioSource.clip = tracks[Random.Range(0, tracks.Count)];
		audioSource.Play();
		StartCoroutine(Song());
	}

	private IEnumerator Song()
	{
		yield return new WaitForSeconds(audioSource.clip.length);
		ChooseSong();
	}
}
