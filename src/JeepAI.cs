/*
 * Drives an enemy jeep around a looping waypoint path, computes a race-position score, shoots at
 * the player and tracks damage. Awake loads GameData and the bullet prefab and takes the hierarchy
 * root as the game manager. Start then uses the level number and VehicleType to either deactivate
 * the jeep or start its firing coroutine. Update holds the jeep's position for a start delay, then
 * moves it toward each waypoint and counts laps per jeep type in GameData. Damage destroys the
 * jeep at zero health, and its OnDisable updates the manager's enemy list and jeep counter.
 */
using System;

using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

public class JeepAI : MonoBehaviour
{
    AudioClip playerDeath;
    ConstantForce _constantForce;
    GameObject explosion;
    AudioClip blast;
    Image healthBar;
    float jeepMove;
    GameObject GameManager;
    public float counter;
    int TempPoints;
    public VehicleType _jeepType;
    [HideInInspector]
    public float distance;
    [HideInInspector]
    public int health;
    GameObject Gun;
    GameObject bullet;
    GameObject bulletSpawnPt;
    public float speed;
    GameData _gameData;
    public int currPt;
    public GameObject[] waypoints;
   
    GameObject Player;

    void Awake()
    {
        _gameData = Resources.Load("GameData") as GameData;
        bullet = Resources.Load("Bullet") as GameObject;
        // The jeep must sit under the object carrying RallyGameManager, because OnDisable reads
        // that component from the root.
        GameManager = transform.root.gameObject;

    }

    // Use this for initialization
    void Start()
    {
        
        Player = GameObject.FindGameObjectWithTag("Player");
        explosion = Resources.Load("Explosion") as GameObject;
        blast = Resources.Load("blast") as AudioClip;
        healthBar = transform.FindChild("Canvas").FindChild("Epower").GetComponent<Image>();


        jeepMove = 5;
        distance = 0;
        TempPoints = 0;

        // Levels 2, 3 and 5 remove every jeep, and levels 4 and 8 remove only Jeep_2.
        // SetActive(false) calls OnDisable right away, which lowers jeepCounter, while the rest of
        // Start still runs.
        if(_gameData.LevelNo == 2 || _gameData.LevelNo == 3 || _gameData.LevelNo == 5)
        {
            gameObject.SetActive(false);
        }
        else if(_gameData.LevelNo == 4 || _gameData.LevelNo == 8)
        {
            if (_jeepType == VehicleType.Jeep_2)
            {
                gameObject.SetActive(false);
            }
            else
            {
                StartCoroutine(BulletGenerator());
            }
        }
        else
        {
            StartCoroutine(BulletGenerator());
        }

        health = 100;
        Gun = transform.FindChild("military_jeep_yellow_gun_bottom").FindChild("Gun").gameObject;
        bulletSpawnPt = Gun.transform.FindChild("BulletSpawnPt").gameObject;

    }

    /// <summary>
    /// The score is laps*1000 + TempPoints*100 + distance from the previous waypoint. For example,
    /// 2 laps, 3 waypoints reached and 4.5 units gives 2304.5. TempPoints counts every waypoint
    /// reached since Start, across laps.
    /// </summary>
    void RacingPosCalc(int LapCount, int waypointCount, float distanceToPreviousWaypoint)
    {

        counter = (LapCount * 1000) + (TempPoints * 100) + distanceToPreviousWaypoint;
    }

    // Update is called once per frame
    void Update()
    {

        // jeepMove counts down from 5 at 1 per second, and position stays fixed until it reaches
        // 0.
        if(jeepMove > 0)
        jeepMove = Mathf.MoveTowards(jeepMove, 0, Time.deltaTime);

        // At index 0 there is no previous waypoint, so distance keeps its last value: 0 at first,
        // later the value measured before the wrap.
        if(currPt !=0)
         distance = Vector3.Distance(transform.position, waypoints[currPt - 1].transform.position);

        if (_jeepType == VehicleType.Jeep_1)
        {
            RacingPosCalc(_gameData.ELapses_Jeep1, currPt, distance);
        }
        else if(_jeepType == VehicleType.Jeep_2)
         RacingPosCalc(_gameData.ELapses_Jeep2, currPt, distance);



        // Arriving within 0.5 units moves the jeep on to the next waypoint.
        if (Vector3.Distance(transform.position, waypoints[currPt].transform.position) < 0.5f)
        {
            if (currPt + 1 == waypoints.Length)
            {

                if (_jeepType == VehicleType.Jeep_1)
                {
                    _gameData.ELapses_Jeep1++;
                }
                else if (_jeepType == VehicleType.Jeep_2)
                {
                    _gameData.ELapses_Jeep2++;
                }

            }
            // The modulo wraps to index 0 after the last waypoint, and TempPoints keeps counting
            // without reset.
            currPt = (currPt + 1) % waypoints.Length;
            TempPoints++;
        }
        else
        {

            // position change
            if (jeepMove <= 0)
                transform.position = Vector3.MoveTowards(transform.position, waypoints[currPt].transform.position, Time.deltaTime * speed);

            // Turning runs even during the start delay, at up to about 1 radian per second.
            transform.forward = Vector3.RotateTowards(transform.forward, waypoints[currPt].transform.position - transform.position, Time.deltaTime, 0.0F);

        }

        // locate bullet target
        if(Player != null)
        Gun.transform.LookAt(Player.transform.position);
    }

    /// <summary>
    /// Waits 5 seconds, then every 0.5 seconds fires a TankBullet along the spawn point's negative
    /// forward axis with force 1000 if the player is within 40 units. Each bullet is destroyed
    /// after 3 seconds. The loop ends when the jeep is disabled or destroyed.
    /// </summary>
    IEnumerator BulletGenerator()
    {
        yield return new WaitForSeconds(5f);
        while (true)
        {
            yield return new WaitForSeconds(0.5f);
			if (Player != null && Vector3.Distance (transform.position, Player.transform.position) < 40f) {
				GameObject fire = Instantiate (bullet, bulletSpawnPt.transform.position, bulletSpawnPt.transform.rotation) as GameObject;
				fire.GetComponent<BulletBehaviour>()._bulletType = BulletBehaviour.bulletType.TankBullet;
				fire.GetComponent<Rigidbody> ().AddForce (-bulletSpawnPt.transform.forward * 1000);
				Destroy (fire, 3);
			}
        }
    }

    // events
    public void Damage(int damage)
    {
        // A destroyed jeep ignores further hits, so it explodes once.
        if (health <= 0) return;
        health -= damage;
        // The float cast keeps the division from truncating: 25 damage takes 0.25 off the fill,
        // where integer division would give 0.
        healthBar.fillAmount -= ((float)damage/100);

        if (health <= 0)
        {
            print("jeep destroyed");
            SoundHandler(1f, 1f, blast, 5000, true, false);

            GameObject bufexpl = Instantiate(explosion, transform.position, Quaternion.identity) as GameObject;
            bufexpl.transform.SetParent(transform);
            Destroy(bufexpl, 2);
            // The explosion is parented to the jeep, so it goes with the jeep at 0.5 seconds even
            // though its own timer is 2 seconds.
            Destroy(gameObject, 0.5f);
        }
    }

    // disable gameObject from game manager
    void OnDisable()
    {
       // Only a jeep still in the active manager's list is removed and counted down, and the
       // counter text is refreshed to match.
       if( GameManager.activeSelf && GameManager.GetComponent<RallyGameManager>().EnemyList.Contains (this.gameObject))
       {
            GameManager.GetComponent<RallyGameManager>().EnemyList.Remove(this.gameObject);
            GameManager.GetComponent<RallyGameManager>()._dataContainer.jeepCounter--;
            GameManager.GetComponent<RallyGameManager>()._dataContainer.jeepCounterText.text = GameManager.GetComponent<RallyGameManager>()._dataContainer.jeepCounter.ToString();
       }
        
    }

    #region sound
    /// <summary>
    /// Plays the clip from a temporary object at the jeep's position, destroyed after the clip's
    /// length. A type of 1 means a fully 3D sound with linear rolloff.
    /// </summary>
    AudioSource SoundHandler(float type, float volume, AudioClip clip, float maxDistance, bool playOnAwake, bool loop)
    {
        GameObject temp = new GameObject("explosion");
        temp.transform.position = transform.position;
        AudioSource temp_AudioSource = temp.AddComponent<AudioSource>();
        if (type == 1f) temp_AudioSource.rolloffMode = AudioRolloffMode.Linear;
        temp_AudioSource.enabled = true;
        temp_AudioSource.clip = clip;

        temp_AudioSource.maxDistance = maxDistance;
        temp_AudioSource.playOnAwake = playOnAwake;
        temp_AudioSource.loop = loop;
        temp_AudioSource.volume = volume;
        temp_AudioSource.priority = 4;
        temp_AudioSource.spatialBlend = type;
        temp_AudioSource.Play();
        Destroy(temp, temp_AudioSource.clip.length);

         
        return temp_AudioSource;
    }

    #endregion
}
