/*
 * Holds the player's tunable settings and runtime flags, exposed through properties and Get/Set
 * methods that PlayerStateMachine and MegaBlast read and write. Apart from caching the Rigidbody2D
 * in Awake, it runs no logic of its own.
 */
using UnityEngine;

[RequireComponent(typeof(PlayerStateMachine))]
public class PlayerDataModel : MonoBehaviour {
	//players movement speed
	[SerializeField] float moveSpeed = 30;
	//players alternative shot
	[SerializeField] bool triShot;
	//players ram state
	[SerializeField] bool ram = false;
	//players dead state
	bool playerIsDead;
	//players ram speed
	[SerializeField] float ramSpeed = 3;
	//players ram time
	[SerializeField] float ramTime = 0.35f;
	//players key tri shot time
	[SerializeField] float triShotTime = 5;
	//players respawn time
	[SerializeField] float timeBeforeRespawn = 2;
	/// <summary>
	/// Seconds of immortality after a respawn; PlayerStateMachine counts against this value through
	/// TimeBeforeMortal.
	/// </summary>
	[SerializeField] float timeImmortality = 3;
	/// <summary>
	/// Set on respawn and held on by an active MegaBlast; PlayerStateMachine clears it once its
	/// timer reaches TimeBeforeMortal.
	/// </summary>
	bool isImmortal;

	//partner component
	[SerializeField] bool isPartners = false;

	//score counter
	[SerializeField] int playerScore = 0;
	//skill points counter
	[SerializeField] int skillPoints = 0;

	//left and right players ram direction
	[SerializeField] bool right = true;
	/// <summary>
	/// Ram direction pair. MoveState sets them together from horizontal input, and zero input keeps
	/// the last direction. RamState moves by whichever one is true.
	/// </summary>
	[SerializeField] bool left = false;

    //player physics
    Rigidbody2D body2D;

	void Awake(){
		// Body2D is null when no Rigidbody2D is attached; movement and respawn in
		// PlayerStateMachine work through it.
		body2D = this.gameObject.GetComponent<Rigidbody2D> ();
	}

	void Update(){
	}

	public float TimeBeforeRespawn{
		get{
			return timeBeforeRespawn;
		}
	}
	public float TimeBeforeMortal
	{
		get{
			return timeImmortality;
		}
	}
	public bool IsImmortal
	{
		get{
			return this.isImmortal;
		}
		set{
			if (value != this.isImmortal) {
				this.isImmortal = value;
			}
		}
	}

	public bool IsPartners
	{
		get{
			return this.isPartners;
		}
		set{
			if (value != this.isPartners) {
				this.isPartners = value;
			}
		}
	}

	public Rigidbody2D Body2D
	{
		get{ 
			return this.body2D; 
		}
		set{
			this.body2D = value;
		}
	}

	public int PlayerScore
	{
		get{ 
			return this.playerScore; 
		}
		set{
			if (value != this.playerScore) {
				this.playerScore = value;
			}
		}
	}

	public int Skillpoints
	{
		get{ 
			return this.skillPoints; 
		}
		set{
			if (value != this.skillPoints) {
				this.skillPoints = value;
			}
		}
	}

	public float GetPlayerMoveSpeed() {
		return moveSpeed;
	}

	public bool GetPlayerDead() {
		return playerIsDead;
	}

	public bool GetTriShot() {
		return triShot;
	}

	public bool GetRam() {
		return ram;
	}

	public float GetRamSpeed() {
		return ramSpeed;
	}

	public float GetRamTime() {
		return ramTime;
	}

	public bool GetRight() {
		return right;
	}

	public bool GetLeft() {
		return left;
	}
		
	public float GetTriShotTime() {
		return triShotTime;
	}


	public void SetPlayerDead(bool newDead) {
		playerIsDead = newDead;
	}

	public void SetTriShot(bool newTri) {
		triShot = newTri;
	}

	public void SetRam(bool newRam) {
		ram = newRam;
	}

	public void SetRamSpeed(float newSpeed) {
		ramSpeed = newSpeed;
	}

	public void SetRamTime(float newTime) {
		ramTime = newTime;
	}

	public void SetRight(bool newRight) {
		right = newRight;
	}
	public void SetLeft(bool newLeft) {
		left = newLeft;
	}

	public void SetTriShotTime(float newTime) {
		triShotTime = newTime;
	}
}
