using System.Collections.Generic;
using UnityEngine;

public class Item : MonoBehaviour
{
	public int id;
	public List<Sprite> sprites;
	private ItemData data = new ItemData();
	public string name;
	public int sound;

	private void Start()
	{
		// Passes an instance of itself to the gamemanager.
		GameManager.control.items.Add(this);
		// Displays its sprite.
		GetComponent<SpriteRenderer>().sprite = sprites[0];
	}

	public void Save()
	{
		// If it is a note facility, it gets the information associated with the note (title and body)
		if (GetComponent<Note>() != null)
		{
			data.title = GetComponent<Note>().title;
			data.body = GetComponent<Note>().body;
		}

		// Gets the position and rotation. Its ID, and name.
		data.posX = transform.position.x;
		data.posY = transform.position.y;
		data.posZ = transform.position.z;

		data.rotX = transform.rotation.x;
		data.rotY = transform.rotation.y;
		data.rotZ = transform.rotation.z;
		data.rotW = transform.rotation.w;

		data.id = id;
		data.name = name;

		// Passes this data to the ObjectList to be serialized later.
		GameManager.control.lists.items.Add(data);
	}
}
