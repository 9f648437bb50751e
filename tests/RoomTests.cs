/*
 * Exercises the treatment-room tools in scene 1 by dragging or dropping them onto named spots with
 * the Scenes helpers and stepping frames. Each check then reads positions, sprite alpha, sprite
 * names, the SoundManager's clip and the static DragObject and OnTrigger fields. Task counts are
 * compared against the value read at the start of a test, not against an absolute number.
 */
using UnityEngine;
using Xunit;

public class RoomTests {

    static GameObject Find(string name) => GameObject.Find(name);

    /// <summary>
    /// Looked up afresh each time, because a scene load destroys the previous SoundManager.
    /// </summary>
    static AudioSource Sound => Find("SoundManager").GetComponent<AudioSource>();

    /// <summary>
    /// The fading tools lower this value from 1; spots whose alpha is checked need a
    /// SpriteRenderer.
    /// </summary>
    static float Alpha(GameObject spot) => spot.GetComponent<SpriteRenderer>().color.a;

    static string SpriteName(GameObject tool) => tool.GetComponent<SpriteRenderer>().sprite.name;

    [Fact]
    public void DraggedToolFollowsThePointerAndGoesHomeOnRelease() {
        Scenes.Load(1);
        GameObject scrubber = Find("scruber");
        Vector3 home = scrubber.transform.localPosition;
        Scenes.Drag(scrubber, Find("crack"), 0.1f);
        Assert.Equal("scruber", DragObject.ObjectName);
        Assert.NotNull(Find("Tutorial"));
        Vector3 pointer = Input.mousePosition;
        // The tool must sit exactly at the pointer's world point with z 10, which the camera adds
        // to its own z.
        Assert.Equal(Camera.main.ScreenToWorldPoint(new Vector3(pointer.x, pointer.y, 10)), scrubber.transform.position);
        Assert.True(Sound.isPlaying);

        scrubber.SendMessage("OnMouseUp");
        // Release must put localPosition back exactly at the home value read before the drag, stop
        // the sound, clear ObjectName and leave no dust.
        Assert.Equal(home, scrubber.transform.localPosition);
        Assert.Null(Find("dust"));
        Assert.False(Sound.isPlaying);
        Assert.Equal("", DragObject.ObjectName);

        // With stopmoving set by hand, a drag must neither move the tool nor claim ObjectName.
        DragObject.stopmoving = true;
        Scenes.Drag(scrubber, Find("crack"), 0.1f);
        Assert.Equal(home, scrubber.transform.localPosition);
        Assert.Equal("", DragObject.ObjectName);
    }

    [Fact]
    public void SoapFadesFungusWithBubblesAndLeavesOtherSpots() {
        Scenes.Load(1);
        GameObject soap = Find("soap"), fungus = Find("fungus");
        // Soap over dirt must do nothing: alpha stays 1 and no bubbles appear.
        Scenes.Drag(soap, Find("dirt"), 0.1f);
        Assert.Equal(1, Alpha(Find("dirt")));
        Assert.Null(Find("bubbles"));

        Scenes.Drag(soap, fungus, 1);
        // One second of rubbing takes fungus alpha into 0.12 to 0.15, and the bubbles sit exactly
        // at the soap's position.
        Assert.InRange(Alpha(fungus), 0.12f, 0.15f);
        Assert.Equal(soap.transform.position, Find("bubbles").transform.position);
        Assert.Equal("bubble", Sound.clip.name);
        Assert.True(Sound.isPlaying);
    }

    [Fact]
    public void ScrubberRemovesTheCrackOnceFadedToATenth() {
        Scenes.Load(1);
        GameObject scrubber = Find("scruber"), crack = Find("crack");
        int tasks = OnTrigger.AllTaskCompleted;
        // Two seconds fade the crack to 0.11 to 0.15, still above the tenth that removes it, so
        // nothing is counted yet; one more second removes it and counts one task.
        Scenes.Drag(scrubber, crack, 2);
        Assert.InRange(Alpha(crack), 0.11f, 0.15f);
        Assert.Equal("rub", Sound.clip.name);
        Assert.Equal(tasks, OnTrigger.AllTaskCompleted);

        Scenes.Drag(scrubber, crack, 1);
        Assert.True(crack == null);
        Assert.Equal(tasks + 1, OnTrigger.AllTaskCompleted);
    }

    [Fact]
    public void InjectionSnapsToItsMarkPlaysItsFramesAndRemovesTheMark() {
        Scenes.Load(1);
        GameObject needle = Find("injection"), mark = Find("m2");
        Vector3 home = needle.transform.localPosition;
        int tasks = OnTrigger.AllTaskCompleted;
        // The drop on m2 snaps the needle to a fixed local point for that mark and locks input.
        Scenes.Drop(needle, mark);
        Assert.True(DragObject.stopmoving);
        Assert.Equal(new Vector3(-0.6241846f, -0.7599547f, 0), needle.transform.localPosition);

        // After 0.52 s the needle is 0.35 below the snap point and shows its first frame, and the
        // mark still exists.
        Scenes.Frames(0.52f);
        Assert.Equal(-0.7599547f - .35f, needle.transform.localPosition.y, 5);
        Assert.Equal("injection 1", SpriteName(needle));
        Assert.Equal("injection", Sound.clip.name);
        Assert.True(mark != null);

        // After 0.35 s more it shows the fourth frame and is back home, input is free, the mark is
        // gone and one task is counted.
        Scenes.Frames(0.35f);
        Assert.Equal("injection 4", SpriteName(needle));
        Assert.Equal(home, needle.transform.localPosition);
        Assert.False(DragObject.stopmoving);
        Assert.True(mark == null);
        Assert.Equal(tasks + 1, OnTrigger.AllTaskCompleted);
    }

    [Fact]
    public void InjectionOnAnUnlistedMarkStaysWhereItWasDropped() {
        Scenes.Load(1);
        GameObject needle = Find("injection"), mark = Find("m3");
        // Renamed to m5, a mark with no snap point, the needle must stay where it was dropped, at
        // the mark's own position, with input still locked.
        mark.name = "m5";
        Scenes.Drag(needle, mark, 0.01f);
        Assert.True(DragObject.stopmoving);
        Assert.Equal(mark.transform.position, needle.transform.position);
    }

    [Fact]
    public void PluckerSnapsToAPinAndOneShakePlucksIt() {
        Scenes.Load(1);
        GameObject plucker = Find("plucker"), pin = Find("pin 3");
        Vector3 home = plucker.transform.localPosition;
        int tasks = OnTrigger.AllTaskCompleted;
        // On pin 3 the plucker takes its grip sprite, snaps to a fixed point, shows Phone and
        // locks input.
        Scenes.Drop(plucker, pin);
        Assert.Equal("plucker grip", SpriteName(plucker));
        Assert.Equal(new Vector3(-2.300994f, 1.358455f, 0), plucker.transform.localPosition);
        Assert.NotNull(Find("Phone"));
        Assert.True(DragObject.stopmoving);

        // One shake plays the plucker sound, counts a task, removes Phone and the pin, and sends
        // the plucker home with its normal sprite.
        Scenes.Shake();
        Assert.Equal("plucker", Sound.clip.name);
        Assert.Equal(tasks + 1, OnTrigger.AllTaskCompleted);
        Assert.Null(Find("Phone"));
        Assert.True(pin == null);
        Assert.Equal("plucker", SpriteName(plucker));
        Assert.Equal(home, plucker.transform.localPosition);
        Assert.False(DragObject.stopmoving);

        // A second shake a tenth of a second later, with no pin held, counts nothing.
        Scenes.Frames(0.1f);
        Scenes.Shake();
        Assert.Equal(tasks + 1, OnTrigger.AllTaskCompleted);
    }

    /// <summary>
    /// Each row pairs a tube with the spot it treats and the name of the cover child that appears
    /// on that spot.
    /// </summary>
    [Theory]
    [InlineData("orange-tube", "fungus b2", "blue cream")]
    [InlineData("blue-tube", "allergy 2", "cream")]
    public void TubeCreamsItsSpotCountsItAndFadesItAway(string tube, string target, string cream) {
        Scenes.Load(1);
        GameObject spot = Find(target);
        GameObject cover = spot.transform.FindChild(cream).gameObject;
        int tasks = OnTrigger.AllTaskCompleted;
        // Half a second on the spot shows the cover, counts one task at once and starts a fade in
        // which cover and spot share the same alpha.
        Scenes.Drag(Find(tube), spot, 0.5f);
        Assert.True(cover.activeSelf);
        Assert.Equal("cream", Sound.clip.name);
        Assert.Equal(tasks + 1, OnTrigger.AllTaskCompleted);
        Assert.InRange(Alpha(spot), 0.55f, 0.7f);
        Assert.Equal(Alpha(spot), Alpha(cover));
        // Touching the spot again while it fades counts nothing more.
        Scenes.Drag(Find(tube), spot, 0.05f);

        // After release, two seconds of frames finish the fade: the spot is destroyed and still
        // only one task is counted.
        Find(tube).SendMessage("OnMouseUp");
        Scenes.Frames(2);
        Assert.True(spot == null);
        Assert.Equal(tasks + 1, OnTrigger.AllTaskCompleted);
    }

    [Fact]
    public void BandaidCoversACutOnceAndTheToolRisesHome() {
        Scenes.Load(1);
        GameObject bandaid = Find("bandaid"), cut = Find("cut 2");
        float homeX = bandaid.transform.position.x;
        int tasks = OnTrigger.AllTaskCompleted;
        // The drop shows the cut's bandaid child, disables its collider and counts one task at
        // once.
        Scenes.Drop(bandaid, cut);
        Assert.True(cut.transform.FindChild("bandaid").gameObject.activeSelf);
        Assert.False(cut.GetComponent<PolygonCollider2D>().enabled);
        Assert.Equal("bandaid", Sound.clip.name);
        Assert.Equal(tasks + 1, OnTrigger.AllTaskCompleted);

        // 0.4 s later the tool is at its home x but at y -3.520841, and input is still locked; by
        // 1.05 s in all it is free.
        Scenes.Frames(0.4f);
        Assert.Equal(new Vector3(homeX, -3.520841f, 0), bandaid.transform.position);
        Assert.True(DragObject.stopmoving);
        Scenes.Frames(0.65f);
        Assert.False(DragObject.stopmoving);

        // Dragging onto the covered cut again must count nothing.
        Scenes.Drag(bandaid, cut, 0.05f);
        Assert.Equal(tasks + 1, OnTrigger.AllTaskCompleted);
    }

    [Fact]
    public void WaterSprayFadesDirtWithoutCounting() {
        Scenes.Load(1);
        GameObject spray = Find("water-spray"), dirt = Find("dirt");
        int tasks = OnTrigger.AllTaskCompleted;
        // One second of spraying leaves dirt at 0.3 to 0.45 alpha, shows water drops, plays the
        // water clip and counts nothing.
        Scenes.Drag(spray, dirt, 1);
        Assert.InRange(Alpha(dirt), 0.3f, 0.45f);
        Assert.NotNull(Find("water drops"));
        Assert.Equal("water", Sound.clip.name);
        Assert.True(Sound.isPlaying);
        Assert.Equal(tasks, OnTrigger.AllTaskCompleted);
    }

    [Fact]
    public void FungusRocksBetweenItsLimits() {
        Scenes.Load(1);
        Transform fungus = Find("fungus").transform;
        // Runs three phases, rising until the z component of the rotation quaternion (not degrees)
        // passes 0.18, falling below 0.05, then rising again. Each phase must take 60 to 299
        // frames, and the 300-frame cap ends a phase that never turns.
        foreach (bool rising in new[] { true, false, true }) {
            float limit = rising ? .18f : .05f;
            int frames = 0;
            while ((rising ? fungus.localRotation.z <= limit : fungus.localRotation.z >= limit) && frames++ < 300) {
                Engine.Step(Scenes.Frame);
            }
            Assert.InRange(frames, 60, 299);
        }
    }

    [Fact]
    public void ScaleAnimationShrinksByOneFramesShareAndDestroysAfterASecond() {
        Scenes.Load(1);
        GameObject thing = new GameObject("thing");
        ObjectScaleAnimation scale = thing.AddComponent<ObjectScaleAnimation>();
        // A single LerpScale(0.5f) call must take x and z from 1 to 1 - Scenes.Frame / 0.5 and
        // leave y at 1.
        scale.LerpScale(0.5f);
        Assert.Equal(1 - Scenes.Frame / 0.5f, thing.transform.localScale.x, 5);
        Assert.Equal(1, thing.transform.localScale.y);
        Assert.Equal(1 - Scenes.Frame / 0.5f, thing.transform.localScale.z, 5);

        // DestroyObj, started by name, must keep the object for 0.9 s and have destroyed it by 1.1
        // s.
        scale.StartCoroutine("DestroyObj");
        Scenes.Frames(0.9f);
        Assert.True(thing != null);
        Scenes.Frames(0.2f);
        Assert.True(thing == null);
    }
}
