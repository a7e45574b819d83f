/*
 * Loads the blast and metal-hit clips and the explosion and metal-impact prefabs in Start. It also
 * carries a helper that plays a clip once from a throwaway audio object.
 */
using UnityEngine;

public class BulletAttack : MonoBehaviour {

    AudioClip blast;
    AudioClip metalHit;
    GameObject explosion;
    GameObject MetalEffect;
    void Start () {
		blast = Resources.Load("blast") as AudioClip;
		metalHit = Resources.Load("Bullet hitting metal") as AudioClip;
		explosion = Resources.Load("Explosion") as GameObject;
		MetalEffect = Resources.Load ("MetalImpact") as GameObject;
	}

	void OnCollisionEnter(Collision col)
    {
     
    }


    /// <summary>
    /// Spawns an object at this transform with an AudioSource. spatialBlend equals type, with
    /// linear rolloff when it is 1, and the object is destroyed after the clip's length, so clip
    /// must be loaded.
    /// </summary>
    AudioSource SoundHandler(float type, float volume, AudioClip clip, float maxDistance, bool playOnAwake, bool loop)
    {
        GameObject soundGameObject = new GameObject("explosion");
        soundGameObject.transform.position = transform.position;
        AudioSource audioSource = soundGameObject.AddComponent<AudioSource>();
        if (type == 1)
        {
            audioSource.rolloffMode = AudioRolloffMode.Linear;
        }
        audioSource.enabled = true;
        audioSource.clip = clip;
        audioSource.maxDistance = maxDistance;
        audioSource.playOnAwake = playOnAwake;
        audioSource.loop = loop;
        audioSource.volume = volume;
        audioSource.priority = 4;
        audioSource.spatialBlend = type;
        audioSource.Play();
        Destroy(soundGameObject, audioSource.clip.length);
        return audioSource;
    }


}
