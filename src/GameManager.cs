using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Xml;
using System.Xml.Serialization;
using System.IO;


public class GameManager : MonoBehaviour
{
	// A public static reference to the game manager.
	public static GameManager control;

	public bool skipMenuAnimation;
	public GameObject player;
	public GameGuiManager guiManager;
	public Vector3 playerPos;

	public int health;
	public int ammo;
	public int healAmmo;
	public bool hasCandle;
	public bool hasGun;
	public bool hasMedkit;
	public bool hasBat;
	public int keys;
	public int specialKeys;
	public int bossesKilled;

	public ObjectList lists;

	// The prefabs for all the entities in each category. 
	public List<GameObject> itemPrefabs;
	public List<GameObject> enemyPrefabs;
	public List<GameObject> bossPrefabs;
	public List<GameObject> doorPrefabs;
	public List<GameObject> notePrefabs;
	public List<GameObject> throwablePrefabs;

	// The entities of each category in their instances.
	public List<Enemy> enemies;
	public List<Item> items;
	public List <Boss> bosses;
	public List<Door> doors;
	public List<Throwable> throwables;

	public bool loading;
	

	void Awake()
	{
		// This is to stop multiple of the game manager existing or making more than one load at a time.
		if (control == null)
		{
			control = this;
			DontDestroyOnLoad(gameObject);
		}
		else if (control != this)
		{
			Destroy(gameObject);
		}
	}

	public void New()
	{
		// This is declaring a start to a new game.
		skipMenuAnimation = true;
		loading = false;
		GoToScene("LEVEL 1");
	}

	public void Save()
	{
		// This is down incase anything makes the time stop. (StackOverflow advice).
		Time.timeScale = 1f;

		// Saving occurs here.
		XmlSerializer serializer = new XmlSerializer(typeof(ObjectList));
		
		// Clears the ObjectList.
		lists.items.Clear();
		// Loops though the list of item instances.
		for (int i = 0; i < items.Count; i++)
		{
			// If the instance exists.
			if (items[i] != null)
			{
				// Get the data from it, and add it to the ObjectList.
				items[i].Save();
			}
			else
			{
				// Remove it from the list, and readjust the index to ignore the instance.
				items.Remove(items[i]);
				i--;
			}
		}

		Debug.Log("Saved Item Data");

		lists.enemies.Clear();
		for (int i = 0; i < enemies.Count; i++)
		{
			if (enemies[i] != null)
			{
				enemies[i].Save();
			}
			else
			{
				enemies.Remove(enemies[i]);
				i--;
			}
		}
		Debug.Log("Saved Enemy Data");

		lists.bosses.Clear();
		for (int i = 0; i < bosses.Count; i++)
		{
			if (bosses[i] != null)
			{
				bosses[i].Save();
			}
			else
			{
				bosses.Remove(bosses[i]);
				i--;
			}
		}
		Debug.Log("Saved Boss Data");

		lists.doors.Clear();
		for (int i = 0; i < doors.Count; i++)
		{
			if (doors[i] != null)
			{
				doors[i].Save();
			}
			else
			{
				doors.Remove(doors[i]);
				i--;
			}
		}
		Debug.Log("Saved Door Data");

		lists.throwables.Clear();
		for (int i = 0; i < throwables.Count; i++)
		{
			if (throwables[i] != null)
			{
				throwables[i].Save();
			}
			else
			{
				throwables.Remove(throwables[i]);
				i--;
			}
		}
		Debug.Log("Saved Throwable Data");

		// Get the necessary data from the player instance.
		lists.player.bossesKilled = bossesKilled;
		lists.player.health = health;
		lists.player.playerX = player.transform.position.x;
		lists.player.playerY = player.transform.position.y;
		lists.player.playerZ = player.transform.position.z;
		lists.player.ammo = ammo;
		lists.player.healAmmo = healAmmo;
		lists.player.hasCandle = hasCandle;
		lists.player.hasGun = hasGun;
		lists.player.hasMedkit = hasMedkit;
		lists.player.hasBat = hasBat;
		lists.player.keys = keys;
		lists.player.scene = SceneManager.GetActiveScene().name;
		lists.player.specialKeys = specialKeys;

		Debug.Log("Saved Player Data");

		// Create the file.
		FileStream file = File.Create(Application.persistentDataPath + "/Save" + ".ken");

		// Serialize all of the data and save the file.
		serializer.Serialize(file, lists);
		file.Close();
		Debug.Log("Finished Saving Data");

		// Unpauses the game, otherwise it locks.
		PauseMenuManager.pauseMenuManager.UnPause();
	}
	public void Load()
	{
		// Stops menus being weird.
		skipMenuAnimation = true;

		// Checks if the file exists.
		if (File.Exists(Application.persistentDataPath + "/Save" + ".ken"))
		{
			// Deserialize all of the saved data and put it in a new ObjectList.
			XmlSerializer serializer = new XmlSerializer(typeof(ObjectList));
			FileStream file = File.Open(Application.persistentDataPath + "/Save" + ".ken", FileMode.Open);
			XmlReaderSettings settings = new XmlReaderSettings();
			settings.DtdProcessing = DtdProcessing.Prohibit;
			settings.XmlResolver = null;
			settings.CloseInput = true;
			ObjectList data;
			using (XmlReader reader = XmlReader.Create(file, settings))
			{
				data = (ObjectList)serializer.Deserialize(reader);
			}
			lists = data;
			file.Close();

			// Assign the data to this particular instance.
			bossesKilled = data.player.bossesKilled;
			health = data.player.health;
			keys = data.player.keys;
			specialKeys = data.player.specialKeys;
			ammo = data.player.ammo;
			healAmmo = data.player.healAmmo;
			hasCandle = data.player.hasCandle;
			hasGun = data.player.hasGun;
			hasMedkit = data.player.hasMedkit;
			hasBat = data.player.hasBat;
			playerPos = new Vector3(data.player.playerX, data.player.playerY, data.player.playerZ);

			Debug.Log("Loaded last saved game");
			loading = true;
			GoToScene(data.player.scene);
		}
		else
		{
			New();
		}
	}

	public void Quit()
	{
		Application.Quit();
	}

	public void GoToScene(string scene)
	{
		skipMenuAnimation = true;
		Time.timeScale = 1;
		Debug.Log("Going to scene: " + scene);
		SceneManager.LoadScene(scene);
	}

	// Ensures the camera has the necessary settings configured.
	private void OnLevelWasLoaded(int level)
	{
		if (level == 0)
		{
			if (skipMenuAnimation)
			{
				Camera.main.GetComponent<Animator>().SetBool("Skip", true);
			}
		}
	}


	// For if the player dies and they are reloaded back in.
	public IEnumerator Die()
	{
		Time.timeScale = 0.3f;
		yield return new WaitForSeconds(0.5f);
		Load();
	}
}
