/*
 * Plays named sound effects as one-shots through the AudioSource on this object, which other code
 * reaches through a static instance set in Awake.
 */
using UnityEngine;

public class SoundManager : MonoBehaviour
{
    public AudioSource AuSourceThemes, AuSource;

    public AudioClip jump, knife, dieTouch, dieFall, newRecord, touch, demonExplore, Saw, victory, gameover, walk;

    public static SoundManager instance { get; set; }
    void Awake ()
    {
        // The instance stays null until Awake runs. If several SoundManagers exist, the last one
        // to wake replaces it.
        instance = this;
    }

    void sound(AudioClip _clip)
    {
        // PlayOneShot lets clips overlap instead of cutting off the one already playing.
        // GetComponent looks up the source again on every call.
        GetComponent<AudioSource>().PlayOneShot(_clip);
    }
    public void soundTouch()
    {
        sound(touch);
    }
    public void soundDieTouch()
    {
        sound(dieTouch);
    }
    public void soundDieFall()
    {
        sound(dieFall);
    }

    public void soundJump()
    {
        sound(jump);
    }

    public void soundNewRecord()
    {
        sound(newRecord);
    }

    public void soundKnife()
    {
        sound(knife);
    }

    public void soundDemonExplore()
    {
        sound(demonExplore);
    }

    public void soundSaw()
    {
        sound(Saw);
    }

    public void soundVictory()
    {
        sound(victory);
    }

    public void soundGameover()
    {
        sound(gameover);
    }

    public void soundWalk()
    {
        sound(walk);
    }
}
