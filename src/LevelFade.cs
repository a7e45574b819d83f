using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;


/// <summary>
/// Fades a full-screen, one-colour GUITexture in or out on this object.
/// </summary>
public class LevelFade : MonoBehaviour
{

    [HideInInspector]
    public GameObject LevelLoadFadeobj;

    void Start()
    {
        LevelLoadFadeobj = gameObject;

        // On start, fades to black over 4 seconds and then reloads the current scene.
        FadeAndLoadLevel(Color.black, 4f, false);

    }


    public void FadeAndLoadLevel(Color color, float fadeLength, bool fadeIn)
    {
        // A 1×1 texture holding the colour, stretched over the screen by the GUITexture.
        Texture2D fadeTexture = new Texture2D(1, 1);
        fadeTexture.SetPixel(0, 0, color);
        fadeTexture.Apply();

        LevelLoadFadeobj.layer = 18;
        LevelLoadFadeobj.AddComponent<GUITexture>();
        // GUITexture positions are in viewport units, so 0.5, 0.5 centres it. z of 1000 sorts it
        // above GUI elements with lower z.
        LevelLoadFadeobj.transform.position = new Vector3(0.5f, 0.5f, 1000);
        LevelLoadFadeobj.GetComponent<GUITexture>().texture = fadeTexture;

        // Keeps the texture alive across the scene reload.
        DontDestroyOnLoad(fadeTexture);

        if (fadeIn)
        {
            StartCoroutine(DoFadeIn(fadeLength, true));
        }
        else
        {
            StartCoroutine(DoFadeOut(fadeLength, true));
        }
    }




    /// <summary>
    /// Alpha goes from 1 down to 0. With fadeLength 4, after 1 second alpha is 0.75.
    /// </summary>
    IEnumerator DoFadeIn(float fadeLength, bool destroyTexture)
    {
        // Lets the fade object outlive a scene load so the fade can finish.
        DontDestroyOnLoad(LevelLoadFadeobj);

        GUITexture GUITextureRef = GetComponent<GUITexture>();

        Color tempColor = GUITextureRef.color;
        tempColor.a = 0f;
        GUITextureRef.color = tempColor;

        float time = 0;
        while (time < fadeLength)
        {
            // update the time
            time += Time.deltaTime;
            // update the alpha
            tempColor.a = Mathf.InverseLerp(fadeLength, 0, time);
            // change the alpha of the texture back to clear
            GUITextureRef.color = tempColor;
            // wait for a new frame
            yield return null;
        }

        Destroy(LevelLoadFadeobj);

        if (destroyTexture)
        {

            Destroy(GUITextureRef.texture);
        }
    }


    IEnumerator DoFadeOut(float fadeLength, bool destroyTexture)
    {
        GUITexture GUITextureRef = GetComponent<GUITexture>();
        Color tempColor = GUITextureRef.color;
        tempColor.a = 0f;
        GUITextureRef.color = tempColor;

        float time = 0;
        while (time < fadeLength)
        {
            // update the time
            time += Time.deltaTime;
            // update the texture alpha
            tempColor.a = Mathf.InverseLerp(0, fadeLength, time);
            GUITextureRef.color = tempColor;
            // wait for a new frame
            yield return null;
        }
        // Reloads the active scene once the screen is fully covered.
        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
        yield return new WaitForSeconds(1f);
        
        // destroy the object that this script is attached to
        Destroy(LevelLoadFadeobj);

        // if the user wants, destroy the texture of the GUITexture as well
        if (destroyTexture)
        {
            Destroy(GUITextureRef.texture);
        }
    }
}
