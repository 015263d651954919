/*
 * Drives a boss enemy through a per-frame state table: Start fills the dictionary with a roam, an
 * exposed and a dead handler, and Update runs the handler for the current state, then checks armor
 * losses and fires at the player when in range. Armor pieces report their destruction through
 * ModifyArmor, and once five are counted the boss switches to the exposed state. That state
 * enables the core collider, shortens the shot interval and tints the orb red. Projectile hits on
 * the core lower its health and feed it to the health bar. At zero they award the boss points to
 * the player and switch to the dead state, which destroys the object.
 */
using System.Collections.Generic;
using UnityEngine;

public class BossController : MonoBehaviour
{

    [SerializeField]
    private int bossPoints = 200;
    private EnemySpawner theEnemySpawner;

    // Local Boss Settings
    [SerializeField]
    private GameObject[] bodyParts;

    /// <summary>
    /// MoveRandomly clamps the position to these bounds and reverses a velocity component once the
    /// boss reaches or passes one of them.
    /// </summary>
    [HeaderAttribute("Boudaries Range")]
    public Vector2 maxMovementRange = new Vector2(85, 42);
    public Vector2 minMovementRange = new Vector2(-85, -42);

    /// <summary>
    /// Each axis velocity is drawn uniformly from these ranges, so with the defaults every
    /// component lies between -3 and 3 before being scaled by speed.
    /// </summary>
    [HeaderAttribute("Random Speed")]
    public Vector2 maxRandomSpeed = new Vector2(3.0f, 3.0f);
    public Vector2 minRandomSpeed = new Vector2(-3.0f, -3.0f);

    /// <summary>
    /// Time.time at which MoveRandomly next draws a new velocity; starting at zero makes the first
    /// call draw immediately.
    /// </summary>
    private float timeVariation;

    private float randomX;
    private float randomY;

    [SerializeField]
    private float speed = 2;

    [SerializeField]
    private GameObject theBoss;

    public GameObject Orb;

    // Enemy Attack Settings
    [HeaderAttribute("Enemy Attack Stats")]
    public float attackRange = 70;

    [SerializeField]
    private bool onRange;

    private Transform targetToShoot;

    public string targetPlayerName = "Player";
    private GameObject Player;

    /// <summary>
    /// Kept in 0..3 by ModifyHealth, so the death check's exact comparison with zero is reached
    /// even when a hit would overshoot.
    /// </summary>
    [Range(0f, 3f)]
    [SerializeField]
    private float CoreCurHealth = 3f;

    [SerializeField]
    private HealthBarManager healthManagement;

    private PlayerDataModel thePlayer;

    private static FloatingText damagePopup;
    private static GameObject damageCanvas;

    // FSM Settings
    enum BossStates
    {
        ROAM,
        EXPOSED,
        DEAD,

        NUM_STATES
    }

    // Current state of the boss
    [SerializeField]
    private BossStates curState;

    // Dictionary to hold our states and what we want to happen when we Get them
    private Dictionary<BossStates, System.Action> fsm = new Dictionary<BossStates, System.Action>();

    // ShootingController
    private EnemyShooting enemyShooting;
    /// <summary>
    /// Seconds since the last shot; Update grows it and HandleShooting resets it to zero when it
    /// fires.
    /// </summary>
    private float shootingCooldown;

    // --- Unity Calls To Controll (Begin) --- //

    void Awake()
    {
        // The player is found by tag through targetPlayerName, while HandleShooting also passes
        // the same string to EnemyShooting, which looks it up by object name, so both must match.
        if (targetPlayerName != null)
        {
            Player = GameObject.FindWithTag(targetPlayerName);
            if (Player != null)
            {
                targetToShoot = Player.GetComponent<Transform>();
            }
        }

        enemyShooting = gameObject.GetComponent<EnemyShooting>();
    }

    void Start()
    {
        // Finds the scoring component by object name, separately from the tag lookup done in
        // Awake.
        thePlayer = GameObject.Find("Player").GetComponent<PlayerDataModel>();

        // Update indexes this dictionary with curState, so a state without an entry here would
        // throw a KeyNotFoundException.
        fsm.Add(BossStates.ROAM, this.StateRoam);
        fsm.Add(BossStates.EXPOSED, this.StateExposed);
        fsm.Add(BossStates.DEAD, this.StateDead);

        // Runs before any damage, so max_Health takes the starting core health of 3, and the bar's
        // current health is then set equal to it for a full ratio.
        ModifyHealthBar();
        healthManagement.UpdateHealthRatio();

        SetState(BossStates.ROAM);
        enemyShooting.fireRate = 3f;
    }

    void Update()
    {

        // Runs the current state's handler each frame; the damage and shooting checks follow in
        // every state.
        fsm[curState]();
        HandleDamage();
        HandleShooting();

        // Grows after HandleShooting, so a shot fired this frame leaves the cooldown at this
        // frame's deltaTime rather than zero.
        shootingCooldown += Time.deltaTime;
    }

    // Check for collisions
    void OnTriggerEnter2D(Collider2D coll)
    {

        // Each projectile contact costs one core health point, so three hits from full health
        // reach zero.
        if (coll.gameObject.tag == "Projectile")
        {
            ModifyHealth(-1f);
            if (CoreCurHealth == 0f)
            {

                // The score is added before the state change; the object itself is destroyed on
                // the next Update by StateDead.
                thePlayer.PlayerScore = thePlayer.PlayerScore + BossPoints;
                SetState(BossStates.DEAD);

            }
        }

    }

    void OnDrawGizmos()
    {
        Gizmos.color = Color.red;
        // Draws the same attackRange radius that HandleShooting compares against the player's
        // distance.
        Gizmos.DrawWireSphere(gameObject.transform.position, attackRange);
    }

    void OnDestroy()
    {
    }
    // --- Unity Calls To Controll (End) --- //

    [SerializeField]
    private float LostArmorCount;

    public void KillEnemy()
    {


    }


    // --- Points Control (Start)--- //
    public int BossPoints
    {
        get
        {
            return bossPoints;
        }
        set
        {
            if (value != bossPoints)
            {
                bossPoints = value;
            }
        }
    }
    // --- Points Control (End)--- //  

    // --- FSM Control (Begin)--- //  
    private void HandleDamage()
    {
        // The count is never lowered, so EXPOSED keeps being requested every frame after the fifth
        // armor loss, and SetState ignores it once already there.
        if (LostArmorCount >= 5)
        {
            SetState(BossStates.EXPOSED);
        }
    }

    private void HandleShooting()
    {
        if (Player != null)
        {
            targetToShoot = Player.GetComponent<Transform>();
        }

        if (targetToShoot != null)
        {
            // Distance is measured in 3D, so a z difference also counts; onRange keeps its
            // previous value when there is no target.
            onRange = Vector3.Distance(gameObject.transform.position, targetToShoot.position) < attackRange;
        }

        // With the fireRate of 3 set in Start, the boss fires at most once every three seconds
        // while roaming, and StateExposed lowers this to 1.5.
        if (onRange && shootingCooldown > enemyShooting.fireRate)
        {
            enemyShooting.CreateProjectile(enemyShooting.CalculateFirePosition(), targetPlayerName);
            shootingCooldown = 0f;
        }
    }

    void SetState(BossStates nextState)
    {
        // There are no enter or exit actions, so each handler repeats its work on every frame
        // spent in its state.
        if (nextState != curState)
        {
            curState = nextState;
        }
    }

    void StateRoam()
    {
        MoveRandomly();
    }

    void StateExposed()
    {

        // Lower the armor structures
        theBoss.GetComponent<CircleCollider2D>().enabled = true;
        enemyShooting.fireRate = 1.5f;

        Orb.GetComponent<Renderer>().material.color = Color.red;

    }

    void StateDead()
    {

        Destroy(gameObject);

    }
    // --- FSM Control (End)--- //  

    // --- Local Functions (Begin) --- //
    public void ModifyArmor()
    {
        // Each armor piece calls this once when its own health reaches zero; HandleDamage compares
        // the total with five.
        LostArmorCount = LostArmorCount + 1;
    }

    public void ModifyHealth(float _value)
    {
        CoreCurHealth += _value;

        // The bar receives the value before clamping, so a hit at zero health passes -1, which
        // HealthBarManager clamps to 0 when it scales the bar.
        healthManagement.cur_Health = CoreCurHealth;
        CoreCurHealth = Mathf.Clamp(CoreCurHealth, 0f, 3f);
    }

    public void ModifyHealthBar()
    {
        // Must run while CoreCurHealth still holds its starting value, because this becomes the
        // bar's denominator.
        healthManagement.max_Health = CoreCurHealth;
    }

    // Move the boss randomly within the movement range
    public void MoveRandomly()
    {
        // A new velocity is drawn when the timer expires and is then held for 0.5 to 1.5 seconds.
        if (Time.time >= timeVariation)
        {
            randomX = Random.Range(minRandomSpeed.x, maxRandomSpeed.x);
            randomY = Random.Range(minRandomSpeed.y, maxRandomSpeed.y);
            timeVariation = Time.time + Random.Range(0.5f, 1.5f);
        }

        // Example: randomX 2, randomY -1, speed 2 and a 0.02 s frame give a step of (0.08, -0.04);
        // z is the current z times the same factor, and Translate moves in local space.
        Vector3 pos = new Vector3(randomX, randomY, gameObject.transform.position.z) * speed * Time.deltaTime;

        if (transform != null)
        {
            gameObject.transform.Translate(pos);
        }

        // At x = 85 with randomX 2, randomX becomes -2, so the next step points back inside the
        // range.
        if (transform.position.x >= maxMovementRange.x || transform.position.x <= minMovementRange.x)
        {
            randomX = -randomX;
        }
        if (transform.position.y >= maxMovementRange.y || transform.position.y <= minMovementRange.y)
        {
            randomY = -randomY;
        }

        float xPos = Mathf.Clamp(transform.position.x, minMovementRange.x, maxMovementRange.x);
        float yPos = Mathf.Clamp(transform.position.y, minMovementRange.y, maxMovementRange.y);

        // Pins the boss inside the rectangle and forces z to -2, discarding any z movement from
        // Translate.
        gameObject.transform.position = new Vector3(xPos, yPos, -2f);
    }

    // --- Local Functions (End) --- //  
}
