/*
 * Runs a civilian through a per-frame state machine: Start maps each HumanState to a handler in
 * csm, and Update calls the handler for curState. Idle and roam alternate on timers drawn from
 * CiviDataModel. Contact with an enemy, or a player catching a falling civilian, switches to
 * CAPTURED, which parents the civilian under its abductor. When the abductor disappears, the
 * civilian falls back to its spawn height and then either dies or resets to idle. Touching the
 * ground while the player holds it adds its points to the player's score. EnemyControl also reads
 * the Abducted flag on CiviDataModel to start its climb.
 */
using System.Collections.Generic;
using UnityEngine;

public class CiviStateMachine : MonoBehaviour
{
    #region Variables_

    private enum HumanState
    {
        ROAM,
        IDLE,
        CAPTURED,
        SAVED,
        FALLING,
        DEATH,

        /// <summary>
        /// NUM_STATES has no handler in csm, so curState must never hold it, or the lookup in
        /// Update throws.
        /// </summary>
        NUM_STATES
    }

    [SerializeField]
    private HumanState curState;
    [SerializeField]
    private GameObject groupParentObject;

    private CiviDataModel human;
    /// <summary>
    /// Filled in Start; every state passed to SetState needs an entry here before Update's lookup
    /// runs.
    /// </summary>
    private Dictionary<HumanState, System.Action> csm = new Dictionary<HumanState, System.Action>();
    private Transform civiPod;

    private Vector3 humanPosition;

    private float timer;
    /// <summary>
    /// Spawn height; StateFalling treats it as the ground line where a fall ends.
    /// </summary>
    private float initialLinePos;

    [SerializeField]
    private float abductedPos = 8.7f;
    [SerializeField]
    private float fallingSpeed = 0.5f;

    private GameObject myAbductor;

    private SkillController theSkillController;

    #endregion

    void Awake()
    {
        gameObject.name = "Civilian";
        initialLinePos = transform.position.y;
        human = gameObject.GetComponent<CiviDataModel>();
        humanPosition = gameObject.GetComponent<Transform>().position;
        // These lookups go by object name, so if CiviPod or Canvas is absent, Find returns null
        // and GetComponent throws. The Civilians lookup replaces any inspector value for
        // groupParentObject.
        civiPod = GameObject.Find("CiviPod").GetComponent<Transform>();
        groupParentObject = GameObject.Find("Civilians");
        theSkillController = GameObject.Find("Canvas").GetComponent<SkillController>();

        // Has to come after human is fetched, since ResetElements writes its flags.
        ResetElements();
    }

    // Use this for initialization
    void Start()
    {
        csm.Add(HumanState.CAPTURED, StateCaptured);
        csm.Add(HumanState.FALLING, StateFalling);
        csm.Add(HumanState.IDLE, StateIdle);
        csm.Add(HumanState.ROAM, StateRoam);
        csm.Add(HumanState.SAVED, StateSaved);
        csm.Add(HumanState.DEATH, StateDeath);
        SetState(HumanState.IDLE);
    }

    // Update is called once per frame
    void Update()
    {
        csm[curState]();

        // Runs after the state handler, so while the player carries the civilian its position is
        // pinned to CiviPod every frame, overriding the placement done in StateCaptured.
        if (myAbductor != null && myAbductor.name == "Player")
        {
            transform.position = new Vector3(civiPod.position.x, civiPod.position.y, civiPod.position.z);
        }
    }

    void ResetElements()
    {
        timer = 0;
        human.Abducted = false;
        human.DeadlyDrop = false;
        human.Saved = false;
        human.Falling = false;
        myAbductor = null;

        // Returns the civilian to its group object, or to the scene root when there is none, which
        // undoes any parenting to an abductor.
        if (groupParentObject != null)
        {
            SetParent(groupParentObject);
        }
        else
        {
            DetachFromParent();
        }
    }

    private void OnTriggerEnter2D(Collider2D coll)
    {
        // The three checks are independent. An enemy can grab only a civilian that is neither
        // abducted nor falling, and the player can catch only a falling one.
        if (coll.tag == "Enemy" && !human.Abducted && !human.Falling)
        {
            myAbductor = coll.gameObject;
            SetState(HumanState.CAPTURED);
        }

        if (coll.tag == "Player" && human.Falling)
        {
            myAbductor = coll.gameObject;
            SetState(HumanState.CAPTURED);
        }

        // Landing counts only when an abductor is recorded and its name isn't "Enemy". If that
        // abductor is the player, the points go to its score, and SAVED resets the civilian on the
        // next frame.
        if (coll.name == "Ground" && myAbductor != null && myAbductor.name != "Enemy")
        {
            SetState(HumanState.IDLE);
            if (myAbductor.name == "Player")
            {
                human.Saved = true;
                myAbductor.GetComponent<PlayerDataModel>().PlayerScore += human.CiviPoints;
                SetState(HumanState.SAVED);
            }
        }
    }

    void SetState(HumanState newState)
    {
        curState = newState;
    }

    #region PARENT_METHODS_

    public void SetParent(GameObject newParent)
    {
        gameObject.transform.parent = newParent.transform;
    }

    public void DetachFromParent()
    {
        transform.parent = null;
    }

    #endregion

    #region STATE_MACHINE_

    void StateIdle()
    {
        timer += Time.deltaTime;

        // The limit is recomputed through CalculateRandomTimeFromRange on each frame's comparison,
        // not fixed when the idle period starts.
        if (timer >= human.CalculateRandomTimeFromRange(human.RangeIdle))
        {
            timer = 0;
            // Caches the current position so the roam starts from where the civilian stands now.
            humanPosition = transform.position;
            SetState(HumanState.ROAM);
        }
    }

    void StateRoam()
    {
        timer += Time.deltaTime;
        // Moves the position cached when the roam began, so any other change to transform.position
        // is overwritten here while roaming.
        humanPosition.x += human.Speed * Time.deltaTime * (human.IsRightPosition ? 1 : -1);
        transform.position = humanPosition;

        if (timer >= human.CalculateRandomTimeFromRange(human.RangeMoving))
        {
            timer = 0;
            // Flipping the direction makes the next roam head the other way.
            human.IsRightPosition = !human.IsRightPosition;
            SetState(HumanState.IDLE);
        }
    }

    void StateCaptured()
    {
        // After an enemy capture, Abducted is set at the end, so this block runs only once. After
        // a player catch, Falling stays true, so the block repeats every frame, and Update then
        // pins the civilian to CiviPod.
        if (myAbductor != null && !human.Abducted)
        {
            if (myAbductor.name == "Player" && human.Falling)
            {
                gameObject.transform.IsChildOf(civiPod);
            }

            // Places the civilian abductedPos below the abductor before parenting; an abductor at
            // y 10 with the default 8.7 puts it at y 1.3.
            gameObject.transform.position = new Vector3(myAbductor.transform.position.x, myAbductor.transform.position.y - abductedPos, myAbductor.transform.position.z);
            SetParent(myAbductor);
            transform.rotation = transform.parent.rotation;

            // World z is forced to -2 and local x is zeroed, which centres the civilian under its
            // new parent while keeping its vertical offset.
            transform.position = new Vector3(transform.position.x, transform.position.y, -2f);
            transform.localPosition = new Vector3(0, transform.localPosition.y, transform.localPosition.z);

            if (!human.Falling)
            {
                human.Abducted = true;
            }
        }

        // A destroyed abductor compares equal to null in Unity, so this branch handles an enemy
        // that died while carrying the civilian.
        if (myAbductor == null)
        {
            DetachFromParent();

            // A release at or above DeathHight marks the drop as deadly. The final SetState below
            // leaves the state as FALLING in both branches.
            if (human.DeathHight <= transform.position.y)
            {
                human.DeadlyDrop = true;
            }
            else if (human.DeathHight >= transform.position.y)
            {
                human.Saved = true;
                GameObject.Find("Player").GetComponent<PlayerDataModel>().PlayerScore += human.CiviPoints;
                SetState(HumanState.SAVED);
            }

            human.Abducted = false;
            human.Falling = true;
            SetState(HumanState.FALLING);
        }

    }

    void StateFalling()
    {
        // The fall is a fixed distance per frame, not scaled by Time.deltaTime; by default that is
        // 0.5 units each frame.
        Vector3 fall = Vector3.down * fallingSpeed;

        // Movimento do personagem
        if (transform != null)
        {
            gameObject.transform.Translate(fall);
        }

        // Reaching the spawn height ends the fall.
        if (initialLinePos >= transform.position.y)
        {
            if (human.DeadlyDrop)
            {
                // DEATH never leaves itself, so humansRemaining is decremented only once per
                // civilian.
                SetState(HumanState.DEATH);
                theSkillController.humansRemaining--;
                theSkillController.humansRemainingText.text = "Humans Remaining: " + theSkillController.humansRemaining;
            }
            else
            {
                ResetElements();
                SetState(HumanState.IDLE);
            }
        }
    }

    void StateSaved()
    {
        ResetElements();
        SetState(HumanState.IDLE);
    }

    void StateDeath()
    {
        // Runs every frame until the delayed Destroy removes the object half a second later.
        gameObject.GetComponent<SpriteRenderer>().color = Color.red;
        ResetElements();
        Destroy(gameObject, 0.5f);
    }

    #endregion
}
