/*
 * Rocks the object back and forth about its z axis at 10 degrees per second. The limits compare
 * quaternion z components rather than angles: 0.18 is about 21 degrees and 0.05 about 6 degrees,
 * so the swing turns at roughly those angles.
 */
using UnityEngine;

public class FungusAnimation : MonoBehaviour {

    bool finalLimit;

	// Use this for initialization
	void Start () {
        finalLimit = true;
	}
	
	// Update is called once per frame
	void Update () {
        if (transform.localRotation.z <= .25f && finalLimit) {
            transform.Rotate(0, 0, 10 * Time.deltaTime);

            if(transform.localRotation.z > .18f) {
                finalLimit = false;
            }
        } else if (transform.rotation.z >= -0.2f) {
            transform.Rotate(0, 0, -10 * Time.deltaTime);

            if(transform.rotation.z < .05f) {
                finalLimit = true;
            }
        }
    }
}
