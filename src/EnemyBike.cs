/*
 * Drives an enemy bike in a loop through destinations with a NavMeshAgent, ramping its speed up
 * from 1 at the start. Start also sets up two lean clips on the first child: additive, on layer
 * 14, at weight 1 and frozen at speed 0.
 */
using UnityEngine;
using System.Collections;


public class EnemyBike : MonoBehaviour {
	AnimationState leanLeft;
	AnimationState leanRight;
	Animation _anim;
	GameObject Enemy;
	public GameObject[] destinations;

	NavMeshAgent agent;
	int currPt;
	// Use this for initialization
	void Start () {
		agent = GetComponent<NavMeshAgent> ();
		// Without auto braking the agent does not slow near each destination, so it keeps its
		// speed into the next.
		agent.autoBraking = false;
		agent.destination = destinations [0].transform.position;
		StartCoroutine (StartingSpeed ());
		Enemy = transform.GetChild (0).gameObject;

		_anim = Enemy.GetComponent<Animation> ();

		leanLeft = _anim ["Left_H_DownT"];
		leanRight = _anim["Right_H_DownT"];


		leanLeft.layer = 14;
		leanRight.layer = 14;

		leanLeft.blendMode = AnimationBlendMode.Additive;
		leanRight.blendMode = AnimationBlendMode.Additive;

		leanLeft.wrapMode =  WrapMode.ClampForever;
		leanRight.wrapMode =  WrapMode.ClampForever;

		leanRight.weight = 1f;
		leanLeft.weight = 1f;

		// At speed 0 the clips do not advance on their own; each one holds whatever time it is
		// given.
		leanRight.speed = 0;
		leanLeft.speed = 0;

		leanRight.enabled = true;
		leanLeft.enabled = true;


	}
	
	// Update is called once per frame
	void Update () {


		// Checking pathPending keeps a remainingDistance from a path still being computed from
		// skipping a destination.
		if (!agent.pathPending && agent.remainingDistance <= agent.stoppingDistance) {

			if (destinations.Length == 0)
				return;
			currPt = (currPt + 1) % destinations.Length;
			agent.destination = destinations [currPt].transform.position;
		}





	}

	void OnTriggerEnter(Collider coll){
		if (coll.gameObject.tag == "L_turn") {

		} else if (coll.gameObject.tag == "R_turn") {

		}


	}







	IEnumerator NormalizeSpeed () {

		// Drops the speed to 10 for three seconds, then restores 28.
		agent.speed = 10;
			yield return new WaitForSeconds(3f);
		agent.speed = 28;


	}

	IEnumerator StartingSpeed () {

		agent.speed = 1;
		// Adds 0.1 at most once a frame, so reaching 28 takes 270 steps, at least 2.7 s and longer
		// at lower frame rates.
		while (agent.speed < 28) {
			yield return new WaitForSeconds (0.01f);
			agent.speed += 0.1f;
		}


	}
}
