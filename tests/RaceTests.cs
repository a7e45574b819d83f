/*
 * Covers the helicopter race level by level: which track and vehicles each level enables, the
 * countdown, heli, bike, jeep and car movement, weapon damage, the ammo and health stores,
 * pausing, completion and failure, and the scene buttons. Play's Load sets Scenes.Data.LevelNo
 * before the scene starts, so the level chooses the layout. Tests that need several scene loads
 * call Engine.Reset and Scenes.Register themselves, repeating the setup of Play's constructor.
 * Most commands are sent as strings through GameManager's GuiControls.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>Jobs 1 to 12: the helicopter race (RallyGameManager).</summary>
public class RaceTests : Play
{
    /// <summary>
    /// Find uses First, so a missing name throws rather than returning null.
    /// </summary>
    static string Text(string name) { return Find(name).GetComponent<Text>().text; }
    static void Fire(string command) { Host.Click("GameManager", "GuiControls", command); }

    [Fact]
    public void Level7ShowsTrack2WithTwoBikesAndTwoJeeps()
    {
        // Level 7 enables only the manager's third child track. EnemyList puts the player first,
        // followed by the enemies.
        Load("race", 7);
        Assert.Equal(new[] { false, false, true, false, false }, Enumerable.Range(0, 5).Select(i => Manager.transform.GetChild(i).gameObject.activeSelf));
        Assert.Equal(new[] { "Player", "Bike1", "Bike4", "Jeep1", "Jeep2" }, Manager.EnemyList.Select(go => go.name));
        Assert.Equal(("2", "2"), (Text("BikeCounter"), Text("JeepCounter")));
        // Two laps and four opponents, the two bikes plus the two jeeps.
        Assert.Equal((2, 4), (Scenes.Data.lapsCount, Scenes.Data.OpponentCount));
        Assert.False(Find("Bike2").activeSelf);
    }

    [Fact]
    public void JeepsLeaveOnLevels3And5AndJeep2On4And8WhileTheCarJoinsOn2468And9()
    {
        // Entry i holds the space-joined names of the active jeeps and car for level i+1; an empty
        // string means none.
        string[] expected = { "Jeep0", "Car", "", "Jeep3 Car", "", "Jeep3 Jeep4 Car", "Jeep1 Jeep2", "Jeep5 Car", "Jeep3 Jeep4 Car" };
        for (int level = 1; level <= 9; level++)
        {
            // Reset and Register repeat the per-test setup so that each level starts on a clean
            // engine.
            Engine.Reset();
            Scenes.Register();
            Load("race", level);
            // Only objects active in the hierarchy that carry JeepAI or CarAI are counted, in
            // Engine.Objects order.
            var vehicles = Engine.Objects.Where(go => go.activeInHierarchy && (go.GetComponent<JeepAI>() != null || go.GetComponent<CarAI>() != null));
            Assert.Equal(expected[level - 1], string.Join(" ", vehicles.Select(go => go.name)));
            // The car is in EnemyList exactly on the levels where it is active.
            Assert.Equal(expected[level - 1].Contains("Car"), Manager.EnemyList.Contains(Find("Car")));
        }
    }

    [Fact]
    public void CountdownHoldsControlFor4Point5SecondsWhileTheSignalSounds()
    {
        Load("race", 3);
        var signal = Find("Signal").GetComponent<AudioSource>();
        Host.Click("Signal", "red");
        // Each light changes the signal's volume and pitch, rising to 0.75 and falling to 1.25 on
        // yellow, then ending at 1 and 1 on green.
        Assert.Equal((0.5f, 1.4f, true), (signal.volume, signal.pitch, signal.isPlaying));
        Host.Click("Signal", "yellow");
        Assert.Equal((0.75f, 1.25f), (signal.volume, signal.pitch));
        Host.Click("Signal", "green");
        Assert.Equal((1f, 1f), (signal.volume, signal.pitch));
        // At 4.4 seconds everything is still held. By 4.6 seconds the heli, bikes and controls are
        // live, the signal is hidden, and the mobile input controller is used in place of the
        // desktop one.
        Engine.Run(4.4f);
        Assert.False(Heli.enabled || Find("Bike1").GetComponent<BikeAI>().enabled || Find("Control").activeSelf);
        Assert.True(Find("Signal").activeSelf);
        Engine.Run(0.2f);
        Assert.True(Heli.enabled && Find("Bike1").GetComponent<BikeAI>().enabled && Find("Bike1").GetComponent<BikeDetector>().enabled);
        Assert.True(Find("Control").activeSelf && Find("Shooter").GetComponent<FPSInputControllerMobile>().enabled);
        Assert.False(Find("Signal").activeSelf || Find("Shooter").GetComponent<FPSInputController>().enabled);
        Engine.Run(0.2f);
        Assert.True(Heli.transform.position.z > -10f);
    }

    [Fact]
    public void HeliFliesItsLevelRouteAtSliderSpeedAndCountsALapAtTheLastWaypoint()
    {
        Load("race", 2);
        Engine.Run(5);
        // Level 2 flies at slider speed 10 along heliWay_2.
        Assert.Equal(10f, Heli.speed);
        Assert.Equal(Manager._waypointsCollection.heliWay_2, Heli.waypoints);
        // The lap counts at the last waypoint, index 3, and currPt wraps to 0.
        RunUntil(() => Scenes.Data.PLapses == 1, 40);
        Assert.Equal(0, Heli.currPt);
        Assert.True(Vector3.Distance(Heli.waypoints[3].transform.position, Heli.transform.position) < 0.5f);
    }

    [Fact]
    public void JeepWaitsThenDrivesAndItsTankBulletTakes5OffTheHeli()
    {
        Load("race", 1);
        var jeep = Find("Jeep0").transform;
        // At 4.9 seconds no bullet exists yet and the jeep is still at its start z of 20.
        Engine.Run(4.9f);
        Assert.DoesNotContain(Engine.Objects, go => go.name == "Bullet(Clone)");
        Assert.Equal(20f, jeep.position.z);
        RunUntil(() => Heli.health < 100f, 5);
        // One tank bullet takes 5 health, shown as a fill of 0.95.
        Assert.Equal(95f, Heli.health);
        Assert.Equal(0.95f, Find("power").GetComponent<Image>().fillAmount, 3);
        Assert.True(jeep.position.z > 20f);
    }

    [Fact]
    public void RivalBikesRideTheirStageAtTheirLevelSpeedAndLeanOnTurns()
    {
        Load("race", 5);
        var bike = Find("Bike2").GetComponent<BikeAI>();
        var anim = Find("Bike2").transform.GetChild(0).GetComponent<Animation>();
        Engine.Run(4.6f);
        // Level 5 gives Bike1 a speed of 6 and Bike2 a speed of 6.8; Bike2 rides
        // Waypoints1_Stage4.
        Assert.Equal((6f, 6.8f), (Find("Bike1").GetComponent<BikeAI>().speed, bike.speed));
        Assert.Equal(bike.Waypoints1_Stage4, bike.waypoints);
        Assert.True(anim.IsPlaying("boost"));
        // boost plays on straights. The left lean starts near z = 24, followed by its recover,
        // then the right pair; boost returns one frame after the right recover.
        RunUntil(() => anim.IsPlaying("Left_H_DownT"), 3);
        Assert.InRange(bike.transform.position.z, 23f, 25f);
        RunUntil(() => anim.IsPlaying("Left_H_Recover"), 2);
        RunUntil(() => anim.IsPlaying("Right_H_DownT"), 10);
        RunUntil(() => anim.IsPlaying("Right_H_Recover"), 2);
        Engine.Step();
        Assert.True(anim.IsPlaying("boost"));
    }

    [Fact]
    public void RankingPacksLapsPointsAndTruncatedMetres()
    {
        Load("race", 3);
        var bike = Find("Bike1").GetComponent<BikeAI>();
        Vector3 first = Find("BikeLane_Stage2_0").transform.position;
        // A bike placed on the first lane point scores TempPoints 1 once the race starts.
        bike.transform.position = first;
        Engine.Run(4.6f);
        Assert.Equal(1, bike.TempPoints);
        Scenes.Data.ELapses_Bike1 = 2;
        bike.TempPoints = 3;
        // counter packs laps, points and distance: 2*1000 + 3*100 + 42 = 2342, with the 42.7
        // offset truncated to 42.
        bike.transform.position = first + new Vector3(0, 0, -42.7f);
        Engine.Step();
        Assert.Equal(2342, bike.counter);
    }

    [Fact]
    public void DetectorNudgesABikePastTheObstacle()
    {
        Load("race", 3);
        var bike = Find("Bike1").transform;
        // With the side wall present the detector logs the extreme-left case, and the bike ends up
        // away from x = -5.
        string log = Log(() => RunUntil(() => bike.position.z > 44f, 15));
        Assert.Contains("extreme left side", log);
        Assert.NotEqual(-5f, bike.position.x);

        Engine.Reset();
        Scenes.Register();
        Load("race", 3);
        // With no wall and the obstacle at x = -5.45, the bike must be pushed right of -4.9 by z =
        // 43.
        Find("SideWall").SetActive(false);
        Find("Obstacle").transform.position = new Vector3(-5.45f, 0, 45);
        bike = Find("Bike1").transform;
        RunUntil(() => bike.position.z > 43f, 15);
        Assert.True(bike.position.x > -4.9f);
    }

    [Fact]
    public void CarWaitsThenLoopsItsRouteCountingLaps()
    {
        Load("race", 2);
        var car = Find("Car").GetComponent<CarAI>();
        // Speed 20 shortens the lap. At 4.9 seconds the car is still waiting at its start, (30, 0,
        // -5).
        car.speed = 20;
        Engine.Run(4.9f);
        Assert.Equal(new Vector3(30, 0, -5), car.transform.position);
        RunUntil(() => Scenes.Data.ELapses_Car == 1, 15);
        // The car's lap counts when it reaches w_2_3.
        Assert.True(Vector3.Distance(Find("w_2_3").transform.position, car.transform.position) < 0.5f);
    }

    [Fact]
    public void MachineGunRoundsDo25ToAJeepAndKillingTheLastEnemyWins()
    {
        Load("race", 1);
        var jeep = Find("Jeep0").GetComponent<JeepAI>();
        var gun = Find("Weapon1").GetComponent<Gun>();
        Engine.Run(6);
        Fire("machineGunShootingPressed");
        Assert.Equal(99, gun.AmmoIn);
        RunUntil(() => jeep.health < 100, 2);
        // Each machine-gun hit takes 25 from a jeep; once its health runs out the jeep is disabled
        // and an explosion is spawned.
        Assert.Equal(75, jeep.health);
        RunUntil(() => !jeep.gameObject.activeSelf, 2);
        Assert.Contains(Engine.Objects, go => go.name == "Explosion(Clone)");
        Assert.Equal("0", Text("JeepCounter"));
        // With the jeep gone, only the heli remains in EnemyList. About a second later the race
        // completes with score 10000 and Levels set to 2.
        Assert.Equal(new[] { Heli.gameObject }, Manager.EnemyList);
        Fire("machineGunShootingUnPressed");
        int left = gun.AmmoIn;
        Engine.Run(1.1f);
        // Releasing the trigger stops fire, so the ammo count holds steady.
        Assert.Equal(left, gun.AmmoIn);
        Assert.True(Find("Complete").activeSelf);
        Assert.Equal((2, 10000), (PlayerPrefs.GetInt("Levels"), PlayerPrefs.GetInt("score")));
        // The jeep component has been destroyed, which Unity's equality overload reports as null.
        Assert.True(jeep == null);
    }

    [Fact]
    public void MachineGunRoundsDo50ToABike()
    {
        Load("race", 3);
        var bike = Find("Bike1").GetComponent<BikeAI>();
        Engine.Run(4.6f);
        // Routing the heli straight at the bike keeps the bike in the line of fire.
        Heli.waypoints = new[] { bike.gameObject };
        Engine.Run(0.5f);
        Fire("machineGunShootingPressed");
        RunUntil(() => bike.health < 100, 3);
        // Bike hits take 50, so two hits remove it.
        Assert.Equal(50, bike.health);
        RunUntil(() => !bike.gameObject.activeSelf, 3);
        Assert.Equal("0", Text("BikeCounter"));
        Assert.Single(Manager.EnemyList);
    }

    [Fact]
    public void EmptyGunOpensTheAmmoStoreAndRefillingResumes()
    {
        Load("race", 1);
        var gun = Find("Weapon1").GetComponent<Gun>();
        Engine.Run(5);
        // Three rounds are spent within half a second. Empty ammo opens the store, stops time and
        // sound, and disables the gun and controls.
        gun.AmmoIn = 3;
        Fire("machineGunShootingPressed");
        Engine.Run(0.5f);
        Assert.Equal(0, gun.AmmoIn);
        Assert.Equal((0f, 0f), (Time.timeScale, AudioListener.volume));
        Assert.True(Find("BulletStore").activeSelf);
        Assert.False(gun.enabled || Find("Control").activeSelf);
        // Adding 50 and exiting restores time, sound, gun and controls. The Bullets text updates
        // one frame later.
        Host.Click("GameManager", "AddBullets", "50");
        Engine.Step();
        Fire("bulletStoreExit");
        Assert.Equal((1f, 1f), (Time.timeScale, AudioListener.volume));
        Assert.False(Find("BulletStore").activeSelf);
        Assert.True(gun.enabled && Find("Control").activeSelf);
        Engine.Step();
        Assert.Equal("50", Text("Bullets"));
    }

    [Fact]
    public void LeavingAStoreStillEmptyOrDeadFailsTheRace()
    {
        Load("race", 1);
        Engine.Run(5);
        // Leaving the store with ammo still at 0 fails the race within about a second.
        Find("Weapon1").GetComponent<Gun>().AmmoIn = 0;
        Engine.Step();
        Fire("bulletStoreExit");
        Engine.Run(1.1f);
        Assert.True(Find("Fail").activeSelf);

        Engine.Reset();
        Scenes.Register();
        Load("race", 1);
        Engine.Run(5);
        // A killed heli that leaves the health store gets time back but still fails, and the store
        // stays closed.
        Heli.Damage(100);
        Engine.Step();
        Fire("healthStoreExit");
        Assert.Equal(1f, Time.timeScale);
        Engine.Run(1.1f);
        Assert.True(Find("Fail").activeSelf);
        Assert.False(Find("HealthStore").activeSelf);
    }

    [Fact]
    public void DeadHeliOpensTheHealthStoreAfterTheCountdownAndRegainLifeGives50()
    {
        Load("race", 1);
        // Zero health during the countdown does not open the store; the store only opens once
        // control has started.
        Heli.health = 0;
        Engine.Step();
        Assert.False(Find("HealthStore").activeSelf);
        Engine.Run(5);
        Heli.Damage(100);
        Engine.Step();
        Assert.True(Find("HealthStore").activeSelf);
        Assert.Equal(0f, Time.timeScale);
        // RegainLife restores 50 health and resumes time without logging an exception.
        Assert.DoesNotContain("Exception", Log(() => Host.Click("GameManager", "RegainLife")));
        Assert.Equal(50f, Heli.health);
        Assert.Equal(0.5f, Find("power").GetComponent<Image>().fillAmount);
        Assert.Equal(1f, Time.timeScale);
        Assert.False(Find("HealthStore").activeSelf);
        Heli.Damage(50);
        Engine.Step();
        Assert.True(Find("HealthStore").activeSelf);
        // RestartLife also gives back 50 health, resumes time and clears the static store flag.
        Host.Click("Player", "RestartLife");
        Assert.Equal((50f, 1f), (Heli.health, Time.timeScale));
        Assert.False(RallyGameManager.isHealthStoreOpen);
    }

    [Fact]
    public void LastEnemyGoneOnLevel9CompletesHidesTheUselessButtonsAndUnlocksLevel10()
    {
        Load("race", 9);
        Engine.Run(5);
        // Skip(1) keeps the player, EnemyList's first entry, active while every enemy is disabled.
        foreach (GameObject enemy in Manager.EnemyList.Skip(1).ToArray()) enemy.SetActive(false);
        Engine.Run(1.1f);
        Assert.True(Find("Complete").activeSelf);
        // On level 9 the Next button is hidden and Levels becomes 10.
        Assert.False(Find("NextButton").activeSelf);
        Assert.Equal((10, 10000), (PlayerPrefs.GetInt("Levels"), PlayerPrefs.GetInt("score")));
        Assert.Equal(0f, Time.timeScale);
    }

    [Fact]
    public void LapsEndingWithEnemiesLeftOrThePlayerGoneFailButWithNoEnemyLeftWin()
    {
        // Rebuilds the level-1 race and seeds Levels with 3. After the countdown it sets the
        // player's laps, optionally removes the jeep or the player, then runs a further 1.1
        // seconds.
        void Finish(bool killJeep, bool losePlayer)
        {
            Engine.Reset();
            Scenes.Register();
            Load("race", 1);
            PlayerPrefs.SetInt("Levels", 3);
            Engine.Run(5);
            Scenes.Data.PLapses = losePlayer ? 0 : 1;
            if (killJeep) Find("Jeep0").SetActive(false);
            if (losePlayer) Find("Player").SetActive(false);
            Engine.Run(1.1f);
        }
        // A finished lap with the jeep alive fails; with the jeep gone it wins without lowering
        // Levels from 3; losing the player fails.
        Finish(false, false);
        Assert.True(Find("Fail").activeSelf && !Find("Complete").activeSelf);
        Finish(true, false);
        Assert.True(Find("Complete").activeSelf && !Find("Fail").activeSelf);
        Assert.Equal(3, PlayerPrefs.GetInt("Levels"));
        Finish(false, true);
        Assert.True(Find("Fail").activeSelf);
    }

    [Fact]
    public void PauseStopsTheRaceAndResumeFollowsTheSoundSetting()
    {
        Load("race", 1);
        Engine.Run(5);
        Fire("pause");
        // Pause stops time and sound and disables the gun, so the heli does not move during a
        // second of frames.
        Assert.Equal((0f, 0f), (Time.timeScale, AudioListener.volume));
        Assert.True(Find("Pause").activeSelf);
        Assert.False(Find("Weapon1").GetComponent<Gun>().enabled);
        Vector3 at = Heli.transform.position;
        Engine.Run(1);
        Assert.Equal(at, Heli.transform.position);
        Fire("resume");
        Assert.Equal((1f, 1f), (Time.timeScale, AudioListener.volume));
        Assert.False(Find("Pause").activeSelf);
        Assert.True(Find("Weapon1").GetComponent<Gun>().enabled);
        // With sound set to off, resume restores time but leaves the volume at 0.
        PlayerPrefs.SetString("sound", "off");
        Fire("pause");
        Fire("resume");
        Assert.Equal((1f, 0f), (Time.timeScale, AudioListener.volume));
    }

    [Fact]
    public void RestartNextMenuRateUsAndRewardButtons()
    {
        Load("race", 1);
        RallyGameManager first = Manager;
        // Restart shows LoadingPanel at once, and the new manager exists two frames later.
        Fire("restart");
        Assert.True(Find("LoadingPanel").activeSelf);
        Engine.Step();
        Engine.Step();
        Assert.NotSame(first, Manager);
        // Next loads level 2 in two frames, and Track2 is active.
        Fire("next");
        Engine.Step();
        Engine.Step();
        Assert.Equal(2, Scenes.Data.LevelNo);
        Assert.True(Find("Track2").activeSelf);
        // "rate us" opens a URL and the health reward reports no reward; both results are read
        // from the captured console text.
        string log = Log(() => { Fire("rate us"); Host.Click("GameManager", "RewardType", "health"); });
        Assert.Contains("OpenURL (no browser here): https://", log);
        Assert.Contains("no reward", log);
        Fire("menu");
        Engine.Step();
        Assert.Equal("menu", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void FailTriggerSetsIsFailAndTheDetectorLogsThePlayerPassing()
    {
        Load("race", 1);
        // Over 6.5 seconds the detector logs the passing player. isFail stays false until the heli
        // is moved into FailZone.
        string log = Log(() => Engine.Run(6.5f));
        Assert.Contains("player is: Player", log);
        Assert.False(RallyGameManager.isFail);
        Heli.transform.position = Find("FailZone").transform.position;
        Engine.Step();
        Assert.True(RallyGameManager.isFail);
    }
}
