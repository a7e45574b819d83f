/*
 * Tracks the player's progress around the track. It picks the waypoint set for GameData.trackNo,
 * moves through it whenever the player comes within 10 units of the current point, counts laps
 * into GameData.PLapses and keeps a position score in counter. It shows a wrong-way image when the
 * next waypoint lies behind the player. It also holds the player's health, makes the power bar
 * flash on each hit, and sets RallyGameManager.isFail at zero. The static fields hold one value
 * shared by every instance and are reset in Start.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class DirectionIndicator : MonoBehaviour
{
	
	Color orgColor;
	float alpha;
	Image healthBar;
	/// <summary>
	/// Static copy of currPt, refreshed at the start of every Update.
	/// </summary>
	public static int currPos;

	public float health;
	public GameObject[] FinishLine;
	/// <summary>
	/// Distance from the player to the waypoint just passed; it is 0 while currPt is 0.
	/// </summary>
	public static float distance;
	public float counter;
	/// <summary>
	/// Counts waypoints reached since Start and is not reset at each lap.
	/// </summary>
	public static int TempPoints;
	RaycastHit hit;
	public static bool isWrongWay;
	public Text LapsCounter;
	public Image WronTurn;
	Color OrgCol;
	public GameData _GameData;

	public Transform[] stage0Waypoints;
	public Transform[] stage1Waypoints;
	public Transform[] stage2Waypoints;
	public Transform[] stage3Waypoints;
	public Transform[] stage4Waypoints;

	public Transform[] waypoints;
	int currPt = 0;

	void OnDisable ()
	{
		// Destroys every missile in the scene whose type is BikeMissile.
		MissileBehaviour[] missiles = FindObjectsOfType (typeof(MissileBehaviour)) as MissileBehaviour[];
		if (missiles.Length > 0) {
			foreach (MissileBehaviour missile in missiles) {
				if (missile._missileType == MissileBehaviour.MissileType.BikeMissile) {
					Destroy (missile.gameObject);
				}
			}
		}
	}

	void Start ()
	{
		alpha = 255;
		healthBar = GameObject.FindGameObjectWithTag ("canvas").transform.FindChild ("Control").FindChild ("power").GetComponent<Image> ();
		orgColor = healthBar.color;
		// Alpha 0 hides the power bar until a hit makes FadeHealth show it.
		healthBar.color = new Color (255, 255, 255, 0);
		health = 100;
		// A trackNo outside 0–4 leaves waypoints as assigned in the Inspector.
		if (_GameData.trackNo == 0) {
			waypoints = new Transform[stage0Waypoints.Length];
			for (int i =0; i<stage0Waypoints.Length; i++) {
				waypoints [i] = stage0Waypoints [i];
			}
		} else if (_GameData.trackNo == 1) {
			waypoints = new Transform[stage1Waypoints.Length];
			for (int i =0; i<stage1Waypoints.Length; i++) {
				waypoints [i] = stage1Waypoints [i];
			}
		} else if (_GameData.trackNo == 2) {
			waypoints = new Transform[stage2Waypoints.Length];
			for (int i =0; i<stage2Waypoints.Length; i++) {
				waypoints [i] = stage2Waypoints [i];
			}
		} else if (_GameData.trackNo == 3) {
			waypoints = new Transform[stage3Waypoints.Length];
			for (int i =0; i<stage3Waypoints.Length; i++) {
				waypoints [i] = stage3Waypoints [i];
			}
		} else if (_GameData.trackNo == 4) {
			waypoints = new Transform[stage4Waypoints.Length];
			for (int i =0; i<stage4Waypoints.Length; i++) {
				waypoints [i] = stage4Waypoints [i];
			}
		}



		distance = 0;
		TempPoints = 0;
		isWrongWay = false;
		currPt = 0;
		OrgCol = WronTurn.color;
		// The wrong-way image is shown from full alpha whenever the player turns the wrong way.
		OrgCol.a = 1;



	}

	/// <summary>
	/// Laps weigh 1000, each waypoint reached weighs 100, and distance past the last waypoint is
	/// added. For example, 1 lap, 12 waypoints and 4.5 units gives 1000 + 1200 + 4.5 = 2204.5.
	/// </summary>
	void RacingPosCalc (int LapCount, int waypointCount, float distanceToPreviousWaypoint)
	{
		counter = LapCount * 1000 + TempPoints * 100 + distanceToPreviousWaypoint;
	}

	void Update ()
	{
		currPos = currPt;
		if (currPt != 0) {
			distance = Vector3.Distance (transform.position, waypoints [currPt - 1].transform.position);
		} else
			distance = 0;

		// The score stays frozen while the player faces the wrong way.
		if (isWrongWay == false)
			RacingPosCalc (_GameData.PLapses, currPt, distance);


		if (Vector3.Distance (transform.position, waypoints [currPt].transform.position) < 10) {
			// The finish line appears within the last 10 waypoints of the final lap. With 50
			// waypoints and lapsCount 3, it shows from index 40 while PLapses is 2.
			if (((currPt + 10) >= waypoints.Length) && (_GameData.lapsCount == (_GameData.PLapses + 1))) {
				FinishLine [_GameData.trackNo].SetActive (true);
			}
			if (currPt + 1 == waypoints.Length) {
				print ("Player Lapse: " + ++_GameData.PLapses);
				LapsCounter.text = _GameData.PLapses + "";

			}


			currPt = ((currPt + 1) % waypoints.Length);
			TempPoints++;

		}
		Vector3 forward = transform.TransformDirection (Vector3.forward);
		Vector3 toOther = waypoints [currPt].transform.position - transform.position;


		// A negative dot product means the next waypoint is more than 90° away from the player's
		// forward direction.
		if (Vector3.Dot (forward, toOther) < 0) {
			OrgCol.a = 1;
			WronTurn.color = OrgCol;
			isWrongWay = true;



		} else {
			isWrongWay = false;
		}

		// Each frame the image takes OrgCol and then lowers its alpha by 0.015, so it fades in
		// about 67 frames. While the player is still going the wrong way, alpha is set back to 1
		// every frame.
		if (WronTurn.gameObject.activeSelf == true) {
			if (WronTurn.color.a > 0) {
				WronTurn.color = OrgCol;
				OrgCol.a -= 0.015f;
			}
		}



	}

	public void Damage (float damage)
	{
		// Stopping the coroutine first keeps hits close together from running two fades at once.
		StopCoroutine ("FadeHealth");
		StartCoroutine ("FadeHealth");
		// 20 damage takes health from 100 to 80 and the fill down by 0.2.
		healthBar.fillAmount -= (damage / 100);
		health -= damage;
		if (health <= 0) {
			print ("player dead");
			RallyGameManager.isFail = true;
		}
	}

	IEnumerator FadeHealth ()
	{


		Color tempColor = orgColor;
		healthBar.color = tempColor;
		yield return new WaitForSeconds (0.1f);
		// Alpha falls by one unit per second, so a full fade takes about a second after the 0.1 s
		// hold.
		while (tempColor.a > 0) {
			yield return new WaitForEndOfFrame ();
			tempColor.a -= Time.deltaTime;
			healthBar.color = tempColor;
		}


	}
}
