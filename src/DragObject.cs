/*
 * Lets the player drag a tool with the mouse, snaps it back to where the drag began, and finishes
 * the pin, injection and bandage actions that OnTrigger starts. The static flags stopmoving,
 * Shakebool and ObjectName are shared with other scripts. OnTrigger sets stopmoving to freeze
 * dragging. It then either calls ReleasePlucker, after which a phone shake detected in FixedUpdate
 * removes the pin, or starts ReleaseInjection or ReleaseObject, which put the tool back and clear
 * stopmoving. Soap and scrubber contact effects run here while their triggers overlap.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class DragObject : MonoBehaviour {

    private float x;
    private float y;
    public static bool stopmoving;
    public Sprite PluckerSprite;
    private Vector3 ThisPos;
    public GameObject[]  ParticlesObj;
    public GameObject Tutorials;
    public static string ObjectName = "";
    bool release;
    private const float LowPassKernelWidthInSeconds = 1.0F;
    public GameObject Phone;
    private float LowPassFilterFactor = 0.06F;
    private Vector3 lowPassValue = Vector3.zero;
    
    private Vector3 Acc;                                               // acceleration vector
    private Vector3 DeltaAcc;
    public static bool Shakebool;
    float startTime;
    private float AccelerometerUpdateInterval = 1.0F / 60.0F;

    void Awake() {

        Shakebool = false;
        Input.multiTouchEnabled = false;
        stopmoving = false;
        AccelerometerUpdateInterval = 1.0F / 60.0F;
        // With an interval of 1/60 and a kernel width of 1 s, the factor is about 0.0167, so each
        // FixedUpdate moves the filtered value 1.67% toward the new reading.
        LowPassFilterFactor = AccelerometerUpdateInterval / LowPassKernelWidthInSeconds;
    }

    void Update() {

        // The pointer is sampled only while dragging is allowed, so a frozen tool keeps the
        // coordinates OnMouseDrag last used.
        if (stopmoving == false) {
            x = Input.mousePosition.x;
            y = Input.mousePosition.y;
        }


        if (release == true) {
            // The fraction reaches 1 after 0.4 s; for example, 0.2 s gives 0.2*5/2 = 0.5, halfway
            // up. Lerp clamps the fraction, so the position then equals the end point exactly and
            // the exact comparison below can stop the rise.
            float timeCovered = (Time.time - startTime) * 5;
            float journeyFraction = timeCovered / 2.0f;
            transform.position = Vector3.Lerp(new Vector3(ThisPos.x,-5.9f,0.0f), new Vector3(ThisPos.x,-3.520841f,0.0f), journeyFraction);

            if (transform.position == new Vector3(ThisPos.x ,-3.520841f ,0.0f)) {
                release = false;
            }

        }     
     }

    /// <summary>
    /// This is an exponential moving average of the accelerometer. Subtracting it in FixedUpdate
    /// leaves only sudden changes, so a phone held tilted does not count as a shake.
    /// </summary>
    private Vector3 LowPassFilter(Vector3 newSample)
    {
        lowPassValue = Vector3.Lerp(lowPassValue, newSample, LowPassFilterFactor);
        return lowPassValue;
    }
 

    void FixedUpdate()
    {

        Acc = Input.acceleration;


        DeltaAcc = Acc - LowPassFilter(Acc);


        // A jump of 0.7 g on the y axis away from the smoothed value counts as a shake. It acts
        // only after ReleasePlucker has set Shakebool and stored the pin.
        if (Mathf.Abs(DeltaAcc.y) >= 0.7f) 
        {
            if (Shakebool == true && pinObject != null) {

                GameObject.Find("SoundManager").GetComponent<Soundmanager>().PlayPluckerSound();

                OnTrigger.AllTaskCompleted += 1;
                GuiManager.shakeBoolRelease = true;
                Shakebool = false;
                Phone.SetActive(false);
                gameObject.GetComponent<SpriteRenderer>().sprite = PluckerSprite;



                Destroy(pinObject);

                stopmoving = false;

                transform.localPosition = ThisPos;
                ObjectName = "";

            }
        }

    }

    void OnMouseDown()
    {
        if (stopmoving == false) {
            Tutorial.runonce = true;
            ObjectName = name;
            // This start position is restored on mouse up and at the end of the pluck and
            // injection paths.
            ThisPos = transform.localPosition;
            Tutorials.SetActive(true);
        }
    }

    void OnMouseDrag()
    {

        if (stopmoving == false) {
            // Depth 10 places the object 10 world units in front of the main camera.
            transform.position = Camera.main.ScreenToWorldPoint(new Vector3(x, y, 10));
        }

    }

    void OnMouseUp()
    {
        if (stopmoving == false) {
            transform.localPosition = ThisPos;

           

            foreach(GameObject obj in ParticlesObj) {
                obj.SetActive(false);
            }

            GameObject.Find("SoundManager").GetComponent<Soundmanager>().StopSounds();
            
        }

        Tutorial.runonce = true;
        ObjectName = "";
       
    }
    GameObject pinObject;
    public void ReleasePlucker(GameObject go) {
        pinObject = go;
        Shakebool = true;
        Phone.SetActive(true); 
    }

    /// <summary>
    /// Sprites must hold at least four entries. After a 0.5 s wait the tool drops 0.35 and steps
    /// through four frames 0.1 s apart. It then clears stopmoving and returns to its start
    /// position.
    /// </summary>
    IEnumerator ReleaseInjection() {
        yield return new WaitForSeconds(.5f);
        GameObject.Find("SoundManager").GetComponent<Soundmanager>().PlayinjectionSound();
        transform.localPosition = new Vector3(transform.localPosition.x,transform.localPosition.y - .35f,transform.localPosition.z);
        gameObject.GetComponent<SpriteRenderer>().sprite = Sprites[0];
        yield return new WaitForSeconds(.1f);
        gameObject.GetComponent<SpriteRenderer>().sprite = Sprites[1];
        yield return new WaitForSeconds(.1f);
        gameObject.GetComponent<SpriteRenderer>().sprite = Sprites[2];
        yield return new WaitForSeconds(.1f);
        gameObject.GetComponent<SpriteRenderer>().sprite = Sprites[3];
        
        stopmoving = false;
        transform.localPosition = ThisPos;
        ObjectName = "";
        StopCoroutine("ReleaseInjection");
    }

    /// <summary>
    /// Starts the rise that Update drives and keeps dragging frozen for 1 s, longer than the 0.4 s
    /// rise.
    /// </summary>
    IEnumerator ReleaseObject() {
        startTime = Time.time;
        release = true;
        ObjectName = "";

        yield return new WaitForSeconds(1);
        stopmoving = false;
       

        StopCoroutine("ReleaseObject");
    }

    public Sprite[] Sprites;
    void OnTriggerStay2D(Collider2D other) {
        if (name == "soap" || name == "soapfront") {

            if (other.gameObject.tag == "fungus") {

                GameObject.Find("SoundManager").GetComponent<Soundmanager>().PlaybubbleSound();

                    ParticlesObj[0].transform.position = transform.position;
                    ParticlesObj[0].SetActive(true);

                    Color c = other.gameObject.GetComponent<SpriteRenderer>().color;
                    // Alpha decays exponentially while the soap touches: at 60 fps it loses about
                    // 3.3% of what remains each frame.
                    c.a = Mathf.Lerp(c.a, 0, Time.deltaTime * 2);
                    other.gameObject.GetComponent<SpriteRenderer>().color = c;

                    if (c.a <= .1f) {
                        c.a = 0;
                    }

                }

        }else  if (name == "scruber") {
            if (other.gameObject.tag == "crack") {
                GameObject.Find("SoundManager").GetComponent<Soundmanager>().PlayRubSound();
                ParticlesObj[0].transform.position = transform.position;
                ParticlesObj[0].SetActive(true);

                Color c = other.gameObject.GetComponent<SpriteRenderer>().color;
                c.a = Mathf.Lerp(c.a, 0, Time.deltaTime);
                other.gameObject.GetComponent<SpriteRenderer>().color = c;

                // With deltaTime at 1/60, alpha falls from 1 to 0.1 after about 137 frames,
                // roughly 2.3 s of scrubbing. Only then is the crack counted and destroyed.
                if (c.a <= .1f) {
                    OnTrigger.AllTaskCompleted += 1;
                    Destroy(other.gameObject);
                }

            }
        }
    }

}
