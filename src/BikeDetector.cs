/*
 * Pushes a bike sideways when obstacles lie ahead and re-enables its BikeAI when they do not.
 * Every frame it casts three 5-unit rays from 0.35 units above the pivot, one straight ahead and
 * two turned 2.5 degrees either way, all with the same layer mask. For each ray that hits,
 * half-unit side probes from origSideRay choose the shift. A left hit moves the bike 0.1 toward
 * +X, a right hit 0.1 toward −X, and no side hit 0.1 toward +X. Each ray that misses sets the
 * BikeAI component on this object enabled.
 */
using UnityEngine;

public class BikeDetector : MonoBehaviour {


    /// <summary>
    /// Origin for the short left and right probes; it must be assigned, since every forward hit
    /// reads its position.
    /// </summary>
    public GameObject origSideRay;
    BoxCollider boxCol;
    RaycastHit hit;
    Quaternion SpreadAngle;
    Quaternion SpreadAngle2;
    Quaternion LeftSide;
    Quaternion RightSide;

    void Start () {
        boxCol = GetComponent<BoxCollider>();
    }
	
	// Update is called once per frame
	void Update () {
        // The ray directions are taken from the bike's local frame, but the shifts below change
        // world X, so the push direction does not turn with the bike.
        Vector3 forward = transform.TransformDirection(Vector3.forward);
        Vector3 leftSide = transform.TransformDirection(Vector3.left);
        Vector3 rightSide = transform.TransformDirection(Vector3.right);
        // Rotations of plus and minus 2.5 degrees about the bike's up axis, applied to forward for
        // the two outer rays.
        SpreadAngle = Quaternion.AngleAxis(2.5f, transform.up);
        SpreadAngle2 = Quaternion.AngleAxis(-2.5f, transform.up);
        LeftSide = Quaternion.AngleAxis(5.0f, transform.up);

        // middle detector
        if (Physics.Raycast(new Vector3(transform.position.x, transform.position.y + 0.35f, transform.position.z), forward, out hit, 5,73728))
        {                    
            // The side rays start at origSideRay and check half a unit with their own mask. A left
            // hit moves the bike toward +X, away from it.
            if (Physics.Raycast(origSideRay.transform.position, leftSide, out hit, 0.5f, 32768))
            {
                print("extreme left side");
                transform.position = new Vector3(transform.position.x + 0.1f, transform.position.y, transform.position.z);
                Debug.DrawRay(origSideRay.transform.position, leftSide * 0.5f, Color.green);
            }
            else if (Physics.Raycast(origSideRay.transform.position, rightSide, out hit, 0.5f, 32768))
            {
                print("extreme right side");
                transform.position = new Vector3(transform.position.x - 0.1f, transform.position.y, transform.position.z);
                Debug.DrawRay(origSideRay.transform.position, rightSide * 0.5f, Color.green);
            }
            else
            {
                transform.position = new Vector3(transform.position.x + 0.1f, transform.position.y, transform.position.z);
            }                                                                                                                
            // Debug drawing: red marks a forward ray that hit, blue one that missed, and green the
            // side probe that fired.
            Debug.DrawRay(new Vector3(transform.position.x, transform.position.y + 0.35f, transform.position.z), forward * 5, Color.red);
        }
        else
        {
            // A miss re-enables BikeAI. The three rays are checked in turn, and each later ray
            // starts from wherever the earlier ones moved the bike. For example, if all three hit
            // and no side probe fires, the bike moves 0.3 units toward +X in one frame.
            GetComponent<BikeAI>().enabled = true;
            Debug.DrawRay(new Vector3(transform.position.x, transform.position.y + 0.35f, transform.position.z), forward * 5, Color.blue);
        }
        // spread angle detector
        if (Physics.Raycast(new Vector3(transform.position.x, transform.position.y + 0.35f, transform.position.z), SpreadAngle * forward, out hit, 5, 73728))
        {            
            // Same side-probe logic as the middle ray, triggered here by the ray turned +2.5
            // degrees.
            if (Physics.Raycast(origSideRay.transform.position, leftSide, out hit, 0.5f, 32768))
            {
                print("extreme left side");
                transform.position = new Vector3(transform.position.x + 0.1f, transform.position.y, transform.position.z);
                Debug.DrawRay(origSideRay.transform.position, leftSide * 0.5f, Color.green);
            }
            else if (Physics.Raycast(origSideRay.transform.position, rightSide, out hit, 0.5f, 32768))
            {
                print("extreme right side");
                transform.position = new Vector3(transform.position.x - 0.1f, transform.position.y, transform.position.z);
                Debug.DrawRay(origSideRay.transform.position, rightSide * 0.5f, Color.green);
            }
            else
            {
                transform.position = new Vector3(transform.position.x + 0.1f, transform.position.y, transform.position.z);
            }
            
            
            Debug.DrawRay(new Vector3(transform.position.x, transform.position.y + 0.35f, transform.position.z), SpreadAngle * forward * 5, Color.red);
        }
        else
        {
            GetComponent<BikeAI>().enabled = true;            
            Debug.DrawRay(new Vector3(transform.position.x, transform.position.y + 0.35f, transform.position.z), SpreadAngle * forward * 5, Color.blue);
        }
        // When no side ray hits, this ray shifts toward +X, as the other two do.
        if (Physics.Raycast(new Vector3(transform.position.x, transform.position.y + 0.35f, transform.position.z), SpreadAngle2 * forward, out hit, 5, 73728))
        {            
            // Third pass of the same logic, for the ray turned −2.5 degrees.
            if (Physics.Raycast(origSideRay.transform.position, leftSide, out hit, 0.5f, 32768))
            {
                print("extreme left side");
                transform.position = new Vector3(transform.position.x + 0.1f, transform.position.y, transform.position.z);
                Debug.DrawRay(origSideRay.transform.position, leftSide * 0.5f, Color.green);
            }
            else if (Physics.Raycast(origSideRay.transform.position, rightSide, out hit, 0.5f, 32768))
            {
                print("extreme right side");
                transform.position = new Vector3(transform.position.x - 0.1f, transform.position.y, transform.position.z);
                Debug.DrawRay(origSideRay.transform.position, rightSide * 0.5f, Color.green);
            }
            else
            {
                transform.position = new Vector3(transform.position.x + 0.1f, transform.position.y, transform.position.z);
            }            
            Debug.DrawRay(new Vector3(transform.position.x, transform.position.y + 0.35f, transform.position.z), SpreadAngle2 * forward * 5, Color.red);
        }
        else
        {
            GetComponent<BikeAI>().enabled = true;
            Debug.DrawRay(new Vector3(transform.position.x, transform.position.y + 0.35f, transform.position.z), SpreadAngle2 * forward * 5, Color.blue);
        }
	}
}
