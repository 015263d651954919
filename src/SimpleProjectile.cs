using UnityEngine;

/// <summary>
/// Projectile that flies at initialVelocity and is destroyed when it leaves the screen horizontally,
/// hits an enemy or reaches projectileLifetime.
/// </summary>
public class SimpleProjectile : MonoBehaviour {
    protected Rigidbody2D body2D;

	[Header("Projectile behaviour")]
	public Vector2 initialVelocity = new Vector2(700, 0); //variable value for initial projectile velocity to be set in the inspector

	public float projectileLifetime = 3f;

	public string nameTag = "Projectile";
    //////////////////////////////////////////
    // STARTUP & MODIFY PROJECTILE //
    ////////////////////////////////////////
    protected virtual void Awake()
    {
		// Overwrites the prefab tag; other scripts match projectiles by this tag.
		this.gameObject.tag = nameTag;
        body2D = GetComponent<Rigidbody2D>();
        Destroy(gameObject, projectileLifetime);
    }

    void LateUpdate()
    {
        // Only the x coordinate is tested, so projectiles leaving off the top or bottom are left
        // to the lifetime set in Awake.
        Vector2 worldPosition = Camera.main.WorldToScreenPoint(transform.position);

        if (worldPosition.x > Screen.width || worldPosition.x < 0)
        {
            Destroy(gameObject);
        }
    }

    protected virtual void Start()
    {
        ProjectileMotion();
    }

    //////////////////////////////////////////
    // COLLISION METHODS//
    ////////////////////////////////////////
    void OnCollisionEnter2D(Collision2D target)
    {
        // Only collisions with objects below the projectile destroy it, after 0.2 seconds.
        if (target.gameObject.transform.position.y < transform.position.y)
            Destroy(gameObject,0.2f);
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject.tag == "Enemy")
        {
            Destroy(gameObject);
        }
    }
    /////////////////////////////////////////////////////////////////////////
    //FUNCTIONS
    /////////////////////////////////////////////////////////////////////////
    protected void ProjectileMotion()
    {
        // A negative localScale.x flips the horizontal direction; y is not scaled.
        float xDirection = initialVelocity.x * transform.localScale.x; // x velocity variable to store vector2 x value
        //then multiplied by localScale that was previously set to flip between -1(faces left) and 1(faces right) MATH
        body2D.velocity = new Vector2(xDirection, initialVelocity.y); // velocity added to the projectile

    }

}
