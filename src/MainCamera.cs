using UnityEngine;

public class MainCamera : MonoBehaviour
{

    public Transform player;

    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        if (player != null)
        {
            // Follows the player on x only, so height and depth stay fixed.
            transform.position = new Vector3(player.position.x, transform.position.y, transform.position.z);
        }
    }
}
