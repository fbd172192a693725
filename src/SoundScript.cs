using UnityEngine;

public enum FadeType { In, Out }

/**
 * This class plays the AudioSource of its object: once, in a loop, or fading in and out
 **/
public class SoundScript : MonoBehaviour {

    public float duration;  //The duration in seconds of a fade when none is given

    protected AudioSource source;   //The source played
    private bool fading;    //Tells whether a fade is running
    private FadeType fade;  //The way the running fade goes
    private float speed;    //The volume change per second of the running fade

    /**
     * Called at the very beginning, so that the source can be faded before Start
     **/
    void Awake () {
        NewStart();
    }

    /**
     * (Re)takes the source and drops any fade in progress
     **/
    public void NewStart () {
        source = GetComponent<AudioSource>();
        fading = false;
    }

    /**
     * This function is called before every frame, it moves the volume of a running fade
     **/
    void Update () {
        if (!fading) {
            return;
        }
        if (fade == FadeType.In) {
            source.volume = Mathf.Min(1.0f, source.volume + speed * Time.deltaTime);
            fading = source.volume < 1.0f;
        } else {
            source.volume = Mathf.Max(0.0f, source.volume - speed * Time.deltaTime);
            if (source.volume <= 0.0f) {
                fading = false;
                source.Stop();
            }
        }
    }

    public void Fade (FadeType type) {
        Fade(type, duration);
    }

    /**
     * Fades the volume between 0 and 1 over the given seconds
     * fading in a stopped source starts it from 0, fading out a stopped one leaves it stopped,
     * and the same fade asked again while it runs goes on as it was
     **/
    public void Fade (FadeType type, float seconds) {
        if (fading && fade == type) {
            return;
        }
        if (!source.isPlaying) {
            if (type == FadeType.Out) {
                return;
            }
            source.volume = 0.0f;
            source.Play();
        }
        fading = true;
        fade = type;
        speed = 1.0f / seconds;
    }

    /**
     * Fades this source one way and the other source the other way
     **/
    public void Fade (FadeType type, SoundScript other, float seconds) {
        Fade(type, seconds);
        other.Fade(type.other(), seconds);
    }

    public bool isPlaying () {
        return source.isPlaying;
    }

    public void PlayOnce () {
        source.loop = false;
        source.Play();
    }

    public void PlayLoop () {
        source.loop = true;
        source.Play();
    }

    /**
     * The current pass ends, then the source stops
     **/
    public void StopLoop () {
        source.loop = false;
    }
}
