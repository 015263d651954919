/*
 * Drives an enemy through a state machine kept in fsm and run from Update. In MOVE it wanders
 * inside a bounded rectangle, switching to SHOOT when the player is within attackRange. Touching a
 * civilian that isn't abducted starts CHASE, which waits until the civilian's own state machine
 * marks it Abducted and then climbs in ABDUCT. Reaching the top boundary while carrying a civilian
 * counts as a human lost and kills the enemy. A Projectile or Shield contact leads through
 * KillEnemy to DEATH, which scores points, counts the kill at EnemySpawner and releases any
 * carried civilian.
 */
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(BoxCollider2D))]
public class EnemyControl : MonoBehaviour
{
    #region VARIABLES_

    [Header("Target's Names")]
    public string targetPlayerName = "Player";
    /// <summary>
    /// Compared against the tag of whatever touches the trigger in OnTriggerEnter2D.
    /// </summary>
    public string targetAbductionName = "Humanoid";
    [Header("Boudaries Range")]
    public Vector2 maxMovementRange = new Vector2(85, 42);
    public Vector2 minMovementRange = new Vector2(-85, -42);
    [Header("Random Speed")]
    public Vector2 maxRandomSpeed = new Vector2(3, 3);
    public Vector2 minRandomSpeed = new Vector2(-3, -3);
    [Header("Enemy Range of Attack")]
    public float attackRange = 3;
    [SerializeField]
    private float speed = 2;
    [SerializeField]
    private float abductionSpeed = 0.5f;
    [SerializeField]
    private int enemyPoints = 5;

    /// <summary>
    /// Set when a chase starts; it blocks picking a new civilian until ResetElements clears it.
    /// </summary>
    private bool isChassing;

    private Transform targetToShoot;
    private GameObject objectAbduction;

    [SerializeField]
    private PlayerDataModel thePlayer;
    private GameObject Player;

    private EnemySpawner spawner;

    private SkillController theSkillController;

    /// <summary>
    /// Seconds since the last shot; it grows every frame in Update, whatever the state.
    /// </summary>
    private float shootingCooldown;

    private EnemyShooting enemyShooting;

    /// <summary>
    /// The Time.time at which MoveRandomly next draws a new random velocity into randomX and
    /// randomY.
    /// </summary>
    private float timeVariation;
    private float randomX;
    private float randomY;

    private enum EnemyStates
    {
        IDLE,
        MOVE,
        SHOOT,
        DEATH,
        CHASE,
        ABDUCT
    }

    [SerializeField]
    private EnemyStates curState;
    private Dictionary<EnemyStates, System.Action> fsm = new Dictionary<EnemyStates, System.Action>();

    [SerializeField]
    private bool onRange;

    #endregion

    private void Awake()
    {
        if (targetPlayerName != null)
        {
            // targetPlayerName is used as a tag here. Player is looked up only here, so if nothing
            // matches, IdleState never leaves IDLE.
            Player = GameObject.FindWithTag(targetPlayerName);
            if (Player != null)
            {
                targetToShoot = Player.GetComponent<Transform>();
            }
        }

        enemyShooting = gameObject.GetComponent<EnemyShooting>();
        spawner = GameObject.Find("EnemySpawner").GetComponent<EnemySpawner>();
        ResetElements();
    }

    // Use this for initialization
    void Start()
    {
        fsm.Add(EnemyStates.IDLE, IdleState);
        fsm.Add(EnemyStates.MOVE, MoveState);
        fsm.Add(EnemyStates.SHOOT, ShootState);
        fsm.Add(EnemyStates.DEATH, DeathState);
        fsm.Add(EnemyStates.CHASE, ChaseState);
        fsm.Add(EnemyStates.ABDUCT, AbductState);

        SetState(EnemyStates.IDLE);

        // Overwrites any inspector value and needs an object named Player.
        thePlayer = GameObject.Find("Player").GetComponent<PlayerDataModel>();
        theSkillController = GameObject.Find("Canvas").GetComponent<SkillController>();
    }

    // Update is called once per frame
    void Update()
    {
        if (fsm[curState] != null)
        {
            fsm[curState]();
        }
        else
        {
            SetState(EnemyStates.IDLE);
        }

        shootingCooldown += Time.deltaTime;
    }

    private void OnTriggerEnter2D(Collider2D coll)
    {
        // Either contact kills the enemy; KillEnemy disables the collider, so later contacts don't
        // repeat it.
        if (coll.gameObject.tag == "Projectile" || coll.gameObject.tag == "Shield")
        {
            KillEnemy();
        }

        // Only a civilian not yet abducted starts a chase. The capture itself happens in the
        // civilian's own trigger handler.
        if (coll.gameObject.tag == targetAbductionName && !isChassing)
        {
            CiviDataModel civi = coll.GetComponent<CiviDataModel>();
            if (civi != null)
            {
                if (!civi.Abducted)
                {
                    isChassing = true;
                    objectAbduction = coll.gameObject;
                    SetState(EnemyStates.CHASE);
                }
            }
        }
    }

    private void OnDrawGizmos()
    {
        Gizmos.color = Color.red;
        Gizmos.DrawWireSphere(gameObject.transform.position, attackRange);
    }

    void SetState(EnemyStates nextState)
    {
        curState = nextState;
    }

    #region FSM
    void IdleState()
    {
        if (Player != null)
        {
            SetState(EnemyStates.MOVE);
        }
    }

    void MoveState()
    {
        MoveRandomly();
        if (Player != null)
        {
            targetToShoot = Player.GetComponent<Transform>();
        }
        else
        {
            SetState(EnemyStates.IDLE);
        }

        if (targetToShoot != null)
        {
            // onRange keeps its last value while there is no target.
            onRange = Vector3.Distance(gameObject.transform.position, targetToShoot.position) < attackRange;
        }

        // ShootState always returns to MOVE, so while in range the enemy alternates MOVE and SHOOT
        // frames and moves only on the MOVE ones.
        if (onRange)
        {
            SetState(EnemyStates.SHOOT);
        }
    }

    void ShootState()
    {
        if (Player != null)
        {
            if (enemyShooting.projectilePrefab != null)
            {
                // Fires only when EnemyShooting is active and more than fireRate seconds have
                // passed; resetting the cooldown spaces out the shots.
                if (enemyShooting.isActive && shootingCooldown > enemyShooting.fireRate)
                {
                    enemyShooting.CreateProjectile(enemyShooting.CalculateFirePosition(), targetPlayerName);
                    shootingCooldown = 0;
                }
            }
        }
        SetState(EnemyStates.MOVE);
    }

    void ChaseState()
    {
        if (objectAbduction != null)
        {
            // Turns the enemy's +x axis toward the civilian. The enemy doesn't move here; it waits
            // for the civilian's state machine to set Abducted.
            transform.right = objectAbduction.transform.position - gameObject.transform.position;

            if (objectAbduction.GetComponent<CiviDataModel>().Abducted)
            {
                // The upright rotation set next makes transform.up point straight up for
                // AbductState's climb.
                SetState(EnemyStates.ABDUCT);
                transform.rotation = Quaternion.Euler(0f, 0f, 0f); // Fica viradinho pra cima.
            }
        }
        else
        {
            SetState(EnemyStates.IDLE);
        }
    }

    void AbductState()
    {
        // Climbs abductionSpeed units per frame along its up axis, carrying the parented civilian
        // with it.
        Vector3 movimento = transform.up * abductionSpeed;

        // Movimento do personagem
        if (transform != null)
        {
            gameObject.transform.Translate(movimento);
        }

        // Reaching the top boundary means the carried human counts as lost.
        if (transform.position.y >= maxMovementRange.y)
        {
            HumanoidCaptured();
        }

        // rotation.z is the quaternion component, which is nonzero whenever there is any turn
        // about z; both the enemy and its civilian are snapped back upright.
        if (transform.rotation.z != 0)
        {
            transform.rotation = Quaternion.identity;
        }

        if (objectAbduction != null)
        {
            if (objectAbduction.transform.localRotation != Quaternion.identity)
            {
                objectAbduction.transform.rotation = Quaternion.identity;
            }
        }

    }

    void DeathState()
    {
        gameObject.GetComponent<SpriteRenderer>().color = Color.magenta;

        // Releases a carried civilian. Once this enemy is destroyed, the civilian's abductor reads
        // null and it starts to fall.
        if (objectAbduction != null)
        {
            objectAbduction.GetComponent<CiviStateMachine>().DetachFromParent();
        }

        if (spawner != null)
        {
            // Nulling the spawner afterwards counts the kill only once, even though DeathState
            // runs every frame until Destroy.
            ++spawner.EnemiesKilled;
            spawner = null;
        }

        // Clearing objectAbduction limits the detach to the first frame.
        ResetElements();
        Destroy(gameObject, 0.5f);
    }
    #endregion

    public void MoveRandomly()
    {
        // Draws a new random velocity every 0.5 to 1.5 seconds, with each component between
        // minRandomSpeed and maxRandomSpeed.
        if (Time.time >= timeVariation)
        {
            randomX = Random.Range(minRandomSpeed.x, maxRandomSpeed.x);
            randomY = Random.Range(minRandomSpeed.y, maxRandomSpeed.y);
            timeVariation = Time.time + Random.Range(0.5f, 1.5f);
        }

        Vector3 movimento = new Vector3(randomX, randomY, gameObject.transform.position.z) * speed * Time.deltaTime;

        // Movimento do personagem
        if (transform != null)
        {
            gameObject.transform.Translate(movimento);
        }

        // At or past an edge the component is negated so the enemy heads back, and the clamp then
        // pulls it inside; for example, x 85.4 becomes 85 with randomX reversed.
        if (transform.position.x >= maxMovementRange.x || transform.position.x <= minMovementRange.x)
        {
            randomX = -randomX;
        }

        if (transform.position.y >= maxMovementRange.y || transform.position.y <= minMovementRange.y)
        {
            randomY = -randomY;
        }

        float adjustedX = Mathf.Clamp(transform.position.x, minMovementRange.x, maxMovementRange.x);
        float adjustedY = Mathf.Clamp(transform.position.y, minMovementRange.y, maxMovementRange.y);

        gameObject.transform.position = new Vector3(adjustedX, adjustedY, gameObject.transform.position.z);
    }

    void ResetElements()
    {
        isChassing = false;
        objectAbduction = null;
    }

    void DisableGameObject()
    {
        // Disabling the collider stops further triggers, so a dead enemy isn't killed or scored
        // again.
        if (gameObject.GetComponent<BoxCollider2D>() != null)
            gameObject.GetComponent<BoxCollider2D>().enabled = false;

        enemyShooting.enabled = false;
    }

    void HumanoidCaptured()
    {
        // Cleared first so DeathState doesn't detach the civilian; it stays a child and is removed
        // when the enemy is destroyed.
        ResetElements();

        // DeathState sets magenta on the next frame, replacing this green.
        gameObject.GetComponent<SpriteRenderer>().color = Color.green;

        // KillEnemy adds EnemyPoints to the player's score, and the DEATH state it sets counts a
        // kill at the spawner.
        KillEnemy();

        theSkillController.humansRemaining--;
        theSkillController.humansRemainingText.text = "Humans Remaining: " + theSkillController.humansRemaining;

        Destroy(gameObject, 0.5f);
    }

    #region PUBLIC_METHODS

    public void KillEnemy()
    {
        // Score is added on every call; the disabled collider keeps trigger contacts from calling
        // this again.
        thePlayer.PlayerScore += EnemyPoints;
        DisableGameObject();
        SetState(EnemyStates.DEATH);
    }

    #endregion

    #region GETTERS_SETTERS_

    public int EnemyPoints
    {
        get
        {
            return enemyPoints;
        }
        set
        {
            if (value != enemyPoints)
                enemyPoints = value;
        }
    }

    #endregion
}
