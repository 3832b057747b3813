/*
 * Plays short sound effects: a call loads a named clip from Resources and plays it once on the
 * audio component of the GameObject passed in. The clip is loaded again on every call, and
 * overlapping calls can sound together.
 */
using UnityEngine;

public class se
{
    public static void moveSound(GameObject g)
    {
        AudioClip clip = Resources.Load("sound/move") as AudioClip;
        g.audio.PlayOneShot(clip);
    }

    public static void btnSound(GameObject g)
    {
        AudioClip clip = Resources.Load("sound/btn") as AudioClip;
        g.audio.PlayOneShot(clip);
    }

    public static void shutterSound(GameObject g)
    {
        AudioClip clip = Resources.Load("sound/shutter") as AudioClip;
        g.audio.PlayOneShot(clip);
    }

    public static void cameraSound(GameObject g)
    {
    }

    public static void flightSound(GameObject g)
    {
        AudioClip clip = Resources.Load("sound/flight") as AudioClip;
        g.audio.PlayOneShot(clip);
    }
}
