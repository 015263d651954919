using UnityEngine;

public class CiviDataModel : MonoBehaviour {

	// --Human Stats & attributes-- //
	private float humanSpeed = 5f;

	[SerializeField]
	private Vector2 humanRangeIdle = new Vector2 (0.5f, 1.5f);

	[SerializeField]
	private Vector2 humanRangeMovement = new Vector2 (1f, 5f);

	// Human destruction
	[SerializeField]
	float maxDeathHeight;

	// Human positioning
	private bool humanRightPos; // true if this human is located on the right side of the scene; otherwise, it is located on the left side

	// Human Flags
	[SerializeField]
	private bool abducted;
	
	private bool falling;

	private bool saved;

	[SerializeField]
	private int timesAbducted;

	[SerializeField]
	private int timesSaved;

	private bool isDeadlyDrop; 

	[SerializeField]
	private int civiPoints = 15;

	void Awake() {
		// Picks a side at random with even odds, once per instance.
		humanRightPos = Random.value < 0.5;
	}

	public float CalculateRandomTimeFromRange(Vector2 times) {

		float time = Random.Range (times.x, times.y);
		return time;
	}

	public float Speed{

		get{ return humanSpeed;}

		set{
			// Rejects values at or below -1 and keeps the old speed; values between -1 and 0 are
			// still accepted.
			if(value > -1f){
				humanSpeed = value;
			}
		}
	}

	public Vector2 RangeMoving{

		get{ return humanRangeMovement;}

		set{
			// Both ends must be above -1; nothing checks that x does not exceed y.
			if(value.x > -1f && value.y > -1f){
				humanRangeMovement = value;
			}
		}
	}

	public Vector2 RangeIdle{

		get{ return humanRangeIdle;}

		set{
			if(value.x > -1f && value.y > -1f){
				humanRangeIdle = value;
			}
		}
	}

	public float DeathHight{

		get{ return maxDeathHeight;}

		set{maxDeathHeight = value;}
	}

	public bool IsRightPosition{

		get{ return humanRightPos; }
		set{
			if (value != humanRightPos){ //if the value has changed
				// modify the value of the right position
				humanRightPos = value;
			}
		}

	}

	public bool Abducted{
		get{ return abducted; }
		set{
			if (value != abducted){ //if the value has changed
				// modify the value of the abducted flag
				abducted = value;

				// Counts only changes from false to true, so setting it true again does not count
				// twice.
				if(value == true){
					timesAbducted++;
				}

			}
		}

	}

	public bool Saved{
		get{ return saved; }
		set{
			if (value != saved){ //if the value has changed
				saved = value;
				// Each save counts once per change from false to true, and the GameManager total
				// goes up only when an instance exists.
				if (value == true) {
					timesSaved++;

					// Add singleton instance to count Humans Saved
					if (GameManager.instance != null) {
						GameManager.instance.CountHumansSaved (1);
					}
				}
			}
		}

	}

	public bool DeadlyDrop{
		get{ return isDeadlyDrop;}
		set{
			if (value != isDeadlyDrop){
				isDeadlyDrop = value;
			}
		}
	}

	public bool Falling{

		get{ return falling; }
		set{
			if (value != falling){ //if the value has changed
				falling = value; // set the falling flag property
			}
		}

	}

	public int TimesSavedCounter{
		get{ return timesSaved; }
	}

	public int TimesAbductedCounter{
		get{ return timesAbducted; }
	}

		public int CiviPoints{
			get{ return civiPoints;}
			set{
				if(value != civiPoints){
					civiPoints = value;
				}
			}
		}

}
