/*
 * Runs one level of a helicopter shooting race. Start resets per-run and static state and uses
 * _gameData.LevelNo to pick the opponents, lap count and track. StartGame then holds the player
 * for a countdown before it enables controls and the enemy AI. Each frame, Update polls ammo,
 * player health and EnemyList: it freezes time to open the bullet or health store, and it starts
 * Complete once to end the run as a win or a loss. UI buttons route through GuiControls by string
 * name to close stores, fire the machine gun, pause, resume, restart or load the next level.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Heyzap;
using DG.Tweening;
using UnityEngine.UI;
using UnityEngine.Advertisements;
using UnityEngine.SceneManagement;

public class RallyGameManager : MonoBehaviour
{

    /// <summary>
    /// Set only at the end of StartGame's countdown; until then Update won't open the health store
    /// even if health reads zero.
    /// </summary>
    bool isGameStarted = false;

    #region Structs

    [System.Serializable]
    public class Waypoints
    {
        public GameObject[] heliWay_1;
        public GameObject[] heliWay_2;
        public GameObject[] heliWay_3n7;
        public GameObject[] heliWay_4n6n9;
        public GameObject[] heliWay_5n8;

        public GameObject[] w_1;
        public GameObject[] w_2;

        public GameObject[] w_3n7;
        public GameObject[] w_4n6n9;
        public GameObject[] w_5n8;

    }
    public Waypoints _waypointsCollection;

    /// <summary>
    /// Latched true when Update opens the bullet store, which keeps it from reopening the store on
    /// every frame while ammo stays at zero.
    /// </summary>
    bool isBulletStoreOpen;
    /// <summary>
    /// Static fields outlive scene reloads, so Start clears these for each new run.
    /// </summary>
    public static bool isRocketStoreOpen = false;
    public static bool isHealthStoreOpen = false;

    #region MachineGunData
    [System.Serializable]
    public class MachineGunData
    {
        /// <summary>
        /// Filled in Start from the Resources prefab named "Bullet" and cloned once per round by
        /// MachineGunShooting.
        /// </summary>
        [HideInInspector]
        public GameObject bullet;
    }

    #endregion

    #region DataContainer

    [System.Serializable]
    public class DataContainer
    {
        /// <summary>
        /// Its AmmoIn holds the real ammo count: Update copies it into bulletCount each frame, and
        /// MachineGunShooting spends it.
        /// </summary>
        public Gun Weapon;

        /// <summary>
        /// Mirror of Weapon.AmmoIn refreshed every Update; any other write to it is overwritten on
        /// the next frame.
        /// </summary>
        [HideInInspector]
        public int bulletCount;
        public Text bulletCounter;

        public GameObject car;

        /// <summary>
        /// Hidden by Complete after a win on level 9.
        /// </summary>
        public GameObject[] uselessBtns;

        public Text bikeCounterText;
        /// <summary>
        /// The bike, jeep and heli counters are set per level in Start and written to their
        /// matching Text.
        /// </summary>
        [HideInInspector]
        public int bikeCounter;
        public Text jeepCounterText;
        [HideInInspector]
        public int jeepCounter;
        public Text heliCounterText;
        [HideInInspector]
        public int heliCounter;

        /// <summary>
        /// Each store is a group of panels that are shown or hidden together when it opens or
        /// closes.
        /// </summary>
        public GameObject[] healthStore;
        public GameObject[] bulletStore;

        public GameObject fail;
        public GameObject complete;
        public GameObject pause;

        public GameObject[] Maps;
        public GameObject biker;
        public Material[] bikerMat;
        public Material[] bikeMat;
        public GameObject bike;

        /// <summary>
        /// Enabled by StartGame once the countdown ends.
        /// </summary>
        public BikeDetector[] EnemiesDetector;
        public BikeAI[] EnemiesAi;
    }

    #endregion

    #region StartingGrid

    [System.Serializable]
    public class StartingGrid
    {

    }

    #endregion

    #endregion

    #region Data-Members
    public GameObject LoadingPanel;
    [HideInInspector]
    public int rocketCounter = 0;
    public Text rocketCount;

    int playerPos;
    public GameObject[] enemyJeeps;
    bool gameFinished;
    AudioClip machineGunSound;

    Quaternion spreadAngle;
    Quaternion machinegunAngle;
    RaycastHit hit;
    GameObject Rocket;

    /// <summary>
    /// Handle of the running MachineGunShooting, so the release case can stop it; null until the
    /// first press.
    /// </summary>
    Coroutine co;

    /// <summary>
    /// Loop condition of MachineGunShooting; clearing it ends the loop at its next check, which
    /// comes within 0.1 s.
    /// </summary>
    bool isMachineGunShooting;
    bool isMachineGunStopShooting;

    public MachineGunData _machineGunData;
    int[] En = new int[8];
    /// <summary>
    /// Racers still in play. Start adds Player first, then each level's opponents. Update treats a
    /// list holding only Player as a win, and a list without Player as a loss.
    /// </summary>
    public List<GameObject> EnemyList = new List<GameObject>();
    /// <summary>
    /// Set by Complete after its 1 s delay and reset in Start; being static, it can be read without
    /// a reference to this object.
    /// </summary>
    public static bool isGameOver = false;
    bool isKnockOutWin = false;
    bool isAllKnockOutWin = false;

    public GameObject Player;

    public GameObject[] Bikes;

    public GameObject[] ragdollsBikes;
    public GameObject[] ragdollBikers;

    public DataContainer _dataContainer;
    public static bool isFail;
    public static bool isComplete;
    public static bool isPaused;

    public StartingGrid _startingGrid;
    public GameObject guiControls;
    /// <summary>
    /// Countdown object, hidden by StartGame once its 4.5 s wait ends.
    /// </summary>
    public GameObject Signal;

    /// <summary>
    /// Holds LevelNo and the lap counters; Start derives the track, lap count and opponents from
    /// LevelNo.
    /// </summary>
    public GameData _gameData;
    static Dictionary<string, int> ba;

    #endregion

    #region Unity-CallBacks

    /// <summary>
    /// Mutes every AudioSource found, waits 5 s of scaled time, then sets each AudioSource found at
    /// that later moment to full volume, so sources created during the wait are raised too.
    /// </summary>
    IEnumerator SoundNormalize()
    {
        AudioSource[] audios = FindObjectsOfType(typeof(AudioSource)) as AudioSource[];

        foreach (AudioSource aud in audios)
        {
            aud.volume = 0.0f;
        }
        yield return new WaitForSeconds(5);
        AudioSource[] audios2 = FindObjectsOfType(typeof(AudioSource)) as AudioSource[];

        foreach (AudioSource aud in audios2)
        {
            aud.volume = 1.0f;
        }
    }

    /// <summary>
    /// Zeroes the volume of each AudioSource that FindObjectsOfType returns right now, and only
    /// active ones are returned. Sources spawned later keep their own volume, and
    /// AudioListener.volume is untouched, so callers set that separately.
    /// </summary>
    public void Silence()
    {
        AudioSource[] audios = FindObjectsOfType(typeof(AudioSource)) as AudioSource[];

        foreach (AudioSource aud in audios)
        {
            aud.volume = 0.0f;
        }
    }

    /// <summary>
    /// Sets every found AudioSource to 1 regardless of its volume before Silence, and ignores the
    /// saved sound preference; AudioListener.volume still gates the output.
    /// </summary>
    public void UnSilence()
    {
        AudioSource[] audios = FindObjectsOfType(typeof(AudioSource)) as AudioSource[];

        foreach (AudioSource aud in audios)
        {
            aud.volume = 1.0f;
        }
    }

    /// <summary>
    /// Forwards to the Gun; the counter Text catches up on the next Update, which reads AmmoIn.
    /// </summary>
    public void AddBullets(int bullets)
    {
        _dataContainer.Weapon.AddBullets(bullets);
    }

    /// <summary>
    /// Resets all per-run state first, because static fields and Time.timeScale carry over when the
    /// scene is reloaded.
    /// </summary>
    void Start()
    {

        isGameStarted = false;
        isBulletStoreOpen = false;
        _dataContainer.bulletCount = 0;
        isHealthStoreOpen = false;
        isRocketStoreOpen = false;
        // Time.timeScale is global, and pausing, the stores and Complete leave it at 0, so it is
        // restored here.
        Time.timeScale = 1.0f;
        // Zeroes every lap counter, including PLapses, which Update compares with lapsCount.
        _gameData.ELapses_Car = 0;
        _gameData.ELapses_Bike1 = 0;
        _gameData.ELapses_Bike2 = 0;
        _gameData.ELapses_Bike3 = 0;
        _gameData.ELapses_Bike4 = 0;
        _gameData.ELapses_Bike5 = 0;
        _gameData.ELapses_Bike6 = 0;
        _gameData.ELapses_Bike7 = 0;
        _gameData.ELapses_Bike8 = 0;
        _gameData.ELapses_Heli1 = 0;
        _gameData.ELapses_Heli2 = 0;
        _gameData.ELapses_Jeep1 = 0;
        _gameData.ELapses_Jeep2 = 0;
        _gameData.PLapses = 0;

        gameFinished = false;

        co = null;

        isMachineGunStopShooting = false;
        isMachineGunShooting = false;
        isGameOver = false;
        isKnockOutWin = false;
        isAllKnockOutWin = false;

        isFail = false;
        isComplete = false;
        isPaused = false;

        // Only the exact stored value "off" mutes the game; any other value leaves full volume.
        if (PlayerPrefs.GetString("sound").Equals("off"))
        {
            AudioListener.volume = 0f;
        }
        else
        {
            AudioListener.volume = 1f;
        }
        // Assets are loaded by name from a Resources folder; Resources.Load gives null when no
        // asset matches the name.
        machineGunSound = Resources.Load("Machine Gun Sound") as AudioClip;
        Rocket = Resources.Load("Rocket1Mobile") as GameObject;

        _machineGunData.bullet = Resources.Load("Bullet") as GameObject;


        // The coroutine runs up to its first yield right away, so the player's controls are
        // disabled before the level setup below; it resumes 4.5 s later.
        StartCoroutine(StartGame());

        // Player goes in first so that Update's win test, a list holding only Player, can be met.
        EnemyList.Add(Player);

        // Each case sets the HUD counters, track index, lap count and OpponentCount, and enables
        // and registers that level's opponents. A LevelNo outside 1 to 9 matches no case and
        // leaves these values untouched.
        switch (_gameData.LevelNo)
        {
            case 1:
                _dataContainer.jeepCounter = 1;
                _dataContainer.jeepCounterText.text = _dataContainer.jeepCounter.ToString();

                _gameData.trackNo = 0;
                _gameData.lapsCount = 1;
                _gameData.OpponentCount = 1;

                EnemyList.Add(enemyJeeps[0]);

                break;

            case 2:

                _dataContainer.jeepCounter = 1;
                _dataContainer.jeepCounterText.text = _dataContainer.jeepCounter.ToString();
                _gameData.trackNo = 1;
                _gameData.lapsCount = 1;
                _gameData.OpponentCount = 1;
                break;

            case 3:
                _dataContainer.bikeCounter = 1;
                _dataContainer.bikeCounterText.text = _dataContainer.bikeCounter.ToString();
                _gameData.trackNo = 2;
                _gameData.lapsCount = 1;

                _gameData.OpponentCount = 1;

                // Bikes are activated here as well as registered, whereas entries of enemyJeeps
                // are only registered.
                Bikes[1].SetActive(true);

                EnemyList.Add(Bikes[1]);

                break;

            case 4:
                _dataContainer.jeepCounter = 1;
                _dataContainer.heliCounter = 1;
                _dataContainer.jeepCounterText.text = _dataContainer.jeepCounter.ToString();
                _dataContainer.heliCounterText.text = _dataContainer.heliCounter.ToString();

                _gameData.trackNo = 3;
                _gameData.lapsCount = 2;
                _gameData.OpponentCount = 2;

                EnemyList.Add(enemyJeeps[3]);

                break;

            case 5:
                _dataContainer.bikeCounter = 2;
                _dataContainer.bikeCounterText.text = _dataContainer.bikeCounter.ToString();
                _gameData.trackNo = 4;
                _gameData.lapsCount = 2;
                _gameData.OpponentCount = 2;

                Bikes[1].SetActive(true);
                Bikes[2].SetActive(true);

                EnemyList.Add(Bikes[1]);
                EnemyList.Add(Bikes[2]);
                break;

            case 6:

                _dataContainer.jeepCounter = 3;
                _dataContainer.jeepCounterText.text = _dataContainer.jeepCounter.ToString();
                _gameData.trackNo = 3;
                _gameData.lapsCount = 2;
                _gameData.OpponentCount = 3;

                EnemyList.Add(enemyJeeps[3]);
                EnemyList.Add(enemyJeeps[4]);

                break;

            case 7:

                _dataContainer.bikeCounter = 2;
                _dataContainer.jeepCounter = 2;

                _dataContainer.bikeCounterText.text = _dataContainer.bikeCounter.ToString();
                _dataContainer.jeepCounterText.text = _dataContainer.jeepCounter.ToString();

                _gameData.trackNo = 2;
                print("level 7");
                _gameData.lapsCount = 2;
                _gameData.OpponentCount = 4;


                Bikes[1].SetActive(true);
                Bikes[4].SetActive(true);

                EnemyList.Add(Bikes[1]);
                EnemyList.Add(Bikes[4]);

                EnemyList.Add(enemyJeeps[1]);
                EnemyList.Add(enemyJeeps[2]);
                break;

            case 8:

                _dataContainer.bikeCounter = 2;
                _dataContainer.jeepCounter = 2;

				_dataContainer.bikeCounterText.text = _dataContainer.bikeCounter.ToString();
				_dataContainer.jeepCounterText.text = _dataContainer.jeepCounter.ToString();

                _gameData.trackNo = 4;
                print("level 8");
                _gameData.lapsCount = 2;
                _gameData.OpponentCount = 4;


                Bikes[1].SetActive(true);
                Bikes[4].SetActive(true);

                EnemyList.Add(Bikes[1]);
                EnemyList.Add(Bikes[4]);

                EnemyList.Add(enemyJeeps[5]);
                break;

            case 9:

                _dataContainer.bikeCounter = 2;
                _dataContainer.jeepCounter = 3;

                _dataContainer.bikeCounterText.text = _dataContainer.bikeCounter.ToString();
                _dataContainer.jeepCounterText.text = _dataContainer.jeepCounter.ToString();

                _gameData.trackNo = 3;
                _gameData.lapsCount = 3;
                _gameData.OpponentCount = 6;

                Bikes[2].SetActive(true);
                Bikes[3].SetActive(true);

                EnemyList.Add(Bikes[2]);
                EnemyList.Add(Bikes[3]);

                EnemyList.Add(enemyJeeps[3]);
                EnemyList.Add(enemyJeeps[4]);
                break;
        }

        // Activates the child of this object whose index equals trackNo and hides the other
        // children from 0 to 4. For example, level 6 sets trackNo 3, so only child 3 stays on. A
        // trackNo outside 0 to 4 changes none of them.
        if (_gameData.trackNo == 0)
        {
            print("track 1");
            transform.GetChild(3).gameObject.SetActive(false);
            transform.GetChild(4).gameObject.SetActive(false);
            transform.GetChild(2).gameObject.SetActive(false);
            transform.GetChild(1).gameObject.SetActive(false);
            transform.GetChild(0).gameObject.SetActive(true);

        }
        else if (_gameData.trackNo == 1)
        {
            print("track 2");
            transform.GetChild(3).gameObject.SetActive(false);
            transform.GetChild(4).gameObject.SetActive(false);
            transform.GetChild(0).gameObject.SetActive(false);
            transform.GetChild(2).gameObject.SetActive(false);
            transform.GetChild(1).gameObject.SetActive(true);
        }
        else if (_gameData.trackNo == 2)
        {
            print("track 3");
            transform.GetChild(3).gameObject.SetActive(false);
            transform.GetChild(4).gameObject.SetActive(false);
            transform.GetChild(0).gameObject.SetActive(false);
            transform.GetChild(1).gameObject.SetActive(false);
            transform.GetChild(2).gameObject.SetActive(true);
        }
        else if (_gameData.trackNo == 3)
        {
            print("track 4");
            transform.GetChild(0).gameObject.SetActive(false);
            transform.GetChild(1).gameObject.SetActive(false);
            transform.GetChild(2).gameObject.SetActive(false);
            transform.GetChild(4).gameObject.SetActive(false);

            transform.GetChild(3).gameObject.SetActive(true);
        }
        else if (_gameData.trackNo == 4)
        {
            print("track 5");
            transform.GetChild(0).gameObject.SetActive(false);
            transform.GetChild(1).gameObject.SetActive(false);

            transform.GetChild(2).gameObject.SetActive(false);
            transform.GetChild(3).gameObject.SetActive(false);
            transform.GetChild(4).gameObject.SetActive(true);
        }
		// Hides the banner and large native ad that the pause case and Complete show.
		AdsManager.Instance.TopRightNativealargedestroy();
		AdsManager.Instance.HideBanner();
    }



    /// <summary>
    /// Update keeps running while timeScale is 0, so these checks still run while the game is
    /// frozen by a store or pause.
    /// </summary>
    void Update()
    {
        // Copied every frame, so the counter Text tracks rounds spent by both the Gun and
        // MachineGunShooting.
        _dataContainer.bulletCount = _dataContainer.Weapon.AmmoIn;
        _dataContainer.bulletCounter.text = _dataContainer.bulletCount.ToString();

        // Opens the bullet store once ammo runs out: time is frozen, audio is muted, the gun and
        // input are disabled and the store panels are shown. The flag stops this from repeating
        // each frame.
        if(!isBulletStoreOpen && _dataContainer.bulletCount <= 0)
        {
            Time.timeScale = 0f;
            Silence();
            AudioListener.volume = 0.0f;

            guiControls.SetActive(false);

            isBulletStoreOpen = true;

            Player.transform.FindChild("Shooter").FindChild("FPSmain").FindChild("Weapon1").GetComponent<Gun>().enabled = false;

            Player.transform.FindChild("Shooter").GetComponent<FPSInputControllerMobile>().enabled = false;

            foreach(GameObject bs in _dataContainer.bulletStore)
            {
                bs.SetActive(true);
            }
        }
        if (Player != null)
        {
            // Health is read from HeliMovement on the player's root object. The check waits until
            // StartGame has finished, and isHealthStoreOpen stops the store from reopening until
            // RegainLife clears it.
            if (Player.transform.root.GetComponent<HeliMovement>().health <= 0f)
            {
                if (!isHealthStoreOpen && isGameStarted == true)
                {
                    isHealthStoreOpen = true;
                    Time.timeScale = 0f;
                    AudioListener.volume = 0.0f;

                    guiControls.SetActive(false);

                    Player.transform.FindChild("Shooter").GetComponent<FPSInputControllerMobile>().enabled = false;

                    foreach (GameObject hs in _dataContainer.healthStore)
                    {
                        hs.SetActive(true);
                    }
                }
            }
        }
        // Win: only Player is left in EnemyList. Loss: the player has reached lapsCount while an
        // opponent remains, or Player is no longer listed. gameFinished lets Complete start only
        // once. For example, on level 4 (lapsCount 2), PLapses reaching 2 while enemyJeeps[3] is
        // still listed is a loss.
        if(EnemyList.Count == 1 && EnemyList.Contains(Player) && !gameFinished)
        {
            gameFinished = true;
            StartCoroutine(Complete("complete"));
        }
        else if((_gameData.PLapses >= _gameData.lapsCount && EnemyList.Count > 1 && !gameFinished) || (EnemyList.Count >= 1 && !EnemyList.Contains(Player) && !gameFinished))
        {
            gameFinished = true;
            print("fail");
            StartCoroutine(Complete("fail"));
        }
    }



    #endregion

    #region Methods

    /// <summary>
    /// Dispatches UI button actions by exact string; a name with no matching case does nothing.
    /// </summary>
    public void GuiControls(string name)
    {
        switch(name)
        {
            // Restores time and sound. If ammo is still zero the run fails; otherwise controls,
            // gun and input come back.
            case "bulletStoreExit":

                Time.timeScale = 1f;
                UnSilence();
                AudioListener.volume = 1f;

                if(_dataContainer.bulletCount <= 0 )
                {
                    Player.transform.FindChild("Shooter").GetComponent<FPSInputControllerMobile>().enabled = false;
                    Player.transform.FindChild("Shooter").FindChild("FPSmain").FindChild("Weapon1").GetComponent<Gun>().enabled = false;

                    StartCoroutine(Complete("fail"));
                }
                else
                {
                    guiControls.SetActive(true);
                    Player.transform.FindChild("Shooter").FindChild("FPSmain").FindChild("Weapon1").GetComponent<Gun>().enabled = true;
                    Player.transform.FindChild("Shooter").GetComponent<FPSInputControllerMobile>().enabled = true;
                }

                foreach(GameObject bs in _dataContainer.bulletStore)
                {
                    print("bullet: " + bs.name);
                    bs.SetActive(false);
                }
                break;

            case "healthStoreExit":

                Time.timeScale = 1f;
                UnSilence();
                AudioListener.volume = 1f;

                // Health still at or below zero, for example when RegainLife was not called, ends
                // the run as a fail.
                if (Player.GetComponent<HeliMovement>().health <= 0f)
                {

                    Player.transform.FindChild("Shooter").GetComponent<FPSInputControllerMobile>().enabled = false;
                    Player.transform.FindChild("Shooter").FindChild("FPSmain").FindChild("Weapon1").GetComponent<Gun>().enabled = false;

                	StartCoroutine(Complete("fail"));
           		}
                else
                {
                    guiControls.SetActive(true);
                    Player.transform.FindChild("Shooter").GetComponent<FPSInputControllerMobile>().enabled = true;
                    Player.transform.FindChild("Shooter").FindChild("FPSmain").FindChild("Weapon1").GetComponent<Gun>().enabled = true;
                }

                foreach (GameObject hs in _dataContainer.healthStore)
                {
                    hs.SetActive(false);
                }
                break;

            case "missileLaunch":

                break;

            // Starts the firing loop; the release case below stops it.
            case "machineGunShootingPressed":
                isMachineGunShooting = true;
                co = StartCoroutine(MachineGunShooting());
                break;

            case "machineGunShootingUnPressed":
                isMachineGunShooting = false;
                // co stays null until the first press, so a release with no earlier press only
                // clears the flag.
                if (co != null) StopCoroutine(co);
                break;

            // Freezes time, mutes audio, shows the pause panel and disables the gun and input;
            // resume reverses each of these steps.
            case "pause":

                guiControls.SetActive(false);
                Time.timeScale = 0.0f;
                AudioListener.volume = 0.0f;
                Silence();
                _dataContainer.pause.SetActive(true);
                Player.transform.FindChild("Shooter").FindChild("FPSmain").FindChild("Weapon1").GetComponent<Gun>().enabled = false;

                Player.transform.FindChild("Shooter").GetComponent<FPSInputControllerMobile>().enabled = false;
				AdsManager.Instance.ShowBannerAtTopLeft();
				AdsManager.Instance.TopRightnativeaddLarge ();
				AdsManager.Instance.ShowHeyzapApplovinUnity();
                break;

            // Reloads the current scene. timeScale is reset first because it is global and may
            // still be 0 from a pause or end screen.
            case "restart":
                LoadingPanel.SetActive(true);
                Time.timeScale = 1.0f;
                SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
				AdsManager.Instance.HideBanner();
                break;

            // Listener volume follows the saved preference, unlike the store exits, which always
            // set it to 1.
            case "resume":
                if (PlayerPrefs.GetString("sound").Equals("off"))
                {
                    AudioListener.volume = 0;
                }
                else
                {
                    AudioListener.volume = 1;
                }
                guiControls.SetActive(true);
                Time.timeScale = 1.0f;
                UnSilence();
                _dataContainer.pause.SetActive(false);

                Player.transform.FindChild("Shooter").FindChild("FPSmain").FindChild("Weapon1").GetComponent<Gun>().enabled = true;

                Player.transform.FindChild("Shooter").GetComponent<FPSInputControllerMobile>().enabled = true;
				AdsManager.Instance.HideBanner();
				AdsManager.Instance.TopRightNativealargedestroy();
                break;

            // Loads the scene with build index 0.
            case "menu":
				AdsManager.Instance.HideBanner();
                Time.timeScale = 1.0f;
                SceneManager.LoadScene(0);
                break;

            // Increments LevelNo before reloading the same scene index; Start's switch chooses the
            // level from LevelNo.
            case "next":
                LoadingPanel.SetActive(true);
                Time.timeScale = 1.0f;
                _gameData.LevelNo++;
                SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
				AdsManager.Instance.HideBanner();
                break;

            case "rate us":
                Application.OpenURL("https://play.google.com/store/apps/details?id=com.helicopter.shoot.down.bikes");
                break;
        }

    }

    /// <summary>
    /// Fires a machine-gun round from Weapon1 every 0.1 s while the fire button is held and
    /// Gun.AmmoIn lasts; each round spends one.
    /// </summary>
    IEnumerator MachineGunShooting()
    {
        // Looked up once when the coroutine starts; every round spawns at this transform's current
        // position and rotation.
        Transform weapon = Player.transform.FindChild("Shooter").FindChild("FPSmain").FindChild("Weapon1");
        // Checked before every round, so releasing the button or running out of ammo stops fire
        // within 0.1 s. WaitForSeconds uses scaled time, so the loop also stalls while timeScale
        // is 0.
        while (isMachineGunShooting && _dataContainer.Weapon.AmmoIn > 0)
        {
            GameObject fire = Instantiate(_machineGunData.bullet, weapon.position, weapon.rotation) as GameObject;
            fire.GetComponent<BulletBehaviour>()._bulletType = BulletBehaviour.bulletType.MachineGunBullet;
            // Pushes the round along the weapon's forward axis with a force of 1000; the clone is
            // destroyed 3 s later whether or not it hits anything.
            fire.GetComponent<Rigidbody>().AddForce(weapon.forward * 1000);
            Destroy(fire, 3);
            // Spending AmmoIn here is what lets Update see zero and open the bullet store.
            _dataContainer.Weapon.AmmoIn--;
            yield return new WaitForSeconds(0.1f);
        }
    }

    /// <summary>
    /// Holds the player for 4.5 s while Signal shows, then hands over control.
    /// </summary>
    IEnumerator StartGame()
    {

        Player.GetComponent<HeliMovement>().enabled = false;
        Player.transform.FindChild("Shooter").FindChild("FPSmain").FindChild("Weapon1").GetComponent<Gun>().enabled = false;
        guiControls.SetActive(false);

        Player.transform.FindChild("Shooter").GetComponent<FPSInputControllerMobile>().enabled = false;
        // Scaled-time wait, so freezing time during the countdown lengthens it.
        yield return new WaitForSeconds(4.5f);

        guiControls.SetActive(true);

        foreach(BikeAI Ai in _dataContainer.EnemiesAi)
        {
            Ai.enabled = true;
        }
        foreach(BikeDetector detector in _dataContainer.EnemiesDetector)
        {
            detector.enabled = true;
        }

        Signal.SetActive(false);

        // Forcing false first means setting true always counts as an enable, so HeliMovement's
        // OnEnable, if it has one, runs even if something re-enabled it during the wait.
        Player.GetComponent<HeliMovement>().enabled = false;
        Player.GetComponent<HeliMovement>().enabled = true;

        Player.transform.FindChild("Shooter").FindChild("FPSmain").FindChild("Weapon1").GetComponent<Gun>().enabled = true;

        // The non-mobile input controller stays off and the mobile controller takes over.
        Player.transform.FindChild("Shooter").GetComponent<FPSInputController>().enabled = false;
        Player.transform.FindChild("Shooter").GetComponent<FPSInputControllerMobile>().enabled = true;
        // Set last so the health store can't open before the player has control.
        isGameStarted = true;

    }

    /// <summary>
    /// Ends the run. Mode "complete" saves progress and shows the win panel, "fail" shows the fail
    /// panel, and any other string only freezes the game.
    /// </summary>
    IEnumerator Complete(string mode)
    {
		guiControls.SetActive (false);
        AudioListener.volume = 0.0f;
        if (Player != null)
        {
            Player.transform.FindChild("Shooter").FindChild("FPSmain").FindChild("Weapon1").GetComponent<Gun>().enabled = false;
            Player.transform.FindChild("Shooter").GetComponent<FPSInputController>().enabled = false;
            Player.transform.FindChild("Shooter").GetComponent<FPSInputControllerMobile>().enabled = false;
        }
        // This scaled wait comes before timeScale is set to 0 below; done in the other order, it
        // would never finish.
        yield return new WaitForSeconds(1f);
        isGameOver = true;

        Silence();
		AdsManager.Instance.ShowBannerAtTopLeft ();
		AdsManager.Instance.TopRightnativeaddLarge ();
        Time.timeScale = 0;

        if (mode.Equals("complete"))
        {
			// Stores the next level number as the unlocked level, unless a higher one is stored.
			PlayerPrefs.SetInt("Levels",Mathf.Max(PlayerPrefs.GetInt("Levels"),_gameData.LevelNo+1));
			// Level 9 is the highest level Start configures, so a win there hides uselessBtns.
			if (_gameData.LevelNo == 9)
			{
				foreach (GameObject go in _dataContainer.uselessBtns) {
					go.SetActive (false);
				}
			}
            _dataContainer.complete.SetActive(true);
            // Each win adds 10000 to the saved score.
            PlayerPrefs.SetInt("score", PlayerPrefs.GetInt("score") + 10000);
			AdsManager.Instance.ShowUnityHeyzapApplovin ();
        }
        else if (mode.Equals("fail"))
        {
            _dataContainer.fail.SetActive(true);
			AdsManager.Instance.ShowHeyzapUnity ();
        }
    }

    /// <summary>
    /// Passes the reward name to the ad manager's rewarded video call.
    /// </summary>
    public void RewardType(string type)
    {
        AdsManager.Instance.Rewardedvideo(type);        
    }

    /// <summary>
    /// Closes the health store and resumes play with health at 50 and the power bar filled to half.
    /// </summary>
    public void RegainLife()
    {
        Time.timeScale = 1f;
        AudioListener.volume = 1f;

        foreach (GameObject hs in _dataContainer.healthStore)
        {
            hs.SetActive(false);
        }
        UnSilence();
        guiControls.SetActive(true);
        Player.GetComponent<HeliMovement>().health = 50f;
        Player.transform.FindChild("Shooter").GetComponent<FPSInputControllerMobile>().enabled = true;

        // These lookups by tag and by name throw if the canvas or its children are missing.
        GameObject.FindGameObjectWithTag("canvas").transform.FindChild("Control").FindChild("power").GetComponent<Image>().fillAmount = 0.5f;

        // Cleared so Update can open the store again if health drops to zero once more.
        isHealthStoreOpen = false;

        GameObject.Find("Canvas").transform.FindChild("Control").gameObject.SetActive(true);
    }

    #endregion
}
