/*
 * Plays the attached AudioSource's clip with one volume and pitch pair per signal colour, rising
 * in volume and falling in pitch from red to green.
 */
using UnityEngine;

public class SignalSound : MonoBehaviour {

    AudioSource source;
	// Use this for initialization
	void Start () {
        source = GetComponent<AudioSource>();
	}

    public void red()
    {
        source.volume = 0.5f;
        source.pitch = 1.4f;
        source.Play();
    }

    public void yellow()
    {
        source.volume = 0.75f;
        source.pitch = 1.25f;
        source.Play();
    }

    public void green()
    {
        source.volume = 1f;
        source.pitch = 1.0f;
        source.Play();
    }
}
