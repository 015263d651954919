using UnityEngine;

public class MinimapCamera : MonoBehaviour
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
            // Tracks the player horizontally only, like the main camera.
            transform.position = new Vector3(player.position.x, transform.position.y, transform.position.z);
        }
    }
}
