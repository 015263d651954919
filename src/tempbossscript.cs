/*
 * Spins this object about its z axis and watches five armor objects, latching a flag as each
 * becomes inactive in the hierarchy; once all five are latched, the orb is tinted red.
 */
using UnityEngine;

public class tempbossscript : MonoBehaviour
{
    Vector3 rotationEuler;
    BossController BC;
    public GameObject Orb;
    public GameObject bossArmor1, bossArmor2, bossArmor3, bossArmor4, bossArmor5;

    /// <summary>
    /// These flags are set but never cleared, so a piece that is reactivated later still counts as
    /// down.
    /// </summary>
    private bool Armor1Down, Armor2Down, Armor3Down, Armor4Down, Armor5Down;
    // Start is called before the first frame update
    void Start()
    {
        BC = gameObject.GetComponent<BossController>();
    }

    // Update is called once per frame
    void Update()
    {
        // The angle accumulates at -50 degrees per second; for example, after two seconds z is
        // -100.
        rotationEuler += Vector3.forward * -50f * Time.deltaTime;
        transform.rotation = Quaternion.Euler(rotationEuler);
        if (!bossArmor1.activeInHierarchy)
        {
            Armor1Down = true;
        }
        if (!bossArmor2.activeInHierarchy)
        {
            Armor2Down = true;
        }
        if (!bossArmor3.activeInHierarchy)
        {
            Armor3Down = true;
        }
        if (!bossArmor4.activeInHierarchy)
        {
            Armor4Down = true;
        }
        if (!bossArmor5.activeInHierarchy)
        {
            Armor5Down = true;
        }

        if (Armor1Down && Armor2Down && Armor3Down && Armor4Down && Armor5Down)
        {
            Orb.GetComponent<Renderer>().material.color = Color.red;
        }
    }
}
