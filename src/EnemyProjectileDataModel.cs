/*
 * Tags the enemy projectile with nameTag on Awake, removes it after three seconds and destroys it
 * at once when it touches a Shield.
 */
using UnityEngine;

public class EnemyProjectileDataModel : MonoBehaviour
{
    public Rigidbody2D body2D;

    [Header("Projectile behaviour")]
    public string nameTag = "EnemyProjectile";

    void Awake()
    {
        gameObject.tag = nameTag;
        body2D = gameObject.GetComponent<Rigidbody2D>();
    }

    // Use this for initialization
    void Start()
    {
        Destroy(gameObject, 3);
    }

    private void OnTriggerEnter2D(Collider2D _coll)
    {
        if (_coll.gameObject.tag == "Shield")
        {
            Destroy(gameObject);
        }
    }
}
