/*
 * Fills the loading image at 0.1 per second, about 10 seconds from empty, then loads scene build
 * index 1.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.SceneManagement;


public class Loading : MonoBehaviour 
{
    public GameObject Centre, Cam;
    public Image LoadingImg;
	// Use this for initialization
	void Start ()
    {
        StartCoroutine(MyLoading());
	}

    IEnumerator MyLoading()
    {
        while (LoadingImg.fillAmount < 1)
        {
            LoadingImg.fillAmount += 0.1f * Time.deltaTime;
            yield return null;
        }
        SceneManager.LoadScene(1);
        
    }
}
