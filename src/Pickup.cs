/*
 * Base for collectables: on contact with an object tagged Player, it hides its sprite, disables
 * its circle collider so it cannot trigger again, and is destroyed two seconds later. A time-based
 * pickup also schedules its own destruction after m_timeDuration.
 */
using UnityEngine;

public class Pickup : MonoBehaviour {
	public bool m_isTimeBased;
	public int m_value = 1;
	public float m_timeDuration = 10f;

	////////////////////////////
	// Awaking Components
	///////////////////////////
	protected virtual void Awake()
	{
		
	}

	////////////////////////////
	// Update is called once per frame
	///////////////////////////
	void Update () {
		if (m_isTimeBased) {
			Destroy (this.gameObject, m_timeDuration);
			// Clearing the flag keeps the destroy from being scheduled again every frame.
			m_isTimeBased = false;
		}
	}

	////////////////////////////
	// Detect if collided with Gameobject
	///////////////////////////
	protected virtual void OnTriggerEnter2D(Collider2D coll)
	{
		if (coll.tag == "Player") {
			StartDestroy ();
		}
	}

	////////////////////////////
	// FUNCTIONS //
	///////////////////////////
	private void StartDestroy()
	{
		this.gameObject.GetComponent<SpriteRenderer> ().enabled = false;
		this.gameObject.GetComponent<CircleCollider2D> ().enabled = false;
		Destroy(this.gameObject, 2f);
	}
}
