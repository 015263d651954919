using UnityEngine;

/// <summary>
/// Tags itself, flies at a fixed velocity, draws a coloured trail and removes itself after
/// projectileLifetime or on impact.
/// </summary>
public class ProjectileDataModel : MonoBehaviour
{
    [Header("Trail Settings")]
    private TrailRenderer trail;
    public Color[] trailColors;
    private Rigidbody2D body2D;
    [Header("Projectile behaviour")]
    public Vector2 initialVelocity = new Vector2(700,0);
    public float projectileLifetime = 3f;
    public float trailTime = 0.6f; //A trail's lifetime (in seconds).  If a point has been emitted this long ago then it is removed
    public string nameTag = "Projectile";
    /// <summary>
    /// Runs before Start, so body2D and the trail exist by the time Start sets the velocity and
    /// colour.
    /// </summary>
    void Awake()
    {
        //Set object name tag
        gameObject.tag = nameTag;
        //Get Rigidbody2D component
        body2D = GetComponent<Rigidbody2D>();
        //Check if object has Trail attached
        if (GetComponent<TrailRenderer>() != null)
        {
            trail = gameObject.GetComponent<TrailRenderer>();
            //Set trail colours if gradient unset
            if(trailColors.Length == 0)
            {
                trailColors = new Color[1]; 
                trailColors[0] = Color.white;
            }

            //Set trail
            if (trail != null)
            {
                SetTrail();
            }
        }
    }

    // Push projectile forward
    void Start()
    {
        //Create new vector
        float xForceDir = initialVelocity.x * transform.localScale.x;
        //Set velocity
        body2D.velocity = new Vector2(xForceDir, initialVelocity.y);
        // Removes the projectile after projectileLifetime seconds even if it never hits anything.
        Destroy(gameObject, projectileLifetime);

        //Set trail
        if (GetComponent<TrailRenderer>() != null)
        {
            trail.material.SetColor("_Color", trailColors[Random.Range(0, trailColors.Length)]);
        }
    }

    private void SetTrail()
    {
        //If projectile is scalable, reflect some scaling within trail
        trail.startWidth = gameObject.transform.localScale.x;

        //Set method values
        trail.endWidth = 0.1f;
        trail.time = trailTime;
    }

    private void OnCollisionEnter2D(Collision2D target)
    {
        //If projectile collides with ground, self-destruct
        if(target.gameObject.transform.position.y  < transform.position.y)
        {
            Destroy(gameObject, 0.2f);
        }
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        //If missile projective collides with object with the tag named "Enemy", self-destruct
        if(other.gameObject.tag == "Enemy")
        {
            Destroy(gameObject);
        }
    }
}
