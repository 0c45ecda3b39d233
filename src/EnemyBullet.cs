using UnityEngine;

public class EnemyBullet : MonoBehaviour
{
	public Rigidbody2D rb;
	public float height;
	public float speed;
	public int damage;
	
	bool fire;
	public LayerMask layerMask;
	bool hasHit;

	private void Awake()
	{
		rb = GetComponent<Rigidbody2D>();
	}

	void Start()
	{
		//Launches the bullet straight up when spawned.
		rb.velocity = new Vector3(rb.velocity.x, rb.velocity.y +height);
	}

	void Update()
	{
		if (!fire)
		{
			if (rb.velocity.y < 0.5)
			{
				float AngleRad = Mathf.Atan2(GameManager.control.player.transform.position.y + 2  - gameObject.transform.position.y, GameManager.control.player.transform.position.x - gameObject.transform.position.x);
				float angle = Mathf.Rad2Deg * AngleRad;
				transform.rotation = Quaternion.Euler(0, 0, angle - 90);

				fire = true;
			}

		}
		else
		{
			//Fires toward the player once it starts moving downwards.
			if (rb.velocity.magnitude < 10 * speed)
			{
				rb.velocity = transform.rotation * Vector2.up * speed;
			}

			//Goes forward to detect if its about to hit anything, in the layermask places.
			RaycastHit2D hit2d = Physics2D.Raycast(transform.position, transform.rotation * Vector2.up , 0.5f, layerMask);
			if (hit2d.collider != null)
			{
				if (hit2d.collider.tag == "Player" && !hasHit)
				{
					hit2d.collider.GetComponent<Player2D>().Damage(damage);
					Die();
					hasHit = true;
				}
				else
				{
					Die();
				}
			}
			
			//Draws the direction of the raycast.
			Debug.DrawLine( transform.position,transform.position + transform.rotation * Vector2.up * 0.5f);
		}
	}
	
	public void Die()
	{
		GetComponent<Animator>().SetTrigger("Die");
	}
	
	public void Destroy()
	{
		Destroy(gameObject);
	}
}
