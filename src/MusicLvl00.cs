/*
 * Each frame moves the attached AudioSource's volume toward full or silent, depending on the flag
 * set through the Fade message.
 */
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class MusicLvl00 : MonoBehaviour
{
    private AudioSource music;
    public float fadeSpeed;
    private float volume;
    private bool state = true;

    // Use this for initialization
    void Start ()
    {
        music = GetComponent<AudioSource>();
    }

    // Update is called once per frame
    void Update ()
    {
		if(state)
        {
            // Volume rises by fadeSpeed per second and clamps at 1; with fadeSpeed 0.5, fading in
            // from 0 takes two seconds.
            volume += fadeSpeed * Time.deltaTime;
            if(volume > 1)
            {
                volume = 1;
            }
        }
        else
        {
            volume -= fadeSpeed * Time.deltaTime;
            if (volume < 0)
            {
                volume = 0;
            }
        }
        // volume starts at 0, so the music fades in from silence unless Fade(false) arrives first.
        music.volume = volume;
    }

    void Fade(bool v)
    {
        state = v;
    }
}
