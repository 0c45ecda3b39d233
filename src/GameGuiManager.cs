using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GameGuiManager : MonoBehaviour
{
	public Text keysText;
	public Text specialKeysText;
	public Image health;
	public Text ammoText;
	public Text medkitText;
	public GameObject note;
	public Text noteTitleText;
	public Text noteBodyText;
	public List<GameObject> hideOnNoteOpen;

	private void Start()
	{
		// Passes itself to the GameManager to be easily findable.
		GameManager.control.guiManager = this;
	}

	private void UpdateAmmo()
	{
		// Sets the text the correct values from GameManager
		ammoText.text = "x " + GameManager.control.ammo;
		medkitText.text = "x " + GameManager.control.healAmmo;
	}

	private void UpdateKeys()
	{
		// Sets the text the correct values from GameManager
		keysText.text = "x " + GameManager.control.keys;
		specialKeysText.text = "x " + GameManager.control.specialKeys;
	}

	private void UpdateHealth()
	{
		// Sets the image the correct values from GameManager
		health.fillAmount = GameManager.control.health * 0.01f;

		// Lerps the Colour between red and green.
		Color Col = health.color;
		Col.g = GameManager.control.health * 0.01f;
		Col.r = 1 - GameManager.control.health * 0.01f;
		health.color = Col;
	}

	public void OpenNote(string title, string body)
	{
		for (int i = 0; i < hideOnNoteOpen.Count; i++)
		{
			hideOnNoteOpen[i].SetActive(false);
		}

		note.SetActive(true);
		noteTitleText.text = title;
		noteBodyText.text = body;
		Time.timeScale = 0;
	}
	public void CloseNote()
	{
		for (int i = 0; i < hideOnNoteOpen.Count; i++)
		{
			hideOnNoteOpen[i].SetActive(true);
		}

		note.SetActive(false);
		Time.timeScale = 1;
	}

	void Update()
	{
		UpdateAmmo();
		UpdateKeys();
		UpdateHealth();
	}
}
