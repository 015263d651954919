/*
 * Fires one projectile per Space key press through the Shooting component on the same object,
 * always with the vector (300, 0).
 */
using UnityEngine;

public class SimpleShooting : MonoBehaviour
{

    private Shooting shooting;

    void Awake()
    {
        shooting = GetComponent<Shooting>();
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Space))
        {
            shooting.CreateProjectile(shooting.CalculateFirePosition(), new Vector2(300, 0));
        }
    }
}
