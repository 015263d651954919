/*
 * Steers a missile toward the enemy closest to the player. Awake scans all objects tagged Enemy
 * once and keeps the one with the smallest squared distance to the player, which ranks them
 * without square roots. FixedUpdate steers toward that target with LookAt and MoveTowards, or
 * drives along transform.forward when there is none or it has been destroyed. Any trigger contact
 * destroys the missile.
 */
using UnityEngine;

public class HomingMissileScript : MonoBehaviour
{

    public float missileSpeed;

    GameObject closestTarget;
    Vector3 DistanceDifference;
    Vector3 playerPosition;
    float oldDistance;
    float currentDistance;

    GameObject[] EnemyArray;
    Rigidbody2D rbd;
    int health = 1;

    void Start()
    {
        rbd = GetComponent<Rigidbody2D>();
    }
    void Awake()
    {
        // Starting at infinity guarantees the first enemy checked becomes the target.
        oldDistance = Mathf.Infinity;

        playerPosition = GameObject.Find("Player").transform.position;

        EnemyArray = GameObject.FindGameObjectsWithTag("Enemy");

        for (int i = 0; i<EnemyArray.Length; i++)
        {

            DistanceDifference = EnemyArray[i].transform.position - playerPosition;

            currentDistance = DistanceDifference.sqrMagnitude;

            if (currentDistance < oldDistance)
            {
                closestTarget = EnemyArray[i];
                oldDistance = currentDistance;
            }
            
        }
    }
    void FixedUpdate()
    {
        if (!closestTarget)
        {
            rbd.velocity = transform.forward * missileSpeed;
        }

        if (closestTarget)
        {
            transform.LookAt(closestTarget.transform.position);
            // Each physics tick moves the missile missileSpeed times the fixed delta toward the
            // target.
            transform.position = Vector3.MoveTowards(transform.position, closestTarget.transform.position, Time.deltaTime * missileSpeed);
            
        }       
    }

    void OnTriggerEnter2D()
    {
        health--;
        Destroy();
    }

    void Destroy()
    {
        Destroy(this.gameObject);
    }
    
}
