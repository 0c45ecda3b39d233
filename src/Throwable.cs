using System.Collections.Generic;
using UnityEngine;

public class Throwable : MonoBehaviour
{
	public int id;
	public List<Sprite> sprites;
	private ThrowableData data = new ThrowableData();

	private void Start()
	{
		// Passes an instance of itself to the gamemanager.
		GameManager.control.throwables.Add(this);
	}

	public void Save()
	{
		// Gets the position and rotation, and its ID.
		data.posX = transform.position.x;
		data.posY = transform.position.y;
		data.posZ = transform.position.z;

		data.rotX = transform.rotation.x;
		data.rotY = transform.rotation.y;
		data.rotZ = transform.rotation.z;
		data.rotW = transform.rotation.w;

		data.id = id;

		// Passes this data to the ObjectList to be serialized later.
		GameManager.control.lists.throwables.Add(data);
	}
}
