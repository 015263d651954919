using UnityEngine;

public class Background : MonoBehaviour
{

    private GameObject ground;

    // Set the initial values, such as colors
    void Start()
    {
        // Using .material makes a copy for this renderer, so other objects sharing the material
        // stay unchanged.
        gameObject.GetComponent<Renderer>().material.color = Color.black;
    }

    // The main loop that is updated per frame
    void Update()
    {

    }

}
