/*
 * Resets the loading image and fills it at 0.2 per second, about 5 seconds, while AdsManager shows
 * a top banner and a native ad. It then loads build index 1 and requests an interstitial.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class LoadingBikeRace : MonoBehaviour
{

    public Image LoadingImg;
    // Use this for initialization
    void Start()
    {
        print("removeads value: " + PlayerPrefs.GetInt("Removeads"));
        StartCoroutine(MyLoading());
        AdsManager.Instance.ShowBannerAtTop();
        AdsManager.Instance.TopLeftnativeaddLarge();
    }

    IEnumerator MyLoading()
    {
        LoadingImg.fillAmount = 0;
        while (LoadingImg.fillAmount < 1)
        {
            LoadingImg.fillAmount += 0.2f * Time.deltaTime;
            yield return null;
        }
        SceneManager.LoadScene(1);
        AdsManager.Instance.ShowInterstitial();
    }
}
