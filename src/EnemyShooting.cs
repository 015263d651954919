/*
 * Spawns aimed projectiles for an enemy: callers take the fire position from this object's own x
 * and y, and CreateProjectile gives each new projectile a velocity of projectileSpeed toward the
 * object whose name is passed as target.
 */
using UnityEngine;

public class EnemyShooting : MonoBehaviour
{
    [Header("Projectile Settings")]
    public GameObject projectilePrefab;
    public bool isActive = true;
    public float fireRate = 1.5f;
    public float projectileSpeed = 50f;

    void Awake()
    {
        if (projectilePrefab == null)
        {
            projectilePrefab = GameObject.Find("Projectile");

            if (projectilePrefab == null)
            {
                Debug.LogError("The gameObject: " + projectilePrefab + " is null. Select a game object to be instantiated.");
            }
        }
    }

    public Vector2 CalculateFirePosition()
    {
        return new Vector2(gameObject.transform.position.x, gameObject.transform.position.y);
    }

    public void CreateProjectile(Vector2 pos, string target)
    {
        GameObject theProjectile = Instantiate(projectilePrefab, pos, Quaternion.identity);
        EnemyProjectileDataModel projectile = theProjectile.GetComponent<EnemyProjectileDataModel>();
        // The target is looked up by name on every shot, and the direction is normalized, so speed
        // does not depend on distance; a player 30 units to the right gives a velocity of (50, 0).
        projectile.body2D.velocity = (GameObject.Find(target).transform.position - transform.position).normalized * projectileSpeed;
        theProjectile.transform.localScale = new Vector3(theProjectile.transform.localScale.x, theProjectile.transform.localScale.y, transform.localScale.z);
    }
}
