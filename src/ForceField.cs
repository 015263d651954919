/*
 * Drives a shield that switches its sprite, its collider and the player's immortality on and off
 * together. StartTimer runs every frame whether or not the shield is up and turns it off after
 * m_time seconds; ActivateShield restarts that count. While the shield is active, Update
 * re-enables everything if the sprite was hidden or the player lost immortality elsewhere.
 */
using UnityEngine;

public class ForceField : MonoBehaviour
{
    [SerializeField]
    private float timeCounter = 0;
    public float m_time = 6;

    // Internal
    private SpriteRenderer sprite;
    private CircleCollider2D coll2D;
    private PlayerDataModel player;
    private bool isActive;

    private void Start()
    {
        sprite = gameObject.GetComponent<SpriteRenderer>();
        coll2D = gameObject.GetComponent<CircleCollider2D>();

        if (GameObject.Find("Player") != null)
        {
            player = GameObject.Find("Player").GetComponent<PlayerDataModel>();
        }

        // Needs the player found above, since ActivateComponents writes its IsImmortal.
        ResetShield();
    }

    // Update is called once per frame
    void Update()
    {
        StartTimer();

        if(isActive)
        {
            if (!sprite.enabled)
            {
                ActivateComponents(true);
            }

            if(!player.IsImmortal)
            {
                ActivateComponents(true);
            }
        }
    }

    public void ActivateShield()
    {
        ActivateComponents(true);
        timeCounter = 0;
    }

    public void ResetShield()
    {
        ActivateComponents(false);
    }

    private void ActivateComponents(bool _activeState)
    {
        sprite.enabled = _activeState;
        coll2D.enabled = _activeState;
        player.IsImmortal = _activeState;
        isActive = _activeState;
    }

    public void StartTimer()
    {
        timeCounter += Time.deltaTime;
        if (timeCounter >= m_time)
        {
            ResetShield();
            timeCounter = 0;
        }
    }

    public bool IsActive
    {
        get
        {
            return isActive;
        }
        set
        {
            // Setting true only raises the flag; Update then sees the hidden sprite and switches
            // the components on.
            if(value != isActive)
            {
                isActive = value;
                if (!isActive)
                {
                    ResetShield();
                }
            }
        }
    }

}
