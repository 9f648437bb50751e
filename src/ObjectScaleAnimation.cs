/*
 * Holds a single-step scale helper and a delayed self-destruct coroutine.
 */
using UnityEngine;
using System.Collections;

public class ObjectScaleAnimation : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    /// <summary>
    /// The break ends the loop after its first pass, so each call applies one step. For example,
    /// time 1 with deltaTime 0.02 gives a fraction of 0.98, which shrinks x and z by 0.02 from the
    /// current scale. A time of zero or less leaves the scale unchanged.
    /// </summary>
    public void LerpScale(float time) {
        Vector3 endScale = transform.localScale;
        Vector3 startScale = endScale - new Vector3(1,0,1);

        float overTime = time;

        while (time > 0.0f) {

            time -= Time.deltaTime;

            transform.localScale = Vector3.Lerp(startScale, endScale, (time / overTime));
            break;
        }
    }

    /// <summary>
    /// Waits 1 s, then destroys this object.
    /// </summary>
    IEnumerator DestroyObj() {
        yield return new WaitForSeconds(1);
       
        Destroy(gameObject);
        StopCoroutine("DestroyObj");
    }
}
