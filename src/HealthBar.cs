/*
 * Spawns a health sprite offset from its owner and parents it there, then each frame sets the
 * sprite's width to healthDisplay times sizeMultiplier, so 0.5 times 2 gives a width of 1.
 */
using UnityEngine;

public class HealthBar : MonoBehaviour
{
	public float healthDisplay;

	private SpriteRenderer sprite;
	public GameObject healthPrefab;
	GameObject health;
	public float sizeMultiplier = 1;
	public Vector3 offset = new Vector3(0, 2, 0);

	private void Awake()
	{
		health = Instantiate(healthPrefab, transform.position + offset, Quaternion.identity);
		sprite = health.GetComponent<SpriteRenderer>();
		health.transform.SetParent(transform);
	}

	private void Update()
	{
		Vector3 Size = sprite.size;
		Size.x = healthDisplay * sizeMultiplier; 
		sprite.size = Size;
	}
}
