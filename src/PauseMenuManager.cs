using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PauseMenuManager : MonoBehaviour
{
	// Creates a static reference to itself for ease of access from other classes.
	public static PauseMenuManager pauseMenuManager;
	public bool IsPaused = false;
	float PauseDelay;
	public GameObject PauseMenu;
	public List<GameObject> disableOnPause = new List<GameObject>();
	bool noteOpen;

	private void Awake()
	{
		pauseMenuManager = this;
		PauseDelay = Time.unscaledTime;
	}

	public void Pause()
	{
		// Shows the pause menu.
		PauseMenu.SetActive(true);

		// Check if the note is open globally.
		if (disableOnPause[6].activeInHierarchy == true)
		{
			noteOpen = true;
		}

		// Disables the appropriate game objects that should be disabled.
		for (int i = 0; i < disableOnPause.Count; i++)
		{
			disableOnPause[i].SetActive(false);
		}

		IsPaused = true;
		Debug.Log("Player has paused the game");
		Time.timeScale = 0;
	}

	public void UnPause()
	{
		Time.timeScale = 1;

		// Hides the pause menu.
		PauseMenu.SetActive(false);

		
		if (noteOpen == false)
		{
			// Reset the game UI if the note is closed.
			for (int i = 0; i < disableOnPause.Count; i++)
			{
				disableOnPause[i].SetActive(true);
				disableOnPause[6].SetActive(false);
			}
		}
		else
		{
			disableOnPause[6].SetActive(true);
			Time.timeScale = 0;
		}
		noteOpen = false;

		IsPaused = false;
		Debug.Log("Player has unpaused the game");
	}

	public void MainMenu()
	{
		Time.timeScale = 1;
		Cursor.lockState = CursorLockMode.None;
		Cursor.visible = true;
		GameManager.control.GoToScene("MainMenu");
	}


	void Update()
	{
		// Overrides the buttton so it doesnt conflict with pressing buttons and pausing at the same time.
		if (IsPaused == false && Input.GetButtonDown("Cancel") && Time.unscaledTime > PauseDelay + 0.01)
		{
			PauseDelay = Time.unscaledTime;
			Pause();
		}

		if (IsPaused == true && Input.GetButtonDown("Cancel") && Time.unscaledTime > PauseDelay + 0.01)
		{
			PauseDelay = Time.unscaledTime;
			UnPause();
		}
	}

	public void Save()
	{
		Debug.Log("Started save from Pause Menu.");
		GameManager.control.Save();
	}

	public void GoToScene(string scene)
	{
		GameManager.control.GoToScene(scene);
	}
}
