/*
 * A pickup that, besides the base hide-and-destroy on touching the Player, switches on the
 * MegaBlast found by the object name m_prefabName.
 */
using UnityEngine;

public class PickupMegaBlast : Pickup {
	public string m_prefabName = "MegaBlast";

	////////////////////////////////////////////
	//AWAKE COMPONENTS//
	//////////////////////////////////////////
	protected override void Awake()
	{
		base.Awake ();
	}

	////////////////////////////
	// Detect if collided with Gameobject
	///////////////////////////
	protected override void OnTriggerEnter2D(Collider2D coll)
	{
		base.OnTriggerEnter2D (coll);
		if (coll.tag == "Player") {
			CallMegaBlast ();
		}
	}

	////////////////////////////
	// FUNCTIONS //
	///////////////////////////
	private void CallMegaBlast()
	{
		// GameObject.Find returns only active objects. MegaBlast hides itself by disabling its
		// renderer and collider rather than the object, so it stays findable.
		if (GameObject.Find(m_prefabName) != null) {
			MegaBlast script = GameObject.Find (m_prefabName).GetComponent<MegaBlast> ();
			if (!script.IsActive) {
				script.IsActive = true;
			}
		}
	}
}
