using UnityEngine;

/// <summary>
/// Debug probe that logs a Player-tagged object within 30 units to the right.
/// </summary>
public class Detector : MonoBehaviour {
	RaycastHit hit;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		Debug.DrawRay (transform.position ,transform.right * 30, Color.green);
		// The cast is 5 units in radius, so it hits wider than the green debug ray shows.
		if (Physics.SphereCast (transform.position, 5, transform.right ,out hit, 30)) {
			if (hit.transform.tag == "Player") {
				print ("player is: " + hit.transform.root.name);
			}
		}
	}
}
