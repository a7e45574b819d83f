/*
 * Moves a menu bike around a looping waypoint path at 5 units per second and keeps its first
 * child's legacy Animation cycling through stunt clips. Start crossfades to "stunt 2". Update then
 * chains stunt 2, 3, 4, 5 and back to 2 as each one finishes. Triggers tagged L_turn or R_turn
 * play lean-down clips on enter and recover clips on exit.
 */
using UnityEngine;

public class LiveMenuBike : MonoBehaviour 
{
 
    
	GameObject Enemy;
	Animation _anim;

    public GameObject[] waypoints;
	 
	int currPt;

	// Use this for initialization
	void Start ()
	{
		currPt = 0;
		Enemy = transform.GetChild(0).gameObject;
		_anim = Enemy.GetComponent<Animation>();

		_anim.CrossFade("stunt 2");
	}

	// Update is called once per frame
	void Update () 
	{
		// The index wraps with a modulo, so the path loops without end.
		if (Vector3.Distance(transform.position, waypoints[currPt].transform.position) < 0.5f)
		{
			currPt = (currPt + 1) % waypoints.Length;
		}

		transform.forward = Vector3.RotateTowards(transform.forward, waypoints[currPt].transform.position - transform.position, Time.deltaTime, 0.0f);

		//position change
		transform.position = Vector3.MoveTowards(transform.position, waypoints[currPt].transform.position, Time.deltaTime * 5);

		// Restarts the stunt chain once no stunt or turn clip is playing, such as after a turn clip.
		if(!_anim.IsPlaying("stunt 2") && !_anim.IsPlaying("stunt 3") && !_anim.IsPlaying("stunt 4") && !_anim.IsPlaying("stunt 5") && !_anim.IsPlaying("Left_H_DownT") && !_anim.IsPlaying("Right_H_DownT") && !_anim.IsPlaying("Left_H_Recover") && !_anim.IsPlaying("Right_H_Recover"))
		{
			_anim.CrossFade("stunt 2");
		}

		// A normalizedTime past 1 means the clip has played through once. Each step crossfades
		// over 1 second and stops the other clips on the same layer.
		if(_anim.IsPlaying("stunt 2") && _anim["stunt 2"].normalizedTime > 1.0f)
		{
			_anim.CrossFade("stunt 3", 1, PlayMode.StopSameLayer);
		}
		else if(_anim.IsPlaying("stunt 3") && _anim["stunt 3"].normalizedTime >= 1.0f)
		{
			_anim.CrossFade("stunt 4", 1, PlayMode.StopSameLayer);
		}
		else if(_anim.IsPlaying("stunt 4") && _anim["stunt 4"].normalizedTime >= 1.0f)
		{
			_anim.CrossFade("stunt 5", 1, PlayMode.StopSameLayer);
		}
		else if(_anim.IsPlaying("stunt 5") && _anim["stunt 5"].normalizedTime >= 1.0f)
		{
			_anim.CrossFade("stunt 2", 1, PlayMode.StopSameLayer);
		}
	}

	void OnTriggerEnter(Collider coll)
	{
		if(coll.gameObject.tag == "L_turn")
		{
			_anim.CrossFade("Left_H_DownT");
		}
		else if(coll.gameObject.tag == "R_turn")
		{
			_anim.CrossFade("Right_H_DownT");
		}

	}

	void OnTriggerExit(Collider coll)
	{
		if(coll.gameObject.tag == "R_turn")
		{
			_anim.CrossFade("Right_H_Recover");
		}
		else if(coll.gameObject.tag == "L_turn")
		{
			_anim.CrossFade("Left_H_Recover");
		}
	}
}
