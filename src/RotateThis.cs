using UnityEngine;

public class RotateThis : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
        // Turns 0.5 degrees per frame, not per second, which is 30 degrees per second at 60 fps.
        // Update keeps running while timeScale is 0, so it also turns while paused.
        transform.Rotate(new Vector3(0f, 0f, 0.5f));
	}
}
