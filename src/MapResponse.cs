/*
 * ShowMap puts the patch on this object onto layer 12 and every other entry in Patches onto layer
 * 0.
 */
using UnityEngine;

public class MapResponse : MonoBehaviour
{

    public GameObject[] Patches;
    GameObject[] OrgPos;
    Vector3 TempPos;

    // Use this for initialization
    void Start()
    {



    }

    public void ShowMap()
    {
        for (int i = 0; i < Patches.Length; i++)
        {
            if (Patches[i] != this.gameObject)
            {
                Patches[i].layer = 0;
            }
            else
            {
                Patches[i].layer = 12;
            }
        }
    }
}
