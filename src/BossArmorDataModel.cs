using UnityEngine;

public class BossArmorDataModel : MonoBehaviour
{
    [SerializeField]
    private bool isDestroyed;

    [Range(0.0f, 3.0f)]
    [SerializeField]
    private float ArmorCurHealth = 3f;

    [SerializeField]
    private BossController theCore;

    void Start()
    {
        isDestroyed = false;
    }

    void Update()
    {

    }

    void OnTriggerEnter2D(Collider2D coll)
    {

        if (coll.gameObject.tag == "Projectile")
        {

            ModifyHealth(-1f);

            // Exact comparison works because ModifyHealth clamps at 0, so three hits of -1 from 3
            // land on exactly 0.
            if (ArmorCurHealth == 0f)
            {

                // Trigger the boss exposure

                ModifyDestroyed();

            }

        }

    }

    public bool IsDestroyed()
    {

        return isDestroyed;

    }

    // Modify the information on the armor state
    public void ModifyDestroyed()
    {
        // Flips rather than sets, but the object is deactivated right after, so it only ever goes
        // from false to true once.
        isDestroyed = !isDestroyed;
        // Each destroyed plate adds one to the boss's lost armor count, and five of them expose
        // the core.
        theCore.ModifyArmor();
        gameObject.SetActive(false);
    }

    // Decrease the health by one if the armor is hit by a player
    public void ModifyHealth(float _value)
    {
        ArmorCurHealth += _value;
        ArmorCurHealth = Mathf.Clamp(ArmorCurHealth, 0f, 3f);
    }
}
