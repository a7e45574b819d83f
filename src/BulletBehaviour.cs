/*
 * Resolves projectile hits for two kinds of bullet. Start loads the shared sound and effect assets
 * and sets speed: 15 for tank shells, which also look up the Player-tagged object, and 30 for
 * machine-gun rounds. On collision, a machine-gun round damages a JeepAI or BikeAI, plays an
 * impact sound, spawns effects and deactivates a target left at zero health. A tank shell damages
 * the Player's HeliMovement through either a collision or a trigger. The bullet destroys itself
 * after any hit it handles.
 */
using UnityEngine;

public class BulletBehaviour : MonoBehaviour {
    AudioClip blast;
    AudioClip metalHit;
    GameObject explosion;
    public float speed;
    GameObject target;
    /// <summary>
    /// Chosen in the Inspector; it selects both the speed set in Start and the branch taken on each
    /// hit.
    /// </summary>
    public enum bulletType
    {
        TankBullet, MachineGunBullet
    }
    public bulletType _bulletType;
    GameObject MetalEffect;

	// Use this for initialization
	void Start () {
        
		blast = Resources.Load("blast") as AudioClip;
        metalHit = Resources.Load("Bullet hitting metal") as AudioClip;
        explosion = Resources.Load("Explosion") as GameObject;
        MetalEffect = Resources.Load("MetalImpact") as GameObject;
        
        if (_bulletType == bulletType.TankBullet)
        {
            speed = 15;
            target = GameObject.FindGameObjectWithTag("Player");
        }
        else if (_bulletType == bulletType.MachineGunBullet)
        {
            speed = 30;
        }
	}


	

	// Update is called once per frame
	void Update () {
        if (_bulletType == bulletType.TankBullet)
        {
        }
    }

    void OnCollisionEnter(Collision col)
    {
        // Hits on anything other than a jeep or a bike leave the machine-gun round in place.
        if (_bulletType == bulletType.MachineGunBullet)
        {
            if (col.gameObject.GetComponent<JeepAI>() != null)
            {
                print("jeep detected");
                SoundHandler(1, 1, metalHit, 1000, false, false);     
                // The first contact point and its normal place the sparks and orient them to face
                // out of the hit surface.
                ContactPoint contact = col.contacts[0];
                Quaternion rot = Quaternion.FromToRotation(Vector3.up, contact.normal);
                Vector3 pos = contact.point;
                var shootingEffect = (GameObject)Instantiate(MetalEffect, pos, rot);
                Destroy(shootingEffect, 2f);
                // Each round takes 25 from a jeep, and health is read back at once, so the round
                // that brings it to 0 or below also deactivates it.
                col.gameObject.GetComponent<JeepAI>().Damage(25);
                if (col.gameObject.GetComponent<JeepAI>().health <= 0)
                {
                    SoundHandler(1, 1, blast, 5000, true, false);
                    var blasting = (GameObject)Instantiate(explosion, pos, rot);
                    Destroy(blasting, 2f);
                    col.gameObject.SetActive(false);
                }
                Destroy(gameObject);
            }
            else if (col.gameObject.GetComponent<BikeAI>() != null)
            {
                SoundHandler(1, 1, metalHit, 1000, false, false);
                // Bikes take 50 per round, so a bike at 100 health falls on the second hit.
                // BikeAI.Damage runs its own blast first, then this branch adds another and
                // deactivates the bike, which fires BikeAI.OnDisable.
                col.gameObject.GetComponent<BikeAI>().Damage(50);
                if (col.gameObject.GetComponent<BikeAI>().health <= 0)
                {
                    SoundHandler(1, 1, blast, 5000, true, false);
                    ContactPoint contact = col.contacts[0];
                    Quaternion rot = Quaternion.FromToRotation(Vector3.up, contact.normal);
                    Vector3 pos = contact.point;
                    var blasting = (GameObject)Instantiate(explosion, pos, rot);
                    Destroy(blasting, 2f);
                    col.gameObject.SetActive(false);
                }
                Destroy(gameObject);
            }
        }
        else if (_bulletType == bulletType.TankBullet)
        {
            // Tank shells react only to the Player tag. The collision path deals 5 and shows an
            // explosion at zero health, while the trigger path below deals 2 and plays only sound.
            if (col.gameObject.tag == "Player")
            {
                col.gameObject.GetComponent<HeliMovement>().Damage(5);
                if (col.gameObject.GetComponent<HeliMovement>().health <= 0)
                {
                    print("explosion");
                    SoundHandler(1, 1, blast, 500, true, false);
                    ContactPoint contact = col.contacts[0];
                    Quaternion rot = Quaternion.FromToRotation(Vector3.up, contact.normal);
                    Vector3 pos = contact.point;
                    var blasting = (GameObject)Instantiate(explosion, pos, rot);
                    Destroy(blasting, 2f);
                }
                Destroy(gameObject);
            }
        }
        
    }

    void OnTriggerEnter(Collider coll)
    {
        if(_bulletType == bulletType.TankBullet)
        {
            if (coll.gameObject.tag == "Player")
            {
                coll.gameObject.GetComponent<HeliMovement>().Damage(2);
                if (coll.gameObject.GetComponent<HeliMovement>().health <= 0)
                {
                    print("explosion");
                    SoundHandler(1, 1, blast, 500, true, false);
                }
                Destroy(gameObject);
            }
        }
        
    }



    /// <summary>
    /// Same throwaway-source helper as in BikeAI: spatialBlend equals type, and the object lives
    /// only for the clip's length.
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
