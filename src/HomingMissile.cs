using UnityEngine;

/// <summary>
/// Projectile that steers toward an enemy and flies straight when none is found.
/// </summary>
public class HomingMissile : SimpleProjectile {
    public float missileSpeed;                      // controls the missile speed

    // Tracker script variables - Internal variables needed only
    GameObject closestTarget;                       // Closest target variable for null checking and final calculations
    GameObject m_enemyTarget;                       // Enemy target variable instead of finding -> lower calculations

    protected override void Awake()
    {
        base.Awake();
        // Destroy runs on a timer from Awake, so the missile expires after projectileLifetime
        // whether or not it hits.
        Destroy(gameObject, projectileLifetime);    // added this method in case projectiles stray and hit the off-bound edges
    }

    void Update()
    {
        if (m_enemyTarget == null)                                  // if pointer (object) is equal to nothing
        {
            // Returns any one enemy with that tag rather than the nearest one; it retries every
            // frame while there is no target.
            m_enemyTarget = GameObject.FindGameObjectWithTag("Enemy");   // uses find enemy tag method
            closestTarget = m_enemyTarget;
        }
    }

    void FixedUpdate()
    {
        if (closestTarget)                  // if target is in sight:
        {
            // Physics velocity is cleared so that only the MoveTowards step below moves the
            // missile.
            body2D.velocity = Vector2.zero;
            Vector3 diff = closestTarget.transform.position - gameObject.transform.position;
            float rot_z = Mathf.Atan2(diff.y, diff.x) * Mathf.Rad2Deg;

            transform.rotation = Quaternion.AngleAxis(rot_z, Vector3.forward);

            // Time.deltaTime inside FixedUpdate is the fixed step, so missileSpeed is in units per
            // second.
            transform.position = Vector3.MoveTowards(transform.position, closestTarget.transform.position, Time.deltaTime * missileSpeed);
        }
        else if (!closestTarget)            // else do this:
        {
            ProjectileMotion();
        }
    }
}
