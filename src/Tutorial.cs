using UnityEngine;

public class Tutorial : MonoBehaviour {
    // Set whenever a tool is pressed or released.
    public static bool runonce;
}
