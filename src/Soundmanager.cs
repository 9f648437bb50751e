using UnityEngine;

/// <summary>
/// Plays the tools' sounds on the AudioSource of the object named "SoundManager".
/// </summary>
public class Soundmanager : MonoBehaviour {

    public AudioClip pluckerSound, injectionSound, bubbleSound, rubSound, creamSound, bandaidSound, waterSound;

    public void PlayPluckerSound() {
        Play(pluckerSound, true);
    }

    public void PlayinjectionSound() {
        Play(injectionSound, true);
    }

    // Bubble, rub and water are asked for every frame of a rub, so a clip already playing goes on.
    public void PlaybubbleSound() {
        Play(bubbleSound, false);
    }

    public void PlayRubSound() {
        Play(rubSound, false);
    }

    public void PlayCreamSound() {
        Play(creamSound, true);
    }

    public void PlaybandaidSound() {
        Play(bandaidSound, true);
    }

    public void PlaywaterSound() {
        Play(waterSound, false);
    }

    public void StopSounds() {
        GetComponent<AudioSource>().Stop();
    }

    void Play(AudioClip clip, bool restart) {
        AudioSource source = GetComponent<AudioSource>();
        if (restart || !source.isPlaying || source.clip != clip) {
            source.clip = clip;
            source.Play();
        }
    }
}
