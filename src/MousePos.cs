using UnityEngine;

public class MousePos : MonoBehaviour
{
	// A multiplier to scale the moouse position.
	public float multiplier;

	void Start()
	{
	}

	void Update()
	{
		// Sets the position of the game object to the mouse's position in the game.
		transform.position = Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x * multiplier, Input.mousePosition.y *multiplier, 1f));
	}
}
