using UnityEngine;

/// <summary>
/// Gives the attached TrailRenderer its width, lifetime and a colour picked at random from
/// trailColors.
/// </summary>
public class TrailProjectile : MonoBehaviour
{
    [Header("Trail Settings")]
    private TrailRenderer trail;
    public Color[] trailColors;
    public float trailTime = 0.6f; //A trail's lifetime (in seconds).  If a point has been emitted this long ago then it is removed
    void Awake()
    {
        //Check if object has Trail attached
        if (GetComponent<TrailRenderer>() != null)
        {
            trail = gameObject.GetComponent<TrailRenderer>();
            //Set trail colours if gradient unset
            if (trailColors.Length == 0)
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

    void Start()
    {
        //Set trail
        if (GetComponent<TrailRenderer>() != null)
        {
            // The int overload of Random.Range excludes its maximum, so any index from 0 to Length
            // - 1 can come out.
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
}
