/*
 * Mirrors the object horizontally according to the sign of the raw horizontal input, keeping the
 * last direction when the input is zero and using the scale captured in Awake.
 */
using UnityEngine;

public class FaceDirection : MonoBehaviour {

    Vector3 objectScale;
    float direction = 1f;

    void Awake() {
        objectScale = gameObject.transform.localScale;
    }

    void Update(){
        if (Input.GetAxisRaw("Horizontal") > 0){
            direction = 1;
        }else if (Input.GetAxisRaw("Horizontal") < 0){
            direction = -1;
        }
        transform.localScale = new Vector3(direction * objectScale.x, objectScale.y, objectScale.z);
    }
}
