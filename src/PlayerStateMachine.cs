/*
 * Drives the player through a small state machine: a dictionary maps each state to a handler, and
 * Update runs the current handler. Update then ticks the immortality, ram, tri-shot and
 * shooting-cooldown timers and refreshes the score and skill-point text. Handlers only change
 * curState, so a switch takes effect on the next frame. Gameplay flags live in PlayerDataModel and
 * are read and written through its accessors. Trigger contacts decide death; DeathState pauses
 * time and starts a coroutine that waits in real time, respawns the player and grants temporary
 * immortality shown as half alpha.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

[RequireComponent(typeof(Shooting))]
[RequireComponent(typeof(PlayerDataModel))]
public class PlayerStateMachine : MonoBehaviour {
	enum PlayerStates {IDLE, MOVE, SHOOT, DEATH, RAM}
	[SerializeField] float timerRam;
	[SerializeField] float timerTriShot;


	/// <summary>
	/// Start registers all five states, so after Start every curState value has a handler.
	/// </summary>
	Dictionary<PlayerStates, System.Action> fsm = new Dictionary<PlayerStates, System.Action>();
	[SerializeField] PlayerStates curState;

	//player datamodel component
	PlayerDataModel thePlayer;
	//civilian datamodel component
	CiviDataModel civilian;
	//shooting camponent
	Shooting shooting;

    //partner component
    Partners partners;
	//skillController variable
	SkillController skillController;

	//score information
	Text scoreboard;
	/// <summary>
	/// Local copies refreshed from PlayerDataModel each frame by ScoreKeeper and SkillPointKeeper.
	/// </summary>
	int score;

	//skill point information
	public Text skillPointsCounter;
	int skillPoints;

	//player spawn point
	Transform PlayerSpawnPoint;

    //vertical and horizontal direction parameters - Necessary for other scripts
    float hozMagnitude;
    float hozDirection;
    float vertMagnitude;
    float vertDirection;

    //weapon game object variable
    GameObject weaponSprite;

	//necessary for shooting
    float shootingCooldown;

	//immortality timer
	float immortalTimer;

	//skill point gaining information
	int baseSkillLimit = 50;
	int skillLimitOffset = 75;

	#region Before Looping
	// Use this for initialization
	void Start () {
        // Each of these objects is looked up by name and must exist and be active when Start runs.
        // If one is missing, the GetComponent calls that follow throw.
        weaponSprite = GameObject.Find("WeaponSprite");
		PlayerSpawnPoint = GameObject.Find("PlayerSpawnPoint").GetComponent<Transform>();
		thePlayer = this.gameObject.GetComponent<PlayerDataModel> ();
		civilian = GameObject.Find("Civilian").GetComponent<CiviDataModel>();
		shooting = this.gameObject.GetComponent<Shooting> ();
        partners = this.gameObject.GetComponent<Partners>();
		skillController = GameObject.Find ("Canvas").GetComponent<SkillController> ();
		scoreboard = GameObject.Find ("ScoreBoard").GetComponent<Text> ();
        score = thePlayer.PlayerScore;
		skillPoints = thePlayer.Skillpoints;

        fsm.Add (PlayerStates.IDLE, IdleState);
        fsm.Add (PlayerStates.MOVE, MoveState);
        fsm.Add (PlayerStates.SHOOT, ShootState);
        fsm.Add (PlayerStates.DEATH, DeathState);
        fsm.Add(PlayerStates.RAM, RamState);
		// Play begins in IDLE, which only reads input and changes state.
		SetState (PlayerStates.IDLE);
	}
	#endregion

	#region Update & FSMs
	// Update is called once per frame
	void Update () {
		//check for state
		//run the current state function
		if (fsm [curState] != null) {
			fsm [curState] ();
		}//or come back to IDLE state
		else {
			SetState (PlayerStates.IDLE);
		}

		//player immortality control
		if (thePlayer.IsImmortal) {
			// This uses scaled time, so it does not advance while DeathState has timeScale at 0.
			immortalTimer += Time.deltaTime;
			if (immortalTimer >= thePlayer.TimeBeforeMortal) {
				// Undoes the half alpha set at respawn.
				SetRendererAlpha (1f);
				thePlayer.IsImmortal = false;
				immortalTimer = 0f;
			}
		}


        // The cooldown keeps growing until ShootState fires and resets it to 0.
        shootingCooldown += Time.deltaTime;

		if (thePlayer.GetRam()) {
			timerRam += Time.deltaTime;
			// With the default ram time of 0.35 s, the flag clears after that long; RamState then
			// returns to IDLE on the next frame.
			if (timerRam >= thePlayer.GetRamTime()) {
				timerRam = 0;
				thePlayer.SetRam (false);
			}
		}

		if (thePlayer.GetTriShot ()) {
			timerTriShot += Time.deltaTime;
			//some kind of time period as a constant
			if (timerTriShot >= 10.0f) {
				// Tri-shot always ends after 10 seconds of scaled time here.
				timerTriShot = 0;
				thePlayer.SetTriShot (false);
			}
		}

		if(scoreboard != null)
		{
			ScoreKeeper();
		}
		// skillPointsCounter is a public field, so it may not be assigned in the inspector.
		if(skillPointsCounter!= null)
		{
			SkillPointKeeper();
		}

		//add skill points at score in level up
		if (thePlayer.PlayerScore >= baseSkillLimit && thePlayer.PlayerScore <= (baseSkillLimit*2)) {
			// Worked through: the first point comes at a score of 50 to 100, which raises the
			// limit by 150 to 200. The next window is 200 to 400, then 350 to 700. A score that
			// moves past twice the limit in one step awards nothing for that window.
			thePlayer.Skillpoints++;
			baseSkillLimit += skillLimitOffset*2;
		}
    }

	#endregion

	#region Collision
	void OnTriggerEnter2D(Collider2D other)
	{
		// An enemy contact always sends KillEnemy. Without ramming, a mortal player is hidden and
		// set to DEATH.
		if (other.gameObject.tag == "Enemy" && !thePlayer.GetRam ()) {
			other.SendMessage ("KillEnemy");
			if (!thePlayer.IsImmortal) {
				SetSpritesVisibility (false);
				SetState (PlayerStates.DEATH);
			}
		} 
		if (other.gameObject.tag == "Enemy" && thePlayer.GetRam ()) {
			other.SendMessage ("KillEnemy");
		}
		//TAKE DAMAGE FROM ENEMY PROJECTILE
		if (other.gameObject.tag == "EnemyProjectile" && !thePlayer.GetRam () && !thePlayer.IsImmortal) {
			SetSpritesVisibility (false);
			Destroy (other.gameObject);
			SetState (PlayerStates.DEATH);
		}
		//DESTROY PROJECTILE WITHOUT TAKING DAMAGE
		if (other.gameObject.tag == "EnemyProjectile" && thePlayer.GetRam ()) {
			Destroy (other.gameObject);
		}
		if (other.gameObject.name == "Civilian" && civilian.Abducted) {
			other.transform.IsChildOf (thePlayer.transform);
		}
	}
	#endregion

	#region Death

	//HIDE PLAYER IF TAKING DAMAGE
	void SetSpritesVisibility(bool _boolean){
		// The player and the WeaponSprite object both need a SpriteRenderer.
		this.gameObject.GetComponent<SpriteRenderer> ().enabled = _boolean;
		weaponSprite.GetComponent<SpriteRenderer> ().enabled = _boolean;
	}

	void SetRendererAlpha(float _alpha){
		SpriteRenderer rend = this.gameObject.GetComponent<SpriteRenderer> ();
		// Only alpha changes; the existing RGB is copied back.
		rend.color = new Color (rend.color.r, rend.color.g, rend.color.b, _alpha);
		rend = weaponSprite.GetComponent<SpriteRenderer> ();
		rend.color = new Color (rend.color.r, rend.color.g, rend.color.b, _alpha);
	}
	#endregion

	#region Respawn
	/// <summary>
	/// Marking the player dead makes IdleState ignore input during the wait.
	/// </summary>
	IEnumerator RespawnPlayer()
	{

		thePlayer.SetPlayerDead (true);
		// The wait is in real time because DeathState set timeScale to 0, so a scaled wait would
		// never finish.
		yield return new WaitForSecondsRealtime (thePlayer.TimeBeforeRespawn);

		this.gameObject.transform.position = PlayerSpawnPoint.position;
		thePlayer.Body2D.velocity = Vector2.zero;
        // Stored input and kinematics are cleared so the player does not drift after respawn.
        hozAccel = new Vector2(0, 0);
        hozMagnitude = 0;
        hozDirection = 0;
        vertAccel = new Vector2(0, 0);
        vertMagnitude = 0;
        vertDirection = 0;
		SetSpritesVisibility (true);
		// Resumes the game that DeathState paused.
		Time.timeScale = 1;
		thePlayer.SetPlayerDead (false);
		// This starts the immortality window that Update counts down, shown as half alpha until it
		// ends.
		thePlayer.IsImmortal = true;
		SetRendererAlpha (0.5f);
	}
	#endregion

	#region Score
	public void ScoreKeeper()
	{
		score = thePlayer.PlayerScore;
		scoreboard.text = "Score: " + score;
	}
	public void SkillPointKeeper()
	{
		skillPoints = thePlayer.Skillpoints;
		skillPointsCounter.text = "SkillPoints: " + skillPoints;
	}
	#endregion

	#region State Machine Methods
	// Set the State to Next if they've made action
	void SetState(PlayerStates nextState)
	{
		// It only records the next state; the handler runs on the next Update.
		curState = nextState;
	}

	/*
	 * Important states for the main character
	 * 
	 */
	void IdleState()
	{	//GET INPUT FROM LEFT AND RIGHT ARROWS
		// Later checks overwrite earlier ones in the same frame, so shooting beats moving and
		// ramming beats both.
		if (!thePlayer.GetPlayerDead ()) {
			if (Input.GetAxisRaw ("Horizontal") != 0) {
				SetState (PlayerStates.MOVE);
			}

			if (Input.GetAxisRaw ("Vertical") != 0) {
				SetState (PlayerStates.MOVE);
			}

			//GET INPUT TO SHOOT
			if (Input.GetAxisRaw (shooting.inputAxis) > 0) {
				SetState (PlayerStates.SHOOT);
			}

			if (thePlayer.GetRam ()) {
				SetState (PlayerStates.RAM);
			}
		}
	}


    Vector2 hozAccel = new Vector2(0, 0);
    Vector2 vertAccel = new Vector2(0, 0); //INITIALIZE KINEMATICS

	void MoveState()
	{
		//Kinematic Calculations of Horizontal & Vertical Axes movements

		//Horizontal Values
		hozDirection = Input.GetAxis("Horizontal");
		// GetAxis is smoothed, so the push grows with input. With moveSpeed 30 and full input,
		// velocity x goes from 0 to 30 in one frame, which then meets the cap below.
		hozAccel = new Vector2(thePlayer.GetPlayerMoveSpeed() * hozDirection, 0);
        if(hozDirection != 0) { thePlayer.Body2D.velocity += hozAccel; }

        hozMagnitude = Mathf.Abs(thePlayer.Body2D.velocity.x) ;
		
		if (hozMagnitude <= .1f) {	//Stop velocity if small amount of magnitude
			// Very small speeds are snapped to zero, so the IDLE test below can become true.
			thePlayer.Body2D.velocity = new Vector2 (0, thePlayer.Body2D.velocity.y);
		}
		else if (hozMagnitude >= thePlayer.GetPlayerMoveSpeed()) { //Continue autonomous state if high amount of magnitude
			// Once at the cap, velocity becomes moveSpeed * direction. If input has dropped to 0
			// while at the cap, x velocity is set straight to 0.
			thePlayer.Body2D.velocity = new Vector2 (thePlayer.GetPlayerMoveSpeed() * hozDirection, thePlayer.Body2D.velocity.y);
		}

        //Vertical Values
        vertDirection = Input.GetAxis("Vertical");
        vertAccel = new Vector2(0, thePlayer.GetPlayerMoveSpeed() * vertDirection);
        if(vertDirection != 0) thePlayer.Body2D.velocity += vertAccel;

        vertMagnitude = Mathf.Abs(thePlayer.Body2D.velocity.y);
        if (vertMagnitude <= .1f)
        {
            thePlayer.Body2D.velocity = new Vector2(thePlayer.Body2D.velocity.x, 0);
        }
        else if (vertMagnitude >= thePlayer.GetPlayerMoveSpeed())
        {
            thePlayer.Body2D.velocity = new Vector2(thePlayer.Body2D.velocity.x, thePlayer.GetPlayerMoveSpeed() * vertDirection);
        }

        // IDLE is reached only when both axes were snapped to exactly zero above.
        if (hozMagnitude <= 0 && vertMagnitude <= 0)
        {
            SetState(PlayerStates.IDLE);
        }
        else if(Input.GetAxisRaw(shooting.inputAxis) > 0)
        {
            SetState(PlayerStates.SHOOT);
        }
			
		//RAM IMPULSE AND MOVEMENT TOWARDS LEFT-RIGHT DIRECTIONS OF PLAYER
		if (Input.GetAxis ("Horizontal") > 0) {
			thePlayer.SetRight (true);
			thePlayer.SetLeft (false);
		}
		if (Input.GetAxis ("Horizontal") < 0) {
			thePlayer.SetRight (false);
			thePlayer.SetLeft (true);
		}
		if (thePlayer.GetRam ()) {
			SetState (PlayerStates.RAM);
		}
	}

	void ShootState()
	{
        // Fires only when a projectile prefab exists, shooting is active and the cooldown exceeds
        // fireRate.
        if (shooting.projectilePrefab != null && shooting.isActive == true && shootingCooldown > shooting.fireRate) //FIRE ON SHOOT INPUT
		{
			//DEFAULT PROJECTILE
			shooting.CreateProjectile(shooting.CalculateFirePosition(), new Vector2(700, 0));

			//TRI SHOT PROJECTILE
			if (thePlayer.GetTriShot ()) {
				//SHOOT BASIC TRISHOT
				if (skillController.Skill1CurrentRank <= 0)
				{
					// Tri-shot adds extra shots by skill rank: 2 at rank 0 or below, then 3, 4, 5
					// and 6 for ranks 1 to 4. Ranks above 4 add none.
					shooting.CreateProjectile(shooting.CalculateFirePosition(), new Vector2(800, 170));
					shooting.CreateProjectile(shooting.CalculateFirePosition(), new Vector2(800, -170));
				}

				//SKILL TREE SHOTS
				//SHOOT 1 SPREAD SHOT   
				if (skillController.Skill1CurrentRank == 1)
				{
					shooting.CreateProjectile(shooting.CalculateFirePosition(), new Vector2(800, 170));
					shooting.CreateProjectile(shooting.CalculateFirePosition(), new Vector2(800, -85));
					shooting.CreateProjectile(shooting.CalculateFirePosition(), new Vector2(800, 85));
				}
				//SHOOT 2 WIDE SPREAD SHOT
				if (skillController.Skill1CurrentRank == 2)
				{
					shooting.CreateProjectile(shooting.CalculateFirePosition(), new Vector2(800, 170));
					shooting.CreateProjectile(shooting.CalculateFirePosition(), new Vector2(800, -85));
					shooting.CreateProjectile(shooting.CalculateFirePosition(), new Vector2(800, 85));
					shooting.CreateProjectile(shooting.CalculateFirePosition(), new Vector2(800, -170));
				}
				//SHOOT 3 X SHOT
				if (skillController.Skill1CurrentRank == 3)
				{
					shooting.CreateProjectile(shooting.CalculateFirePosition(), new Vector2(800, 170));
					shooting.CreateProjectile(shooting.CalculateFirePosition(), new Vector2(800, -85));
					shooting.CreateProjectile(shooting.CalculateFirePosition(), new Vector2(800, 85));
					shooting.CreateProjectile(shooting.CalculateFirePosition(), new Vector2(800, -170));
					shooting.CreateProjectile(shooting.CalculateFirePosition(), new Vector2(800, -255));
				}
				//SHOOT 4 TWO ROW SHOT
				if (skillController.Skill1CurrentRank == 4)
				{
					shooting.CreateProjectile(shooting.CalculateFirePosition(), new Vector2(800, 170));
					shooting.CreateProjectile(shooting.CalculateFirePosition(), new Vector2(800, -85));
					shooting.CreateProjectile(shooting.CalculateFirePosition(), new Vector2(800, 85));
					shooting.CreateProjectile(shooting.CalculateFirePosition(), new Vector2(800, -170));
					shooting.CreateProjectile(shooting.CalculateFirePosition(), new Vector2(800, -255));
					shooting.CreateProjectile(shooting.CalculateFirePosition(), new Vector2(800, 255));
				}

				//TRISHOT TIMER VARIABLE SET
				if (timerTriShot >= 15f) {
					thePlayer.SetTriShot (false);
				}
			}

            //PARTNERS PROJECTILE SETTINGS
		    if(thePlayer.IsPartners)
		    {
		    	partners.ShootingProjectilesFromPartner();
		    }
			
			// Restarts the cooldown only when a volley was fired.
			shootingCooldown = 0f;
		}

        //SWITCH STATE TO IDLE IF NO HORIZONTAL AXES NOT BEING PASSED
        if(Input.GetAxisRaw("Horizontal")!=0)
        {
            SetState(PlayerStates.MOVE);
        }
        else if (Input.GetAxisRaw("Vertical") != 0)
        {
            SetState(PlayerStates.MOVE);
        }
        else
        {
            SetState(PlayerStates.IDLE);
        }
	}

	void DeathState()
	{
		// The coroutine keeps running while time is paused because it waits in real time.
		StartCoroutine (RespawnPlayer ()); //respawn player
		Time.timeScale = 0;	//pause game
		// Returning to IDLE is harmless while the player is marked dead, since IdleState then does
		// nothing.
		SetState (PlayerStates.IDLE);
	}
    
	//move the player forward based on the speed set in the data model
	void RamState()
	{
		// Ram displacement is ramSpeed * moveSpeed units per second: with the defaults 3 and 30
		// that is 90 units per second, about 31.5 over a 0.35 s ram. The transform is moved
		// directly rather than through the body's velocity.
		Vector3 addRamSpeedRight = new Vector3 (thePlayer.GetRamSpeed () * thePlayer.GetPlayerMoveSpeed () * Time.deltaTime, 0, 0); 
		Vector3 addRamSpeedLeft = new Vector3 (-thePlayer.GetRamSpeed () * thePlayer.GetPlayerMoveSpeed () * Time.deltaTime, 0, 0); 
		if (thePlayer.GetRight ()) {
			thePlayer.transform.position += addRamSpeedRight;
		}
		if (thePlayer.GetLeft()) {
			thePlayer.transform.position += addRamSpeedLeft;
		}
		// The ram flag is cleared by the timer in Update, which ends this state.
		if (!thePlayer.GetRam ()) { 
			SetState (PlayerStates.IDLE);
		}

	}
	#endregion
}
