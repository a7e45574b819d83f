/*
 * Runs a race. Start resets the flags, time scale and lap counters. StartRace shows four countdown
 * objects a second apart, then enables the player and enemy bikes. Update compares the player's
 * laps with the best of four enemy bikes to start Complete or Fail, and after a win cycles the
 * stunt animations. Public methods pause, resume, restart, go to the menu or load the next level
 * by changing timeScale and loading scenes. Static fields keep their values across scene loads,
 * which is why Start resets them.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;

public class GameManager : MonoBehaviour
{
    public static bool _raceStarted;
    public GameObject Cam;
    AudioSource source;
    public GameObject[] CountDown;
    public GameObject[] EnemyBikes;
    AnimationState Stunt_1;
    AnimationState Stunt_2;
    AnimationState Stunt_3;
    AnimationState Stunt_4;
    public Animation myAnim;
    public static bool _isComplete;
    public static bool _isFail;
    public GameObject Player;
    public GameObject[] GUI;
    public GameObject Complete_Panel;
    public GameObject Fail_Panel;
    public GameObject Pause_Panel;
    public GameData _GameData;
    // Use this for initialization
    void Start()
    {
        _raceStarted = false;
        source = GetComponent<AudioSource>();
        StartCoroutine(StartRace());
        _isComplete = false;
        _isFail = false;
        // Fail and Pause leave timeScale at 0, so setting it to 1 here lets a new race run.
        Time.timeScale = 1f;
        _GameData.PLapses = 0;
        // DirectionIndicator shows the finish line from lapsCount; this race's laps are LevelNo.
        _GameData.lapsCount = _GameData.LevelNo;
        // Only these four bike counters are reset, and they are the four Update compares.
        _GameData.ELapses_Bike1 = 0;
        _GameData.ELapses_Bike2 = 0;
        _GameData.ELapses_Bike3 = 0;
        _GameData.ELapses_Bike4 = 0;
    }

    IEnumerator StartRace()
    {
        Cam.GetComponent<BikeCamera>().distance = 5;
        HideGui();
        source.Play();
        CountDown[0].SetActive(true);
        // Scaled-time waits, so the countdown stops while timeScale is 0.
        yield return new WaitForSeconds(1);
        CountDown[0].SetActive(false);
        CountDown[1].SetActive(true);
        yield return new WaitForSeconds(1);
        CountDown[1].SetActive(false);
        CountDown[2].SetActive(true);
        yield return new WaitForSeconds(1);
        CountDown[2].SetActive(false);
        CountDown[3].SetActive(true);
        yield return new WaitForSeconds(1);
        CountDown[3].SetActive(false);
        _raceStarted = true;
        // Player and enemy control start only after the last countdown object is hidden.
        Player.GetComponent<BikeControl>().enabled = true;
        foreach (GameObject child in EnemyBikes)
        {
            child.GetComponent<BikeAI>().enabled = true;
        }
        ShowGui();
    }

    void OnDisable()
    {

    }

    // Update is called once per frame
    void Update()
    {
        // Only the four bike counters are compared; the jeep, heli and car counters do not affect
        // the result.
        int enemyLapses = Mathf.Max(_GameData.ELapses_Bike1, _GameData.ELapses_Bike2, _GameData.ELapses_Bike3, _GameData.ELapses_Bike4);

        // LevelNo doubles as the number of laps needed to win; a tie in laps gives neither a win
        // nor a loss, and once the player has won, rivals that finish later do not fail the race.
        if ((_GameData.PLapses >= _GameData.LevelNo) && (enemyLapses < _GameData.PLapses) && !_isComplete)
        {
            // Complete sets _isComplete before its first yield, so this coroutine starts only
            // once.
            StartCoroutine(Complete());
        }
        else if ((enemyLapses >= _GameData.LevelNo) && (_GameData.PLapses < enemyLapses) && !_isFail && !_isComplete)
        {

            Fail();
        }



        if (_isComplete == true)
        {
            // Each check waits for the playing stunt's normalizedTime to reach 1, one full play,
            // then crossfades over 1 s to the next in the order 2, 3, 4, 5 and back to 2.
            if (myAnim.IsPlaying("stunt 2") && (myAnim["stunt 2"].normalizedTime > 1.0f))
            {
                myAnim.CrossFade("stunt 3", 1.0f, PlayMode.StopAll);
            }
            else if (myAnim.IsPlaying("stunt 3") && (myAnim["stunt 3"].normalizedTime >= 1.0f))
            {
                myAnim.CrossFade("stunt 4", 1.0f, PlayMode.StopAll);
            }
            else if (myAnim.IsPlaying("stunt 4") && (myAnim["stunt 4"].normalizedTime >= 1.0f))
            {
                myAnim.CrossFade("stunt 5", 1.0f, PlayMode.StopAll);
            }
            else if (myAnim.IsPlaying("stunt 5") && (myAnim["stunt 5"].normalizedTime >= 1.0f))
            {
                myAnim.CrossFade("stunt 2", 1.0f, PlayMode.StopAll);
            }
        }

    }


    IEnumerator Complete()
    {
        print("completed");
        HideGui();
        // splineMove takes over the player's motion once BikeControl is braked and disabled.
        Player.GetComponent<SWS.splineMove>().enabled = true;
        Player.GetComponent<BikeControl>().brake = true;
        Player.GetComponent<BikeControl>().enabled = false;
        _isComplete = true;
        myAnim.wrapMode = WrapMode.Loop;
        myAnim.CrossFade("stunt 2", 0.3f, PlayMode.StopAll);
        // Ten seconds of stunts, in scaled time, before the panel appears.
        yield return new WaitForSeconds(10);
        Player.GetComponent<AudioSource>().enabled = false;
        // Fail, Pause and Resume switch this same grandchild together with the player's
        // AudioSource.
        Player.transform.GetChild(0).GetChild(2).gameObject.SetActive(false);
        Complete_Panel.SetActive(true);
        // Unlocks the next level, 10 s after the win; replaying an earlier level never lowers it.
        PlayerPrefs.SetInt("Levels", Mathf.Max(PlayerPrefs.GetInt("Levels"), _GameData.LevelNo + 1));
    }

    void Fail()
    {
        print("failed");
        _isFail = true;
        HideGui();
        // timeScale 0 freezes physics and scaled waits but not Update; _isFail keeps Fail from
        // running again.
        Time.timeScale = 0f;
        Player.transform.GetChild(0).GetChild(2).gameObject.SetActive(false);
        Player.GetComponent<AudioSource>().enabled = false;
        Fail_Panel.SetActive(true);
    }

    public void Pause()
    {
        Player.transform.GetChild(0).GetChild(2).gameObject.SetActive(false);
        Player.GetComponent<AudioSource>().enabled = false;
        HideGui();
        Time.timeScale = 0f;
        Pause_Panel.SetActive(true);
    }


    public void Restart()
    {
        Time.timeScale = 1f;
        // GameData is an asset, so LevelNo and the other values carry over into the reloaded
        // scene.
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
    }

    public void Menu()
    {
        Time.timeScale = 1f;
        SceneManager.LoadScene(0);
    }
    public void Next()
    {
        Time.timeScale = 1f;
        // Reloads the same scene with a higher LevelNo; Start then copies it into lapsCount, so
        // the next race needs one more lap.
        _GameData.LevelNo += 1;
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
    }

    public void Resume()
    {
        Player.transform.GetChild(0).GetChild(2).gameObject.SetActive(true);
        Player.GetComponent<AudioSource>().enabled = true;
        ShowGui();
        Time.timeScale = 1f;
        Pause_Panel.SetActive(false);
    }

    void HideGui()
    {
        foreach (GameObject child in GUI)
        {
            child.SetActive(false);
        }
    }

    void ShowGui()
    {
        foreach (GameObject child in GUI)
        {
            child.SetActive(true);
        }
    }

}
