/*
 * Defines plain data records that GameManager serializes to XML on save and reads back on load.
 * There is one record type for the player and one for each saved entity category, and ObjectList
 * bundles them. EnvironmentLoader turns each entity record back into a scene object.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class PlayerData
{
	public int health;
	public float playerX;
	public float playerY;
	public float playerZ;
	public int keys;
	public int specialKeys;
	public int ammo;
	public int healAmmo;
	public bool hasCandle;
	public bool hasGun;
	public bool hasMedkit;
	public bool hasBat;
	public int bossesKilled;
	/// <summary>
	/// Name of the scene that was active when saving; Load returns to it.
	/// </summary>
	public string scene;
}

[System.Serializable]
public class ItemData
{
	/// <summary>
	/// Each record keeps a position and the four quaternion components, and id indexes the matching
	/// prefab list in GameManager.
	/// </summary>
	public float posX;
	public float posY;
	public float posZ;
	public float rotX;
	public float rotY;
	public float rotZ;
	public float rotW;
	/// <summary>
	/// A non-null title marks the item as a note when loading.
	/// </summary>
	public string title;
	public string body;
	public int id;
	public string name;

}

[System.Serializable]
public class EnemyData
{
	public float dirX;
	public float dirY;
	public float posX;
	public float posY;
	public float posZ;
	public float rotX;
	public float rotY;
	public float rotZ;
	public float rotW;
	public int health;
	public int id;
}

[System.Serializable]
public class BossData
{
	public float posX;
	public float posY;
	public float posZ;
	public float rotX;
	public float rotY;
	public float rotZ;
	public float rotW;
	public int health;
	public int id;
}

[System.Serializable]
public class DoorData
{
	public float posX;
	public float posY;
	public float posZ;
	public float rotX;
	public float rotY;
	public float rotZ;
	public float rotW;
	public bool open;
	public bool locked;
	public bool disabled;
	public bool special;
	public int id;
}

[System.Serializable]
public class ThrowableData
{
	public float posX;
	public float posY;
	public float posZ;
	public float rotX;
	public float rotY;
	public float rotZ;
	public float rotW;
	public int id;
}




[System.Serializable]
public class ObjectList
{
	// This creates lists of the data structures that are saved each time.
	public List<EnemyData> enemies;
	/// <summary>
	/// None of these lists are created here; Save clears them before filling them, so they must
	/// already exist.
	/// </summary>
	public List<BossData> bosses;
	public List<ItemData> items;
	public List<DoorData> doors;
	public List<ThrowableData> throwables;

	public PlayerData player;
}
