/*
 * Plays the attached AudioSource whenever another object sends it the Play message.
 */
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class Static : MonoBehaviour
{
    private AudioSource sfx;

	// Use this for initialization
	void Start ()
    {
        sfx = GetComponent<AudioSource>();
    }

    void Play()
    {
        sfx.Play();
    }
}
