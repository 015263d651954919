/*
 * Once per second, starting after one second, scales the bar's x to cur_Health over max_Health,
 * clamped to 0..1, so 2 of 3 gives 0.667. LateUpdate restores the rotation from Awake each frame
 * whatever the parent does.
 */
using UnityEngine;
using UnityEngine.UI;

public class HealthBarManager : MonoBehaviour
{

    public float max_Health;
    public float cur_Health;

    public GameObject healthbar;

    Quaternion rotation;

    void Awake()
    {

        rotation = transform.rotation;

    }

    void LateUpdate()
    {
        transform.rotation = rotation;
    }
    void Start()
    {
        InvokeRepeating("decreasehealth", 1, 1);
    }

    void Update()
    {
    }

    void decreasehealth()
    {
        float calc_health = cur_Health / max_Health;
        SetHealthBar(calc_health);
    }

    public void SetHealthBar(float myHealth)
    {
        healthbar.transform.localScale = new Vector3(Mathf.Clamp(myHealth, 0f, 1f), healthbar.transform.localScale.y, healthbar.transform.localScale.z);
    }

    public void UpdateHealthRatio()
    {

        this.cur_Health = this.max_Health;

    }

}
