/*
 * Reveals the object named "Mark" only when the first button is pressed exactly ten times before
 * the second; any other count resets the tally.
 */
using UnityEngine.UI;
using UnityEngine;
using DG.Tweening;
using UnityEngine.SceneManagement;

public class ProjMarker : MonoBehaviour
{
    private int count ;
    private GameObject marker;
    void Start()
    {
        // Find only locates active objects, so "Mark" must start active.
        marker = GameObject.Find("Mark");
        marker.SetActive(false);
    }

    public void Markerbutton1()
    {
        count = count + 1 ;
    }
    public void Markerbutton2()
    {
        if (count == 10)
        {
            marker.SetActive(true);
        }
        else
        {
            // Nine or eleven presses both restart from zero.
            count = 0;
        }
    }

}
