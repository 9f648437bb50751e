/*
 * Builds the menu and the treatment room in code and drives them with mouse, trigger and shake
 * input, stepping the engine one Frame at a time. Load puts both level builders into Engine.levels
 * before loading, so either level number can be asked for. Room shares one hidden Tutorial and one
 * hidden Phone object among all tools, and gives each snapping or cream tool a child of its own
 * name that receives trigger messages. Drag, Drop and Shake set Input.mousePosition or
 * Input.acceleration, send the mouse messages and step frames.
 */
using UnityEngine;

/// <summary>
/// The engine's part that Unity's scene files and the player would play: builds level 0 (the menu)
/// and level 1 (the treatment room) in code, with blank sprites and sound clips, and sends the
/// mouse, trigger and shake input.
/// </summary>
public static class Scenes {
    /// <summary>
    /// One sixtieth of a second; every simulated wait and drag is counted in steps of this length.
    /// </summary>
    public const float Frame = 1 / 60f;
    /// <summary>
    /// Shared y coordinate of the row in which Tool places every tool.
    /// </summary>
    const float Bar = -3.520841f;

    /// <summary>
    /// Both builders are stored again on every call.
    /// </summary>
    public static void Load(int level) {
        Engine.levels[0] = Menu;
        Engine.levels[1] = Room;
        Application.LoadLevel(level);
        Engine.Step(Frame);
    }

    static void Menu() {
        MainMenu menu = new GameObject("MainMenu").AddComponent<MainMenu>();
        menu.panelMain = new GameObject("panelMain");
        menu.panelChar = new GameObject("panelChar");
        menu.lockParent = Child(menu.panelChar, "lockParent");
        // Program selects the character by finding the child named "0".
        foreach (string boy in new[] { "0", "1", "2" }) {
            Child(menu.panelChar, boy);
        }
    }

    static void Room() {
        GameObject camera = new GameObject("Main Camera") { tag = "MainCamera" };
        camera.AddComponent<Camera>();
        // ScreenPoint assumes this camera sits at x and y zero.
        camera.transform.position = new Vector3(0, 0, -10);

        GameObject sound = new GameObject("SoundManager");
        sound.AddComponent<AudioSource>();
        Soundmanager sounds = sound.AddComponent<Soundmanager>();
        sounds.pluckerSound = new AudioClip { name = "plucker" };
        sounds.injectionSound = new AudioClip { name = "injection" };
        sounds.bubbleSound = new AudioClip { name = "bubble" };
        sounds.rubSound = new AudioClip { name = "rub" };
        sounds.creamSound = new AudioClip { name = "cream" };
        sounds.bandaidSound = new AudioClip { name = "bandaid" };
        sounds.waterSound = new AudioClip { name = "water" };

        GameObject tutorial = Hidden("Tutorial"), phone = Hidden("Phone");
        GameObject bubbles = Hidden("bubbles"), dust = Hidden("dust"), drops = Hidden("water drops");

        // Tools stand 1.5 units apart from x = -6 to 4.5; soap and scruber get no Trigger child,
        // so Drag sends their trigger messages to the tool itself.
        Tool("soap", -6, tutorial, phone, bubbles);
        Tool("scruber", -4.5f, tutorial, phone, dust);
        DragObject injection = Tool("injection", -3, tutorial, phone);
        injection.Sprites = new[] { Blank("injection 1"), Blank("injection 2"), Blank("injection 3"), Blank("injection 4") };
        Trigger(injection);
        DragObject plucker = Tool("plucker", -1.5f, tutorial, phone);
        plucker.PluckerSprite = Blank("plucker");
        // The plucker tool and its trigger child are given different sprites.
        Trigger(plucker).PluckerSprite = Blank("plucker grip");
        Trigger(Tool("orange-tube", 0, tutorial, phone));
        Trigger(Tool("blue-tube", 1.5f, tutorial, phone));
        Trigger(Tool("bandaid", 3, tutorial, phone));
        // The water drops are handed both to the tool and to its trigger child.
        Trigger(Tool("water-spray", 4.5f, tutorial, phone, drops), drops);

        Spot("fungus", "fungus", 1, 2.5f).AddComponent<FungusAnimation>();
        Spot("crack", "crack", 2, -1);
        Spot("m1", "mark", -0.1549447f, 1.762209f);
        Spot("m2", "mark", -0.6241846f, -0.7599547f);
        Spot("m3", "mark", -0.5749037f, -2.428093f);
        Spot("m4", "mark", -0.6450014f, 0.1004547f);
        Spot("pin 1", "Pin", -0.88f, 1.815983f);
        Spot("pin 2", "Pin", 0.49f, 1.477097f);
        Spot("pin 3", "Pin", -2.300994f, 1.358455f);
        Spot("pin 4", "Pin", -2, -0.6127627f);
        // The last argument names a hidden cover child, which is shown later on the spot.
        Spot("fungus b", "greenfungus", 3, 2, "blue cream");
        Spot("fungus b2", "greenfungus", 3.5f, 0, "blue cream");
        Spot("allergy", "redfungus", -3, 2, "cream");
        Spot("allergy 2", "redfungus", -3.5f, 0, "cream");
        Spot("cut 1", "cut", 1, 0.5f, "bandaid");
        Spot("cut 2", "cut", 2, 1, "bandaid");
        Spot("cut 3", "cut", 1.5f, -2, "bandaid");
        Spot("dirt", "dirt", 0, -1.5f);
    }

    static GameObject Child(GameObject parent, string name) {
        GameObject child = new GameObject(name);
        child.transform.parent = parent.transform;
        return child;
    }

    static GameObject Hidden(string name) {
        GameObject hidden = new GameObject(name);
        hidden.SetActive(false);
        return hidden;
    }

    static Sprite Blank(string name) {
        return new Sprite { name = name };
    }

    /// <summary>
    /// The tool has no parent here, so its local position is also its world position.
    /// </summary>
    static DragObject Tool(string name, float x, GameObject tutorial, GameObject phone, params GameObject[] particles) {
        GameObject tool = new GameObject(name);
        tool.AddComponent<SpriteRenderer>().sprite = Blank(name);
        tool.transform.localPosition = new Vector3(x, Bar, 0);
        DragObject drag = tool.AddComponent<DragObject>();
        drag.Tutorials = tutorial;
        drag.Phone = phone;
        drag.ParticlesObj = particles;
        return drag;
    }

    // The tools that snap or cream react through a child of their own name.
    static OnTrigger Trigger(DragObject tool, params GameObject[] particles) {
        GameObject child = Child(tool.gameObject, tool.name);
        child.AddComponent<Collider2D>();
        OnTrigger trigger = child.AddComponent<OnTrigger>();
        trigger.ParticlesObj = particles;
        return trigger;
    }

    static GameObject Spot(string name, string tag, float x, float y, string child = null) {
        GameObject spot = new GameObject(name) { tag = tag };
        spot.AddComponent<SpriteRenderer>();
        // Only cut spots get a PolygonCollider2D; all others get a plain Collider2D.
        if (tag == "cut") {
            spot.AddComponent<PolygonCollider2D>();
        } else {
            spot.AddComponent<Collider2D>();
        }
        spot.transform.position = new Vector3(x, y, 0);
        if (child != null) {
            GameObject cover = Child(spot, child);
            cover.AddComponent<SpriteRenderer>();
            // The cover starts inactive, so Program can tell from its activeSelf whether it has
            // been shown.
            cover.SetActive(false);
        }
        return spot;
    }

    // Where the camera at the origin shows a point, in pixels of its 1280 x 720 screen.
    public static Vector3 ScreenPoint(GameObject target) {
        Vector3 p = target.transform.position;
        // 72 pixels per unit around the screen centre (640, 360); the soap at (-6, Bar) lands at
        // about (208, 106.5).
        return new Vector3(640 + 72 * p.x, 360 + 72 * p.y, 0);
    }

    public static void Frames(float seconds) {
        // The step count is how many Frame additions it takes to reach seconds, so 0.1 gives
        // roughly six steps.
        for (float t = 0; t < seconds; t += Frame) {
            Engine.Step(Frame);
        }
    }

    /// <summary>
    /// Presses the tool, drags it onto the target and holds it there; while the target's collider
    /// is on, the physics' trigger messages go to the tool's child of its own name, else the tool.
    /// </summary>
    public static void Drag(GameObject tool, GameObject target, float seconds) {
        Input.mousePosition = ScreenPoint(tool);
        tool.SendMessage("OnMouseDown");
        Input.mousePosition = ScreenPoint(target);
        // The trigger receiver is the tool's child bearing the tool's own name, if it has one.
        Transform child = tool.transform.FindChild(tool.name);
        GameObject receiver = child == null ? tool : child.gameObject;
        Collider2D collider = target.GetComponent<Collider2D>();
        // A hold of 0.05 seconds, as Drop uses, runs about three frames.
        for (int frame = 0; frame * Frame < seconds; frame++) {
            Engine.Step(Frame);
            tool.SendMessage("OnMouseDrag");
            // The collider is checked on every frame, so once a target turns its collider off, no
            // further trigger messages are sent.
            if (collider != null && collider.enabled) {
                // The first frame sends the enter message and every later frame sends stay.
                receiver.SendMessage(frame == 0 ? "OnTriggerEnter2D" : "OnTriggerStay2D", collider);
            }
        }
    }

    // Drops the tool on the target: a few frames over it, then the mouse is let go.
    public static void Drop(GameObject tool, GameObject target) {
        Drag(tool, target, 0.05f);
        tool.SendMessage("OnMouseUp");
    }

    // A sudden upward jolt of the device, read in FixedUpdate.
    public static void Shake() {
        // The jolt lasts a single frame, after which the acceleration is reset to zero.
        Input.acceleration = new Vector3(0, 1, 0);
        Engine.Step(Frame);
        Input.acceleration = Vector3.zero;
    }
}
