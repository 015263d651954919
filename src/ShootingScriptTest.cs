/*
 * Spawns projectiles like Shooting does: each appears at the weapon's position, or at the origin
 * without one, and receives the given vector unchanged as its initial velocity. Unlike Shooting,
 * Awake logs an error when no prefab is assigned and no object named Projectile is found.
 */
using UnityEngine;

public class ShootingScriptTest : MonoBehaviour
{

    [Header("Projectile Settings")]
    public GameObject projectilePrefab;
    public GameObject weapon;
    public bool isActive;
    private int index;
    public float fireRate = 0.5f;
    public string inputAxis = "Jump";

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

        if (weapon == null)
        {
            // The weapon lookup runs whether or not a prefab was found.
            weapon = GameObject.Find("Weapon");
        }
    }

    /* Set the shooting position projectile */
    public Vector2 CalculateFirePosition()
    {
        // This default keeps the method usable without a weapon; projectiles then spawn at (0, 0).
        Vector2 fireDirectionPosition = new Vector2(0, 0);

        if (weapon != null)
        {
            float xPos = weapon.transform.position.x;
            float yPos = weapon.transform.position.y;

            fireDirectionPosition = new Vector2(xPos, yPos);
        }

        return fireDirectionPosition;
    }

    /* Create projectiles and set the velocities and scales */
    public void CreateProjectile(Vector2 _position, Vector2 _directions)
    {
        // Instantiate places the copy at the given 2D position with z set to 0 and no rotation.
        GameObject theProjectile = Instantiate(projectilePrefab, _position, Quaternion.identity);
        SimpleProjectile projectile = theProjectile.GetComponent<SimpleProjectile>();
        projectile.initialVelocity = _directions;
        // Flips the projectile's x scale when this shooter faces left, so a mirrored shooter also
        // mirrors its projectile.
        theProjectile.transform.localScale = new Vector3(theProjectile.transform.localScale.x * (this.transform.localScale.x < 0 ? -1 : 1), theProjectile.transform.localScale.y, theProjectile.transform.localScale.z);
    }
}
