/*
 * Drives a computer-controlled racing bike around a looping waypoint route and reduces its race
 * progress to one sortable number. Start picks the route from the stage and vehicle type, and the
 * speed from the vehicle type and level number. Each Update steers toward the current waypoint,
 * advances and wraps the index, and adds a lap to this bike's field in the shared GameData. It
 * then recomputes counter. Trigger callbacks switch lean animations and raise a flag that Update
 * reads to return to the boost clip. Damage lowers health and the bar and, at zero, plays a blast,
 * spawns an explosion and destroys the object; OnDisable then removes it from the game manager's
 * enemy list and lowers the on-screen bike count.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class BikeAI : MonoBehaviour {
    /// <summary>
    /// The explosion prefab, blast clip, health bar image and GameManager object are all looked up
    /// in Start, so Damage and OnDisable depend on Start having run first.
    /// </summary>
    private GameObject explosion;
    private AudioClip blast;
    private Image healthBar;
    private GameObject GameManager;
    /// <summary>
    /// Set to 100 in Start and lowered by Damage; BulletBehaviour reads it right after calling
    /// Damage to decide whether to spawn its own explosion.
    /// </summary>
    [HideInInspector]
    public int health;
    /// <summary>
    /// Two alternative routes per stage: for stages 0 to 4, Start copies the Waypoints1 set for
    /// Bike_2, 3, 6 and 8 and the Waypoints2 set for Bike_1, 4, 5 and 7.
    /// </summary>
    public GameObject[] Waypoints1_Stage1;
    public GameObject[] Waypoints2_Stage1;
    public GameObject[] Waypoints1_Stage2;
    public GameObject[] Waypoints2_Stage2;
    public GameObject[] Waypoints1_Stage0;
    public GameObject[] Waypoints2_Stage0;

    public GameObject[] Waypoints1_Stage3;
    public GameObject[] Waypoints2_Stage3;
    public GameObject[] Waypoints1_Stage4;
    public GameObject[] Waypoints2_Stage4;


    /// <summary>
    /// Distance in units from the waypoint just passed, or 0 while heading to index 0; it fills the
    /// lowest digits of counter.
    /// </summary>
    public  float distance;
    /// <summary>
    /// Race progress score rebuilt every frame by RacingPosCalc; more laps or more waypoints
    /// reached give a larger value.
    /// </summary>
    public int counter;
    /// <summary>
    /// Counts waypoints reached since Start; within this class it is only reset in Start, so it
    /// keeps growing across laps instead of restarting each lap.
    /// </summary>
    public int TempPoints;
    RaycastHit hit;
    public GameObject E_Icon;
    /// <summary>
    /// Raised when a recover clip starts in OnTriggerExit and cleared by Update.
    /// </summary>
    bool normalizeAnim;
    public VehicleType type;
    public GameData _GameData;
    GameObject Enemy;
    AnimationState leanLeft;
    AnimationState leanRight;
    AnimationState leanLeftRecover;
    AnimationState leanRightRecover;
    AnimationState boost;
    Animation _anim;
    /// <summary>
    /// The route this bike follows in index order, looping; it must hold at least one element,
    /// because Update indexes waypoints[currPt] every frame.
    /// </summary>
    public GameObject[] waypoints;
    /// <summary>
    /// Movement rate in units per second, given to MoveTowards scaled by Time.deltaTime; Start
    /// overwrites it for levels 1 to 10.
    /// </summary>
    public float speed;
    /// <summary>
    /// Index of the waypoint being driven to; it wraps to 0 after the last one.
    /// </summary>
    int currPt;
    int TopPt;
    void Start() {
		explosion = Resources.Load("Explosion") as GameObject;
		blast = Resources.Load("blast") as AudioClip;
        healthBar = transform.FindChild("Canvas").FindChild("Epower").GetComponent<Image>();

        GameManager = GameObject.Find("GameManager");

        health = 100;
		// Copies the track number into StageNo, so the route switch below is keyed on the track
		// being raced.
		_GameData.StageNo = _GameData.trackNo;
        distance = 0;
        TempPoints = 0;
        TopPt = 1;
        normalizeAnim = false;
		// If StageNo is outside 0 to 4, or the type is not listed, waypoints keeps its Inspector
		// value. The copy is a new array holding the same GameObject references.
		switch (_GameData.StageNo) {
			case 0:
				switch (type) {
				case VehicleType.Bike_2:
				case VehicleType.Bike_3:
				case VehicleType.Bike_6:
				case VehicleType.Bike_8:

					waypoints = new GameObject[Waypoints1_Stage0.Length];
					for (int i = 0; i < Waypoints1_Stage0.Length; i++) {
						waypoints [i] = Waypoints1_Stage0 [i];
					}

					break;
				case VehicleType.Bike_1:
				case VehicleType.Bike_4:
				case VehicleType.Bike_5:
				case VehicleType.Bike_7:

					waypoints = new GameObject[Waypoints2_Stage0.Length];
					for (int i = 0; i < Waypoints2_Stage0.Length; i++) {
						waypoints [i] = Waypoints2_Stage0 [i];
					}

					break;
				}
				break;

			case 1:

				switch (type) {
				case VehicleType.Bike_2:
				case VehicleType.Bike_3:
				case VehicleType.Bike_6:
				case VehicleType.Bike_8:

					waypoints = new GameObject[Waypoints1_Stage1.Length];
					for (int i = 0; i < Waypoints1_Stage1.Length; i++) {
						waypoints [i] = Waypoints1_Stage1 [i];
					}

					break;
				case VehicleType.Bike_1:
				case VehicleType.Bike_4:
				case VehicleType.Bike_5:
				case VehicleType.Bike_7:

					waypoints = new GameObject[Waypoints2_Stage1.Length];
					for (int i = 0; i < Waypoints2_Stage1.Length; i++) {
						waypoints [i] = Waypoints2_Stage1 [i];
					}

					break;
				}
			break;
		case 2:

			switch (type) {
			case VehicleType.Bike_2:
			case VehicleType.Bike_3:
			case VehicleType.Bike_6:
			case VehicleType.Bike_8:

					waypoints = new GameObject[Waypoints1_Stage2.Length];
					for (int i = 0; i < Waypoints1_Stage2.Length; i++) {
						waypoints [i] = Waypoints1_Stage2 [i];
					}

					break;
				case VehicleType.Bike_1:
				case VehicleType.Bike_4:
				case VehicleType.Bike_5:
				case VehicleType.Bike_7:

					waypoints = new GameObject[Waypoints2_Stage2.Length];
					for (int i = 0; i < Waypoints2_Stage2.Length; i++) {
						waypoints [i] = Waypoints2_Stage2 [i];
				}

				break;
			}
			break;
		case 3:

			switch (type) {
			case VehicleType.Bike_2:
			case VehicleType.Bike_3:
			case VehicleType.Bike_6:
			case VehicleType.Bike_8:

				waypoints = new GameObject[Waypoints1_Stage3.Length];
				for (int i = 0; i < Waypoints1_Stage3.Length; i++) {
					waypoints [i] = Waypoints1_Stage3 [i];
				}

				break;
			case VehicleType.Bike_1:
			case VehicleType.Bike_4:
			case VehicleType.Bike_5:
			case VehicleType.Bike_7:

				waypoints = new GameObject[Waypoints2_Stage3.Length];
				for (int i = 0; i < Waypoints2_Stage3.Length; i++) {
					waypoints [i] = Waypoints2_Stage3 [i];
				}

				break;
			}
			break;
		case 4:

			switch (type) {
			case VehicleType.Bike_2:
			case VehicleType.Bike_3:
			case VehicleType.Bike_6:
			case VehicleType.Bike_8:

				waypoints = new GameObject[Waypoints1_Stage4.Length];
				for (int i = 0; i < Waypoints1_Stage4.Length; i++) {
					waypoints [i] = Waypoints1_Stage4 [i];
				}

				break;
			case VehicleType.Bike_1:
			case VehicleType.Bike_4:
			case VehicleType.Bike_5:
			case VehicleType.Bike_7:

				waypoints = new GameObject[Waypoints2_Stage4.Length];
				for (int i = 0; i < Waypoints2_Stage4.Length; i++) {
					waypoints [i] = Waypoints2_Stage4 [i];
				}

				break;
			}
			break;
		}

		// Speed depends on type and LevelNo. For example, Bike_5 at level 4 gets 11 and moves up
		// to 11 units per second. Levels outside 1 to 10 keep the Inspector value.
		switch (type) {
			case VehicleType.Bike_1:
				switch (_GameData.LevelNo) {
				case 1:
					speed = 4;
					break;
				case 2:
					speed = 5;
					break;
				case 3:
					speed = 5;
					break;
				case 4:
					speed = 5.5f;
					break;
				case 5:
					speed = 6;
					break;
				case 6:
					speed = 6.5f;
					break;
				case 7:
					speed = 7;
					break;
				case 8:
					speed = 7.5f;
					break;
				case 9:
					speed = 8;
					break;
				case 10:
					speed = 8.5f;
					break;
				}
				break;
			case VehicleType.Bike_2:
				switch (_GameData.LevelNo) {
				case 1:
					speed = 5;
					break;
				case 2:
					speed = 6;
					break;
				case 3:
					speed = 4;
					break;
				case 4:
					speed = 6.3f;
					break;
				case 5:
					speed = 6.8f;
					break;
				case 6:
					speed = 7.2f;
					break;
				case 7:
					speed = 7.8f;
					break;
				case 8:
					speed = 8.3f;
					break;
				case 9:
					speed = 8.7f;
					break;
				case 10:
					speed = 9.3f;
					break;
				}
				break;
			case VehicleType.Bike_3:
				switch (_GameData.LevelNo) {
				case 1:
					speed = 6;
					break;
				case 2:
					speed = 7;
					break;
				case 3:
					speed = 8;
					break;
				case 4:
					speed = 9;
					break;
				case 5:
					speed = 10;
					break;
				case 6:
					speed = 11;
					break;
				case 7:
					speed = 12;
					break;
				case 8:
					speed = 13;
					break;
				case 9:
					speed = 14;
					break;
				case 10:
					speed = 15;
					break;
				}
				break;
			case VehicleType.Bike_4:
				switch (_GameData.LevelNo) {
				case 1:
					speed = 7;
					break;
				case 2:
					speed = 8;
					break;
				case 3:
					speed = 5;
					break;
				case 4:
					speed = 10;
					break;
				case 5:
					speed = 11;
					break;
				case 6:
					speed = 12;
					break;
				case 7:
					speed = 7;
					break;
				case 8:
					speed = 14;
					break;
				case 9:
					speed = 15;
					break;
				case 10:
					speed = 16;
					break;
				}
				break;
			case VehicleType.Bike_5:
				switch (_GameData.LevelNo) {
				case 1:
					speed = 8;
					break;
				case 2:
					speed = 9;
					break;
				case 3:
					speed = 10;
					break;
				case 4:
					speed = 11;
					break;
				case 5:
					speed = 12;
					break;
				case 6:
					speed = 13;
					break;
				case 7:
					speed = 14;
					break;
				case 8:
					speed = 15;
					break;
				case 9:
					speed = 16;
					break;
				case 10:
					speed = 17;
					break;
				}
				break;
			case VehicleType.Bike_6:
				switch (_GameData.LevelNo) {
				case 1:
					speed = 9;
					break;
				case 2:
					speed = 10;
					break;
				case 3:
					speed = 11;
					break;
				case 4:
					speed = 12;
					break;
				case 5:
					speed = 13;
					break;
				case 6:
					speed = 14;
					break;
				case 7:
					speed = 15;
					break;
				case 8:
					speed = 16;
					break;
				case 9:
					speed = 17;
					break;
				case 10:
					speed = 18;
					break;
				}
				break;
			case VehicleType.Bike_7:
				switch (_GameData.LevelNo) {
				case 1:
					speed = 10;
					break;
				case 2:
					speed = 11;
					break;
				case 3:
					speed = 12;
					break;
				case 4:
					speed = 13;
					break;
				case 5:
					speed = 14;
					break;
				case 6:
					speed = 15;
					break;
				case 7:
					speed = 16;
					break;
				case 8:
					speed = 17;
					break;
				case 9:
					speed = 18;
					break;
				case 10:
					speed = 19;
					break;
				}
				break;
			case VehicleType.Bike_8:
				switch (_GameData.LevelNo) {
				case 1:
					speed = 11;
					break;
				case 2:
					speed = 12;
					break;
				case 3:
					speed = 13;
					break;
				case 4:
					speed = 14;
					break;
				case 5:
					speed = 15;
					break;
				case 6:
					speed = 16;
					break;
				case 7:
					speed = 17;
					break;
				case 8:
					speed = 18;
					break;
				case 9:
					speed = 19;
					break;
				case 10:
					speed = 20;
					break;
				}
				break;
		}






		// Starts at the first waypoint. The bike's model is its first child, and that child's
		// Animation component plays every clip, beginning with boost.
		currPt = 0;
        Enemy = transform.GetChild(0).gameObject;
        _anim = Enemy.GetComponent<Animation>();
        _anim.CrossFade("boost");
    }

    /// <summary>
    /// Packs progress into one integer: laps in thousands, waypoints reached in hundreds and the
    /// truncated distance in ones. For example, lap 2 with 3 waypoints reached and 7.8 units past
    /// the last one gives 2000 + 300 + 7 = 2307.
    /// </summary>
    void RacingPosCalc(int LapCount, int waypointCount, float distanceToPreviousWaypoint)
    {
        counter = ((LapCount * 1000) + (waypointCount * 100) + (int)distanceToPreviousWaypoint);
    }



    /// <summary>
    /// Each frame measures distance from the previous waypoint and refreshes counter with this
    /// bike's lap count from GameData. It then either advances to the next waypoint or steers and
    /// moves toward the current one.
    /// </summary>
    void Update() {


        // currPt - 1 is only a valid index when currPt is above 0, so at index 0 the distance is
        // reported as 0.
        if (currPt != 0)
        {
            distance = Vector3.Distance(transform.position, waypoints[currPt - 1].transform.position);
        }
        else
        {
            distance = 0;
        }

        // Each type reads its own lap field in the shared GameData, so exactly one of these eight
        // checks runs for a given bike.
        if (type == VehicleType.Bike_1)
        {
           
            RacingPosCalc(_GameData.ELapses_Bike1, TempPoints, distance);
        }
        if (type == VehicleType.Bike_2)
        {
            RacingPosCalc(_GameData.ELapses_Bike2, TempPoints, distance);
        }
        if (type == VehicleType.Bike_3)
        {
            RacingPosCalc(_GameData.ELapses_Bike3, TempPoints, distance);
        }
        if (type == VehicleType.Bike_4)
        {
            RacingPosCalc(_GameData.ELapses_Bike4, TempPoints, distance);
        }
        if (type == VehicleType.Bike_5)
        {
            RacingPosCalc(_GameData.ELapses_Bike5, TempPoints, distance);
        }
        if (type == VehicleType.Bike_6)
        {
            RacingPosCalc(_GameData.ELapses_Bike6, TempPoints, distance);
        }
        if (type == VehicleType.Bike_7)
        {
            RacingPosCalc(_GameData.ELapses_Bike7, TempPoints, distance);
        }
        if (type == VehicleType.Bike_8)
        {
            RacingPosCalc(_GameData.ELapses_Bike8, TempPoints, distance);
        }
        // check if close
        if (Vector3.Distance(transform.position, waypoints[currPt].transform.position) < 0.5f) {
            // move to next waypoint
            if (currPt + 1 == waypoints.Length)
            {
                // A waypoint counts as reached within 0.5 units; reaching the last one adds a
                // finished lap for this bike's type before the index wraps.
                if (type == VehicleType.Bike_1)
                {
                    _GameData.ELapses_Bike1 += 1;
                }
                if (type == VehicleType.Bike_2)
                {
                    _GameData.ELapses_Bike2 += 1;
                }
                if (type == VehicleType.Bike_3)
                {
                    _GameData.ELapses_Bike3 += 1;
                }
                if (type == VehicleType.Bike_4)
                {
                    _GameData.ELapses_Bike4 += 1;
                }
                if (type == VehicleType.Bike_5)
                {
                    _GameData.ELapses_Bike5 += 1;
                }
                if (type == VehicleType.Bike_6)
                {
                    _GameData.ELapses_Bike6 += 1;
                }
                if (type == VehicleType.Bike_7)
                {
                    _GameData.ELapses_Bike7 += 1;
                }
                if (type == VehicleType.Bike_8)
                {
                    _GameData.ELapses_Bike8 += 1;
                }
            }
            // The modulo wraps the index to 0; on a 5-point route, reaching index 4 sets currPt to
            // 0. On a frame that reaches a waypoint the bike neither moves nor turns. Otherwise it
            // turns its forward vector by at most Time.deltaTime radians and moves at most speed
            // times Time.deltaTime units.
            currPt = (currPt + 1) % waypoints.Length;
            TempPoints = TempPoints + 1;
        }
        else
        {
            // rotate towards target
            transform.forward = Vector3.RotateTowards(transform.forward, waypoints[currPt].transform.position - transform.position, Time.deltaTime, 0);
            // move towards target
            transform.position = Vector3.MoveTowards(transform.position, waypoints[currPt].transform.position, Time.deltaTime * speed);
        }

        // Returns to the boost animation one frame after a right- or left-turn recover starts.
        if (normalizeAnim){
            _anim.CrossFade("boost");
            normalizeAnim = false;
        }
    }



    /// <summary>
    /// Entering a trigger tagged L_turn or R_turn cross-fades to the matching lean clip; other tags
    /// are ignored.
    /// </summary>
    void OnTriggerEnter(Collider coll){
        if (coll.gameObject.tag == "L_turn")
        {
            _anim.CrossFade("Left_H_DownT");
        }
        else if (coll.gameObject.tag == "R_turn")
        {
            _anim.CrossFade("Right_H_DownT");
        }

    }

    /// <summary>
    /// Leaving a turn trigger starts the matching recover clip; raising normalizeAnim hands the
    /// return to boost over to Update.
    /// </summary>
    void OnTriggerExit(Collider coll){
        if (coll.gameObject.tag == "R_turn")
        {
            _anim.CrossFade("Right_H_Recover");
            normalizeAnim = true;
        }
        else if (coll.gameObject.tag == "L_turn")
        {
            _anim.CrossFade("Left_H_Recover");
            normalizeAnim = true;
        }

    }

    /// <summary>
    /// Each point of damage drains 1% of the bar, which assumes health starts at 100. Hits after
    /// death are ignored, so the bike explodes once.
    /// </summary>
    public void Damage(int damage)
    {
        if (health <= 0) return;
        // For example, a 50-point hit removes 0.5 from fillAmount, half of a full bar, and takes
        // health from 100 to 50.
        healthBar.fillAmount -= (damage / 100f);
        health -= damage;
        if (health <= 0)
        {
            print("jeep destroyed");
            SoundHandler(1, 1, blast, 5000, true, false);
            // The explosion is parented to the bike so it moves with it; the bike itself is
            // destroyed half a second later.
            var blasting = (GameObject)Instantiate(explosion, transform.position, Quaternion.identity);
            blasting.transform.SetParent(transform);
            Destroy(blasting, 2f);
            Destroy(gameObject, 0.5f);
        }
    }
        /// <summary>
        /// Plays a clip from a temporary object placed at the bike. type sets spatialBlend, so 1
        /// means fully 3D sound, and 1 also switches to linear rolloff that fades out at
        /// maxDistance. The object is destroyed after the clip's length, so clip must not be null,
        /// and a looping clip is cut off at that point.
        /// </summary>
        private AudioSource SoundHandler(float type, float volume, AudioClip clip, float maxDistance, bool playOnAwake, bool loop)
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


    void OnDisable()
    {
        // Runs on SetActive(false) and on Destroy alike; the Contains check keeps a bike from
        // being counted down twice. The null and activeSelf checks skip the update when the
        // manager is missing or inactive.
        if (GameManager != null && GameManager.activeSelf && GameManager.GetComponent<RallyGameManager>().EnemyList.Contains(gameObject))
        {
            // Removes this bike, lowers bikeCounter by one and writes the new value to its
            // on-screen text.
            GameManager.GetComponent<RallyGameManager>().EnemyList.Remove(gameObject);
            GameManager.GetComponent<RallyGameManager>()._dataContainer.bikeCounter--;
            GameManager.GetComponent<RallyGameManager>()._dataContainer.bikeCounterText.text = GameManager.GetComponent<RallyGameManager>()._dataContainer.bikeCounter.ToString();
        }
    }
}
