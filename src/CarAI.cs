/*
 * Drives an enemy car around a loop of waypoint objects after a start delay, counts its laps in
 * the shared GameData asset, and takes hits until it explodes. Start loads GameData and finds the
 * GameManager object. On levels 2, 4, 6, 8 and 9 it keeps the car active, registers it in
 * RallyGameManager's EnemyList and copies that level's waypoint set; on any other level it
 * deactivates itself. Update moves the car only after the StartCar coroutine sets isStart. When
 * the car is disabled or destroyed, OnDisable takes it out of EnemyList and lowers the on-screen
 * jeep counter.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class CarAI : MonoBehaviour {

    private AudioClip blast;
    private GameObject explosion;
    /// <summary>
    /// Stays false until StartCar's delay ends; Update only moves and turns the car while it is
    /// true.
    /// </summary>
    private bool isStart;
    public Image healthBar;
    /// <summary>
    /// Seconds that StartCar waits before setting isStart.
    /// </summary>
    public float wait4start;
    public  GameObject[] waypoints;
    /// <summary>
    /// Index into waypoints of the point being driven to; it wraps to 0 after the last one.
    /// </summary>
    private int currPt = 0;
    public float speed;
    public float health;
    private GameData _gameData;
    private GameObject GameManager;
    // Use this for initialization
    void Start () {
        isStart = false;
        StartCoroutine(StartCar(wait4start));
        _gameData = Resources.Load ("GameData") as GameData;
        GameManager = GameObject.Find("GameManager");
        currPt = 0;
        health = 100;
        healthBar.fillAmount = 1;
        explosion = Resources.Load ("Explosion") as GameObject;
        blast = Resources.Load ("blast") as AudioClip;

		
        // Deactivating the car on other levels also stops Update there. The OnDisable this
        // triggers finds the car missing from EnemyList, so no counter changes.
        if (_gameData.LevelNo == 2 || _gameData.LevelNo == 4 || _gameData.LevelNo == 6 || _gameData.LevelNo == 8 || _gameData.LevelNo == 9) {
            gameObject.SetActive (true);
            GameManager.GetComponent<RallyGameManager> ().EnemyList.Add (gameObject);
        } else {
            gameObject.SetActive (false);
        }
		// Levels 4, 6 and 9 share one waypoint array and level 8 uses another. Each case copies
		// the references into a new array, so assigning entries of waypoints leaves the manager's
		// array unchanged.
		switch(_gameData.LevelNo){
        case 2:
            waypoints = new GameObject[GameManager.GetComponent<RallyGameManager> ()._waypointsCollection.w_2.Length];
            for (int i = 0; i < GameManager.GetComponent<RallyGameManager> ()._waypointsCollection.w_2.Length; i++) {
                waypoints[i] = GameManager.GetComponent<RallyGameManager> ()._waypointsCollection.w_2[i];
            }
            break;
        case 4:
            waypoints = new GameObject[GameManager.GetComponent<RallyGameManager> ()._waypointsCollection.w_4n6n9.Length];
            for (int i = 0; i < GameManager.GetComponent<RallyGameManager> ()._waypointsCollection.w_4n6n9.Length; i++) {
                waypoints[i] = GameManager.GetComponent<RallyGameManager> ()._waypointsCollection.w_4n6n9[i];
            }
            break;
        case 6:
            waypoints = new GameObject[GameManager.GetComponent<RallyGameManager> ()._waypointsCollection.w_4n6n9.Length];
            for (int i = 0; i < GameManager.GetComponent<RallyGameManager> ()._waypointsCollection.w_4n6n9.Length; i++) {
                waypoints[i] = GameManager.GetComponent<RallyGameManager> ()._waypointsCollection.w_4n6n9[i];
            }
            break;
        case 8:
            waypoints = new GameObject[GameManager.GetComponent<RallyGameManager> ()._waypointsCollection.w_5n8.Length];
            for (int i = 0; i < GameManager.GetComponent<RallyGameManager> ()._waypointsCollection.w_5n8.Length; i++) {
                waypoints[i] = GameManager.GetComponent<RallyGameManager> ()._waypointsCollection.w_5n8[i];
            }
            break;
        case 9:
            waypoints = new GameObject[GameManager.GetComponent<RallyGameManager> ()._waypointsCollection.w_4n6n9.Length];
            for (int i = 0; i < GameManager.GetComponent<RallyGameManager> ()._waypointsCollection.w_4n6n9.Length; i++) {
                waypoints[i] = GameManager.GetComponent<RallyGameManager> ()._waypointsCollection.w_4n6n9[i];
            }
            break;
    }

}
	
	// Update is called once per frame
void Update () {

        // Coming within 0.5 units counts as arrival. This branch runs even before isStart, so a
        // car placed on its first waypoint already moves on to the next.
        if (Vector3.Distance(transform.position, waypoints[currPt].transform.position) < 0.5f)
        {
            // Arriving at the last waypoint completes a lap. With 10 waypoints, reaching index 9
            // raises ELapses_Car, and the modulo below sends currPt back to 0.
            if (currPt+1 == waypoints.Length) {
                _gameData.ELapses_Car++;
            }
            currPt = ((currPt + 1) % waypoints.Length);
        }
        else
        {
            if (isStart){
                // MoveTowards never passes the target; each frame's step is speed times the frame
                // time.
                transform.position = Vector3.MoveTowards(transform.position, waypoints[currPt].transform.position, Time.deltaTime * speed);

			var rotationVector= (waypoints[currPt].transform.position - transform.position);
			// A maxRadiansDelta of Time.deltaTime turns the nose at most one radian per second
			// toward the waypoint.
			Vector3 newDir  = Vector3.RotateTowards(transform.forward,rotationVector , Time.deltaTime,0.0f);
			transform.rotation = Quaternion.LookRotation(newDir);
                
            }
        }
	
}
    IEnumerator StartCar(float wait)
    {
        // WaitForSeconds uses scaled time, so a timeScale of 0 holds the car at the start.
        yield return new WaitForSeconds(wait);
        isStart =true;
    }

    /// <summary>
    /// Damage is on the 0–100 health scale, and the bar loses damage/100 of its fill. For example,
    /// 25 damage takes health from 100 to 75 and the fill from 1 to 0.75.
    /// </summary>
    public void Damage(int damage)
    {
        // A destroyed car ignores further hits, so it explodes once.
        if (health <= 0) return;
        health -= damage;
        healthBar.fillAmount -= damage / 100f;
        if (health <= 0)
        {
            print("car destroyed");
            SoundHandler(1f,1,blast,5000,true,false);
            // The explosion is parented to the car, so it goes when the car is destroyed 0.5 s
            // later.
            GameObject exo = Instantiate (explosion, transform.position, Quaternion.identity) as GameObject;
            exo.transform.SetParent(transform);
            Destroy(exo, 2);
            Destroy(gameObject,0.5f);

        }
    }

    /// <summary>
    /// Plays the clip from a new object at the car's position, so the sound outlives the car; that
    /// object is destroyed after the clip's length. The type value becomes spatialBlend, where 1 is
    /// fully 3D. Only at 1 is rolloff linear, fading to silence at maxDistance (5000 for the
    /// blast).
    /// </summary>
    AudioSource SoundHandler(float type,float volume,AudioClip clip,float maxDistance,bool playOnAwake,bool loop)
    {
        GameObject soundobj = new GameObject("explosion");
        soundobj.transform.position = transform.position;
        AudioSource source = soundobj.AddComponent<AudioSource>();
        if (type == 1f) {
            source.rolloffMode = AudioRolloffMode.Linear;

        }
        source.enabled = true;
        source.clip = clip;
        source.maxDistance = maxDistance;
        source.playOnAwake = playOnAwake;
        source.loop = loop;
        source.volume = volume;
        // In Unity a lower priority number is more important, with 0 the highest.
        source.priority =4;
        source.spatialBlend = type;
        source.Play();
        Destroy (soundobj, source.clip.length);
        return source;           
    }

    void OnDisable()
    {
        // Skips the bookkeeping when the manager object is gone or inactive. The Contains check
        // means a car that was never registered, or was already removed, does not lower the
        // counter.
        if (GameManager != null && GameManager.activeSelf == true) {
            if (GameManager.GetComponent<RallyGameManager> ().EnemyList.Contains (gameObject)) {
                print ("car removed");
                GameManager.GetComponent<RallyGameManager> ().EnemyList.Remove (gameObject);
				GameManager.GetComponent<RallyGameManager>()._dataContainer.jeepCounter--;
				GameManager.GetComponent<RallyGameManager>()._dataContainer.jeepCounterText.text=GameManager.GetComponent<RallyGameManager>()._dataContainer.jeepCounter+"";

            }

        }
    }
}
