/*
 * Rebuilds a level from the saved data in GameManager when a load is pending. Start runs LoadScene
 * only while GameManager.control.loading is set. LoadScene destroys every child of this object,
 * then walks the item, enemy, boss, door and throwable lists in that order. For each entry it
 * instantiates the prefab at the entry's id, restores its transform and state, and parents it
 * here. Clearing the loading flag at the end stops any later loader from rebuilding again.
 */
using UnityEngine;

public class EnvironmentLoader : MonoBehaviour
{
	private void Start()
	{
		if (GameManager.control.loading)
		{
			LoadScene();
		}
	}

	public void ResetScene()
	{
		//Resets the scene to be ready for loading in everything.
		for (int i = 0; i < transform.childCount; i++)
		{
			// Unity's Destroy is deferred to the end of the frame, so childCount stays fixed
			// during the loop and every existing child is removed.
			Destroy(transform.GetChild(i).gameObject);
		}
	}

	public void LoadScene()
	{
		ResetScene();

		// working is cleared as each entry starts and set again once the entry is parented; an
		// entry that finds it still false logs an error naming the category.
		bool working = true;
		// Loops through the data in the ObjectList to instantiate things and assign the data.
		foreach (ItemData item in GameManager.control.lists.items)
		{
			if (!working)
			{
				Debug.LogError("ERROR WHEN LOADING ITEM DATA");
			}
			working = false;

			GameObject NewItem;
			// A non-null title marks a saved note, so id indexes notePrefabs instead of
			// itemPrefabs; the same test later copies title and body onto the Note.
			if (item.title != null)
			{
				// The path is goofy in the prefab list, so this is necessary to avoid doing that.
				NewItem = Instantiate(GameManager.control.notePrefabs[item.id]);
			}
			else
			{
				NewItem = Instantiate(GameManager.control.itemPrefabs[item.id]);
			}

			NewItem.transform.position = new Vector3(item.posX, item.posY, item.posZ);
			// Rotation is rebuilt from the four raw quaternion components that Item.Save stores.
			NewItem.transform.rotation = new Quaternion(item.rotX, item.rotY, item.rotZ, item.rotW);
			NewItem.GetComponent<Item>().name = item.name;
			if (item.title != null)
			{
				NewItem.GetComponent<Note>().title = item.title;
				NewItem.GetComponent<Note>().body = item.body;
			}

			NewItem.transform.SetParent(transform);
			working = true;
		}
		Debug.Log("Loaded Items");


		foreach (EnemyData enemy in GameManager.control.lists.enemies)
		{
			if (!working)
			{
				Debug.LogError("ERROR WHEN LOADING ENEMY DATA");
			}
			working = false;

			GameObject NewEnemy = Instantiate(GameManager.control.enemyPrefabs[enemy.id]);
			NewEnemy.GetComponent<Enemy>().health = enemy.health;
			// dirX sets the horizontal facing: -1 gives scale x -1, which mirrors the enemy, while
			// y stays fixed at 1.
			NewEnemy.transform.localScale = new Vector2(enemy.dirX, 1);
			NewEnemy.transform.position = new Vector3(enemy.posX, enemy.posY, enemy.posZ);
			NewEnemy.transform.rotation = new Quaternion(enemy.rotX, enemy.rotY, enemy.rotZ, enemy.rotW);
			NewEnemy.transform.SetParent(transform);
			working = true;
		}
		Debug.Log("Loaded Enemies");


		foreach (BossData boss in GameManager.control.lists.bosses)
		{
			if (!working)
			{
				Debug.LogError("ERROR WHEN LOADING BOSS DATA");
			}
			working = false;

			GameObject NewBoss = Instantiate(GameManager.control.bossPrefabs[boss.id]);
			NewBoss.GetComponent<Boss>().health = boss.health;
			NewBoss.transform.position = new Vector3(boss.posX, boss.posY, boss.posZ);
			NewBoss.transform.rotation = new Quaternion(boss.rotX, boss.rotY, boss.rotZ, boss.rotW);
			NewBoss.transform.SetParent(transform);
			working = true;
		}
		Debug.Log("Loaded Bosses");


		foreach (DoorData door in GameManager.control.lists.doors)
		{
			if (!working)
			{
				Debug.LogError("ERROR WHEN LOADING DOOR DATA");
			}
			working = false;

			GameObject NewDoor = Instantiate(GameManager.control.doorPrefabs[door.id]);
			// open is copied only when it is true, so a saved false keeps the prefab's own value.
			if (door.open)
			{
				NewDoor.GetComponent<Door>().open = door.open;
			}
			NewDoor.GetComponent<Door>().locked = door.locked;
			NewDoor.GetComponent<Door>().disabled = door.disabled;
			NewDoor.GetComponent<Door>().special = door.special;
			NewDoor.transform.position = new Vector3(door.posX, door.posY, door.posZ);
			NewDoor.transform.rotation = new Quaternion(door.rotX, door.rotY, door.rotZ, door.rotW);
			NewDoor.transform.SetParent(transform);
			working = true;
		}
		Debug.Log("Loaded Doors");


		foreach (ThrowableData throwable in GameManager.control.lists.throwables)
		{
			if (!working)
			{
				Debug.LogError("ERROR WHEN LOADING THROWABLE DATA");
			}
			working = false;

			GameObject NewThrowable = Instantiate(GameManager.control.throwablePrefabs[throwable.id]);
			NewThrowable.transform.position = new Vector3(throwable.posX, throwable.posY, throwable.posZ);
			NewThrowable.transform.rotation = new Quaternion(throwable.rotX, throwable.rotY, throwable.rotZ, throwable.rotW);
			NewThrowable.transform.SetParent(transform);
			working = true;
		}
		Debug.Log("Loaded Throwables");


		GameManager.control.loading = false;
	}
}
