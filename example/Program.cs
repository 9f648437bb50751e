using System;
using UnityEngine;

// Opens the menu, chooses the free character and uses each tool once in the treatment room.
Scenes.Load(0);
MainMenu.instance.OnPlay();
MainMenu.instance.OnBoySelect(GameObject.Find("0"));
Engine.Step(Scenes.Frame);
Console.WriteLine("Level 1 loaded: " + (GameObject.Find("SoundManager") != null));

AudioSource sound = GameObject.Find("SoundManager").GetComponent<AudioSource>();

// Rubs with the soap or the water spray, which fade their target and count nothing.
void Rub(string tool, string target) {
    GameObject spot = GameObject.Find(target);
    Scenes.Drag(GameObject.Find(tool), spot, 1);
    Console.WriteLine($"{tool} on {target}: alpha {spot.GetComponent<SpriteRenderer>().color.a:F2}, sound {sound.clip.name} playing {sound.isPlaying}");
    GameObject.Find(tool).SendMessage("OnMouseUp");
}

// Drags a tool onto a target, lets go and waits; says what is left of the target and where the tool is.
void Use(string tool, string target, float wait, string child = null) {
    GameObject drag = GameObject.Find(tool), spot = GameObject.Find(target);
    Scenes.Drop(drag, spot);
    if (tool == "plucker") {
        Console.WriteLine($"plucker on {target}: phone shown {GameObject.Find("Phone") != null}, input locked {DragObject.stopmoving}; shaking");
        Scenes.Shake();
    }
    Scenes.Frames(wait);
    string shown = child == null || spot == null ? "" : $", {child} shown {spot.transform.FindChild(child).gameObject.activeSelf}";
    Console.WriteLine($"{tool} on {target}: removed {spot == null}{shown}, tool at {drag.transform.position}, tasks {OnTrigger.AllTaskCompleted}");
}

Rub("soap", "fungus");
Scenes.Drag(GameObject.Find("scruber"), GameObject.Find("crack"), 3);
GameObject.Find("scruber").SendMessage("OnMouseUp");
Console.WriteLine($"scruber on crack: removed {GameObject.Find("crack") == null}, tasks {OnTrigger.AllTaskCompleted}");
Use("injection", "m1", 1);
Use("plucker", "pin 1", 0.1f);
Use("orange-tube", "fungus b", 2.5f);
Use("blue-tube", "allergy", 2.5f);
Use("bandaid", "cut 1", 1.1f, "bandaid");
Rub("water-spray", "dirt");
