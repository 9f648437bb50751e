using UnityEngine;

public class GuiManager : MonoBehaviour {
    // Set once a shake has plucked a pin.
    public static bool shakeBoolRelease;
}
