/*
 * Marks the race as failed through RallyGameManager.isFail when this object enters a trigger
 * tagged "fail".
 */
using UnityEngine;

public class Head : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}

    void OnCollisionEnter(Collision col)
    {
    }
    void OnTriggerEnter(Collider coll)
    {
        print("Triggered with: " + coll.transform.name);
        if (coll.gameObject.tag == "fail")
        {
            RallyGameManager.isFail = true;
        }

    }

}
