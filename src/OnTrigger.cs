/*
 * Reacts when a tool's child trigger touches a target, choosing what to do from the tool's own
 * name and the target's tag. It freezes dragging through DragObject.stopmoving, snaps the parent
 * tool to a fixed spot for each target name, and starts the matching finish on the parent's
 * DragObject. Targets to be removed are kept in obj and faded in LateUpdate. Each finished job
 * adds one to the shared AllTaskCompleted counter.
 */
using UnityEngine;
using System.Collections;

public class OnTrigger : MonoBehaviour {

    public Sprite PluckerSprite;
    /// <summary>
    /// The counter is static, so DragObject also increments it for plucked pins and scrubbed
    /// cracks.
    /// </summary>
    public static int AllTaskCompleted = 0;
    public GameObject[] ParticlesObj;

    /// <summary>
    /// desobj and desinj choose which fade LateUpdate runs on obj; desobj is checked first.
    /// </summary>
    bool injectionPicked;
    bool desobj;
    bool desinj;
    void OnTriggerEnter2D(Collider2D other) {

        if (name == "injection") {
            if (other.gameObject.tag == "mark") {
                DragObject.stopmoving = true;
                if (other.gameObject.name == "m1") {
                    // Each mark name has its own fixed local position. A mark with any other name
                    // leaves the tool where it is but still starts the injection.
                    transform.parent.localPosition = new Vector3(-0.1549447f, 1.762209f, transform.parent.localPosition.z);
                } else if (other.gameObject.name == "m2") {
                    transform.parent.localPosition = new Vector3(-0.6241846f, -0.7599547f, transform.parent.localPosition.z);
                } else if (other.gameObject.name == "m3") {
                    transform.parent.localPosition = new Vector3(-0.5749037f, -2.428093f, transform.parent.localPosition.z);
                } else if (other.gameObject.name == "m4") {
                    transform.parent.localPosition = new Vector3(-0.6450014f, 0.1004547f, transform.parent.localPosition.z);
                }
                obj = other.gameObject;
                desinj = true;
                // The coroutine runs on the parent's component, so the parent must carry a
                // DragObject.
                transform.parent.gameObject.GetComponent<DragObject>().StartCoroutine("ReleaseInjection", 3);
            }
        }else if (name == "plucker") {
            if (other.gameObject.tag == "Pin") {
                DragObject.stopmoving = true;

                transform.parent.gameObject.GetComponent<SpriteRenderer>().sprite = PluckerSprite;

                if (other.gameObject.name == "pin 1") {
                   transform.parent.localPosition = new Vector3(-0.88f, 1.815983f,transform.parent.localPosition.z);
                }else if(other.gameObject.name == "pin 2") {
                    transform.parent.localPosition = new Vector3(0.49f, 1.477097f, transform.parent.localPosition.z);
                }else  if (other.gameObject.name == "pin 3") {
                    transform.parent.localPosition = new Vector3(-2.300994f, 1.358455f, transform.parent.localPosition.z);
                }else if (other.gameObject.name == "pin 4") {
                    transform.parent.localPosition = new Vector3(-2.0f, -0.6127627f, transform.parent.localPosition.z);
                }

                // From here the pin is removed only after a shake, in DragObject.FixedUpdate.
                transform.parent.gameObject.GetComponent<DragObject>().ReleasePlucker(other.gameObject);
            }
        }else if (name == "orange-tube") {
            if (other.gameObject.tag == "greenfungus") {
                
                // A previous target that is still fading is destroyed at once, so obj can hold the
                // new one.
                if (obj != null) {
                    Debug.Log("yesyes" + obj.name);
                    Destroy(obj);
                }
                if(other.gameObject.name == "fungus b") {
                    // Only these two names show the child. Every other greenfungus target still
                    // counts and fades.
                    other.gameObject.transform.FindChild("blue cream").gameObject.SetActive(true);
                }else if (other.gameObject.name == "fungus b2") {
                    other.gameObject.transform.FindChild("blue cream").gameObject.SetActive(true);
                }
                GameObject.Find("SoundManager").GetComponent<Soundmanager>().PlayCreamSound();

                // The task is counted on contact, not after the fade finishes; disabling the
                // collider stops the same spot from counting again.
                AllTaskCompleted += 1;
                // Disabling this trigger's collider keeps the same spot from entering again.
                other.enabled = false;
                desobj = true;
                obj = other.gameObject;
            }
        }else if (name == "blue-tube") {
            if (other.gameObject.tag == "redfungus") {

                if(other.gameObject.name == "allergy") {
                    other.gameObject.transform.FindChild("cream").gameObject.SetActive(true);
                }else if(other.gameObject.name == "allergy 2") {
                    other.gameObject.transform.FindChild("cream").gameObject.SetActive(true);
                }

                if (obj != null) {
                    Destroy(obj);  
                }

                desobj = true;
                obj = other.gameObject;

                AllTaskCompleted += 1;
                other.enabled = false;
                GameObject.Find("SoundManager").GetComponent<Soundmanager>().PlayCreamSound();
            }
        }else if (name == "bandaid") {
            if (other.gameObject.tag == "cut") {
                DragObject.stopmoving = true;
                if(other.gameObject.name == "cut 1") {
                    other.gameObject.transform.FindChild("bandaid").gameObject.SetActive(true);
                }
                if (other.gameObject.name == "cut 2") {
                    other.gameObject.transform.FindChild("bandaid").gameObject.SetActive(true);
                }
                if (other.gameObject.name == "cut 3") {
                    other.gameObject.transform.FindChild("bandaid").gameObject.SetActive(true);
                }
                // Turning off the polygon collider keeps the same cut from triggering and counting
                // again.
                other.gameObject.transform.GetComponent<PolygonCollider2D>().enabled = false;
                // ReleaseObject raises the tool and clears stopmoving 1 s later.
                transform.parent.gameObject.GetComponent<DragObject>().StartCoroutine("ReleaseObject", 3);
                AllTaskCompleted += 1;
                GameObject.Find("SoundManager").GetComponent<Soundmanager>().PlaybandaidSound();
            }
        }

    }

    /// <summary>
    /// Dirt only fades here; nothing is counted or destroyed.
    /// </summary>
    void OnTriggerStay2D(Collider2D other) {
        if (name == "water-spray") {
            if (other.gameObject.tag == "dirt") {

                GameObject.Find("SoundManager").GetComponent<Soundmanager>().PlaywaterSound();
                ParticlesObj[0].SetActive(true);

                Color c = other.gameObject.GetComponent<SpriteRenderer>().color;
                c.a = Mathf.Lerp(c.a, 0, Time.deltaTime);
                other.gameObject.GetComponent<SpriteRenderer>().color = c;

            }
        }
    }

    /// <summary>
    /// Waits 2 s, destroys the given object and counts one task.
    /// </summary>
    IEnumerator DestroyOther(GameObject obj) {
        yield return new WaitForSeconds(2);

        Destroy(obj);
        AllTaskCompleted += 1;
        StopCoroutine("DestroyOther");
    }
    GameObject obj;
    void LateUpdate() {

        if (desobj) {
            if (obj != null) {

                Color k = obj.gameObject.GetComponent<SpriteRenderer>().color;
                k.a = Mathf.Lerp(k.a, 0, Time.deltaTime);
                obj.gameObject.GetComponent<SpriteRenderer>().color = k;

                // Child 0 gets the same colour, so cream targets need at least one child with a
                // SpriteRenderer.
                obj.gameObject.transform.GetChild(0).gameObject.GetComponent<SpriteRenderer>().color = k;

                if(k.a <= .1f) {
                    desobj = false;
                    Destroy(obj);
                }
            }
        }else if (desinj) {
            if (obj != null) {

                Color k = obj.gameObject.GetComponent<SpriteRenderer>().color;
                // Marks fade three times faster than cream spots. At 60 fps they lose about 5% of
                // the remaining alpha per frame and reach 0.1 after roughly 45 frames, about 0.75
                // s.
                k.a = Mathf.Lerp(k.a, 0, Time.deltaTime*3);
                obj.gameObject.GetComponent<SpriteRenderer>().color = k;
                
                if (k.a <= .1f) {
                    // The injection counts once the mark has faded, not on contact.
                    AllTaskCompleted += 1;
                    desinj = false;
                    Destroy(obj);
                }
            }
        }
    }

}
