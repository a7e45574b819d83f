/*
 * Moves a helicopter around a looping waypoint path picked by level number, at a speed set by a UI
 * slider, and counts its laps in the shared GameData asset. Start loads GameData, the explosion
 * prefab and blast clip, finds the GameManager object and copies the level's waypoint array from
 * RallyGameManager's waypoint collection; Update needs that array to be non-empty. Damage lowers
 * health, shows it on the health bar and plays a blast through SoundHandler once health reaches
 * zero. RestartLife brings the GUI back with half health, and OnDisable takes the object out of
 * the manager's enemy list.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class HeliMovement : MonoBehaviour
{
    //variables
    public GameObject Gui;
    public Slider speedMeter;
    GameData _gameData;
    GameObject GameManager;
    GameObject explosion;
    AudioClip blast;
    public Image healthBar;
    public float health;
    public float speed;
    public GameObject[] waypoints;
    public int currPt;
    bool isSpeedUp;
    bool isSpeedDown;

    //local function
    void Start()
    {
        isSpeedUp = isSpeedDown = false;
        _gameData = Resources.Load("GameData") as GameData;
        currPt = 0;
        health = 100;

        explosion = Resources.Load("Explosion") as GameObject;
        blast = Resources.Load("blast") as AudioClip;

        GameManager = GameObject.Find("GameManager");

        //placing waypoints for helicopter
        switch (_gameData.LevelNo)
        {
            // Some levels share a path: 3 and 7 use one array, 4, 6 and 9 another, and 5 and 8 a
            // third. Any other level number leaves waypoints as set in the Inspector.
            case 1:
                waypoints = new GameObject[GameManager.GetComponent<RallyGameManager>()._waypointsCollection.heliWay_1.Length];
                for (int i = 0; i < GameManager.GetComponent<RallyGameManager>()._waypointsCollection.heliWay_1.Length; i++)
                {
                    waypoints[i] = GameManager.GetComponent<RallyGameManager>()._waypointsCollection.heliWay_1[i];
                }
                break;
            case 2:
                waypoints = new GameObject[GameManager.GetComponent<RallyGameManager>()._waypointsCollection.heliWay_2.Length];
                for (int i = 0; i < GameManager.GetComponent<RallyGameManager>()._waypointsCollection.heliWay_2.Length; i++)
                {
                    waypoints[i] = GameManager.GetComponent<RallyGameManager>()._waypointsCollection.heliWay_2[i];
                }
                break;
            case 3:
            case 7:
                waypoints = new GameObject[GameManager.GetComponent<RallyGameManager>()._waypointsCollection.heliWay_3n7.Length];
                for (int i = 0; i < GameManager.GetComponent<RallyGameManager>()._waypointsCollection.heliWay_3n7.Length; i++)
                {
                    waypoints[i] = GameManager.GetComponent<RallyGameManager>()._waypointsCollection.heliWay_3n7[i];
                }
                break;
            case 4:
            case 6:
            case 9:
                waypoints = new GameObject[GameManager.GetComponent<RallyGameManager>()._waypointsCollection.heliWay_4n6n9.Length];
                for (int i = 0; i < GameManager.GetComponent<RallyGameManager>()._waypointsCollection.heliWay_4n6n9.Length; i++)
                {
                    waypoints[i] = GameManager.GetComponent<RallyGameManager>()._waypointsCollection.heliWay_4n6n9[i];
                }
                break;
            case 5:
            case 8:
                waypoints = new GameObject[GameManager.GetComponent<RallyGameManager>()._waypointsCollection.heliWay_5n8.Length];
                for (int i = 0; i < GameManager.GetComponent<RallyGameManager>()._waypointsCollection.heliWay_5n8.Length; i++)
                {
                    waypoints[i] = GameManager.GetComponent<RallyGameManager>()._waypointsCollection.heliWay_5n8[i];
                }
                break;
                
        }
    }
    void Update()
    {
        // The slider value is scaled by 50, so a value of 0.4 gives a speed of 20 units per second
        // for MoveTowards below.
        speed = speedMeter.value * 50;
        
        // Within 0.5 units of the current waypoint the heli only advances its index on that frame
        // and does not move.
        if (Vector3.Distance(transform.position, waypoints[currPt].transform.position) < 0.5f)
        {
            // Reaching the last index counts one lap in PLapses before the index wraps.
            if (currPt + 1 == waypoints.Length)
            {
                _gameData.PLapses++;
            }
            // The modulo wraps the index to the start: with 5 waypoints, index 4 becomes 0.
            currPt = (currPt + 1) % waypoints.Length;
        }
        else
        {

            // position change
            transform.position = Vector3.MoveTowards(transform.position, waypoints[currPt].transform.position, Time.deltaTime*speed);

            // orientation change
            Vector3 towardsTargetDir = waypoints[currPt].transform.position - transform.position;
            // With a max angle of Time.deltaTime radians and zero magnitude change, the heading
            // turns at most about 1 radian per second, so it can lag behind the straight-line
            // movement.
            Vector3 newForward = Vector3.RotateTowards(transform.forward, towardsTargetDir, Time.deltaTime, 0.0f);
            transform.rotation = Quaternion.LookRotation(newForward);
        }
    }

    //events
    public void Damage(float damage)
    {
        health -= damage;
        // Dividing by 100 maps health 0..100 to a fill of 0..1. For example, health 75 gives 0.75.
        healthBar.fillAmount = health / 100;

        // Each hit that leaves health at or below zero plays the blast sound.
        if (health <= 0)
        {
            print("jeep destroyed");
            SoundHandler(1f, 1f, blast, 5000, true, false);
        }
    }

    /// <summary>
    /// Sets time scale and listener volume back to 1 so the game runs and is heard again, then
    /// resumes with 50 health, which matches the 0.5 power fill set below.
    /// </summary>
    public void RestartLife()
    {
        Time.timeScale = 1;
        AudioListener.volume = 1f;

        Gui.SetActive(true);
        health = 50;
        // This needs a child named "Shooter" that carries an FPSInputControllerMobile, or it
        // throws.
        transform.FindChild("Shooter").GetComponent<FPSInputControllerMobile>().enabled = true;

        Gui.transform.FindChild("power").GetComponent<Image>().fillAmount = 0.5f;
        RallyGameManager.isHealthStoreOpen = false;
        Gui.SetActive(true);
    }

    #region sound
    /// <summary>
    /// type serves both as spatialBlend (1 is fully 3D) and, when exactly 1, selects linear
    /// rolloff. A temporary object at the heli's position plays the clip and is destroyed after
    /// clip.length seconds, so clip must not be null.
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

    void OnDisable()
    {
        // GameManager is still null if OnDisable runs before Start has looked it up.
        if (GameManager != null && GameManager.GetComponent<RallyGameManager>().EnemyList.Contains(this.gameObject))
        {
            GameManager.GetComponent<RallyGameManager>().EnemyList.Remove(this.gameObject);
        }
    }
}
