/*
 * Drives the bike race scene through its countdown, win, loss, tie, buttons, direction indicator,
 * wrong-way warning, health bar, missile clean-up and the navigation rival. Each test loads the
 * scene fresh through Play's Load and then checks shared static state such as
 * GameManager._isComplete, DirectionIndicator.TempPoints and the lap counts in Scenes.Data. Player
 * input comes through Host.Ride and Host.Click. RunUntil fails the test if its condition is not
 * met within the given seconds of frames.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>Jobs 13 to 17: the bike race (GameManager, DirectionIndicator, EnemyBike).</summary>
public class BikeRaceTests : Play
{
    /// <summary>
    /// Looks the component up on every access, so it follows whichever PlayerBike the latest scene
    /// load created.
    /// </summary>
    static DirectionIndicator Indicator { get { return Find("PlayerBike").GetComponent<DirectionIndicator>(); } }

    [Fact]
    public void CountdownShowsFourFramesThenHandsOverControl()
    {
        Load("bikerace");
        Assert.Equal(5f, Find("Camera").GetComponent<BikeCamera>().distance);
        Assert.True(Find("3").activeSelf);
        Assert.False(Find("Control").activeSelf);
        // One second in, the count has moved from 3 to 2, but the player bike still cannot be
        // steered.
        Engine.Run(1);
        Assert.True(Find("2").activeSelf && !Find("3").activeSelf);
        Assert.False(Find("PlayerBike").GetComponent<BikeControl>().enabled);
        // By four seconds the Go frame is hidden again, and the player bike, Rival1 and the
        // Control panel are all enabled.
        Engine.Run(3);
        Assert.False(Find("Go").activeSelf);
        Assert.True(Find("PlayerBike").GetComponent<BikeControl>().enabled && Find("Rival1").GetComponent<BikeAI>().enabled);
        Assert.True(Find("Control").activeSelf);
    }

    [Fact]
    public void WinningRunsTheStuntLoopThenShowsCompleteAfter10Seconds()
    {
        Load("bikerace");
        Engine.Run(4);
        // Twelve seconds of riding finishes the level's laps and sets the static completion flag.
        Host.Ride(12);
        Assert.True(GameManager._isComplete);
        // Raising Rival1's laps after the win must not turn it into a loss; the Fail panel is
        // checked hidden further down.
        Scenes.Data.ELapses_Bike1 = 2;
        // On completion a spline mover takes the bike over from player control for the stunt loop.
        Assert.True(Find("PlayerBike").GetComponent<SWS.splineMove>().enabled);
        Assert.False(Find("PlayerBike").GetComponent<BikeControl>().enabled);
        var stunts = Find("PlayerBike").transform.GetChild(0).GetComponent<Animation>();
        // Each stunt must start within 2.1 seconds of the one before, in the order 3, 4, 5, 2.
        foreach (string stunt in new[] { "stunt 3", "stunt 4", "stunt 5", "stunt 2" }) RunUntil(() => stunts.IsPlaying(stunt), 2.1f);
        Assert.False(Find("Complete").activeSelf);
        RunUntil(() => Find("Complete").activeSelf, 2.5f);
        Assert.False(Find("Fail").activeSelf);
        // Winning level 1 stores 2 in Levels.
        Assert.Equal(2, PlayerPrefs.GetInt("Levels"));

        // With Levels already at 5, a level-1 win must leave it at 5, so the unlock never lowers
        // the stored value.
        PlayerPrefs.SetInt("Levels", 5);
        Load("bikerace");
        Engine.Run(4);
        Host.Ride(12);
        // One 10.5-second bound covers both the stunt loop and the delay before Complete.
        RunUntil(() => Find("Complete").activeSelf, 10.5f);
        Assert.Equal(5, PlayerPrefs.GetInt("Levels"));
    }

    [Fact]
    public void RivalAheadAtTheLevelsLapsFailsTheRaceAndStopsTime()
    {
        Load("bikerace");
        // With no player input the rival finishes first, and Fail must appear within 45 seconds of
        // frames.
        RunUntil(() => Find("Fail").activeSelf, 45);
        Assert.Equal(1, Scenes.Data.ELapses_Bike2);
        // A loss freezes time and hides the Part2 and Control HUD.
        Assert.Equal(0f, Time.timeScale);
        Assert.False(Find("Part2").activeSelf || Find("Control").activeSelf);
    }

    [Fact]
    public void TiedLapsGiveNeitherWinNorLoss()
    {
        Load("bikerace");
        Engine.Run(4);
        // Laps are set equal at 1 each. One more second sets neither flag, so a tie decides
        // nothing.
        Scenes.Data.PLapses = 1;
        Scenes.Data.ELapses_Bike1 = 1;
        Engine.Run(1);
        Assert.False(GameManager._isComplete || GameManager._isFail);
    }

    [Fact]
    public void PauseResumeNextRestartAndMenuButtons()
    {
        Load("bikerace");
        // Pause sets timeScale to 0, shows the Pause panel, disables the bike's audio source and
        // hides Part2. Resume undoes all of these.
        Host.Click("RaceManager", "Pause");
        Assert.Equal(0f, Time.timeScale);
        Assert.True(Find("Pause").activeSelf);
        Assert.False(Find("PlayerBike").GetComponent<AudioSource>().enabled || Find("Part2").activeSelf);
        Host.Click("RaceManager", "Resume");
        Assert.Equal(1f, Time.timeScale);
        Assert.False(Find("Pause").activeSelf);
        Assert.True(Find("PlayerBike").GetComponent<AudioSource>().enabled && Find("Part2").activeSelf);
        // Next needs two frames before the new scene reports LevelNo 2.
        Host.Click("RaceManager", "Next");
        Engine.Step();
        Engine.Step();
        Assert.Equal(2, Scenes.Data.LevelNo);
        // Restart is checked by component identity: a reloaded scene creates a new GameManager.
        GameManager before = Find("RaceManager").GetComponent<GameManager>();
        Host.Click("RaceManager", "Restart");
        Engine.Step();
        Assert.NotSame(before, Find("RaceManager").GetComponent<GameManager>());
        Host.Click("RaceManager", "Menu");
        Engine.Step();
        Assert.Equal(0, SceneManager.GetActiveScene().buildIndex);
    }

    [Fact]
    public void IndicatorCountsWaypointsScoreLapsAndShowsTheFinishLine()
    {
        Load("bikerace");
        Engine.Run(4);
        // After 3.2 seconds the first waypoint is passed. TempPoints is 1 and counter falls
        // between 100 and 110, which fits one waypoint worth 100 plus a few metres.
        Host.Ride(3.2f);
        Assert.Equal(1, DirectionIndicator.TempPoints);
        Assert.InRange(Indicator.counter, 100f, 110f);
        Assert.True(Find("FinishLine0").activeSelf);
        // Nine more seconds complete a lap, and both PLapses and the Laps text read 1.
        Host.Ride(9);
        Assert.Equal(1, Scenes.Data.PLapses);
        Assert.Equal("1", Find("Laps").GetComponent<Text>().text);
    }

    [Fact]
    public void FacingAwayFromTheNextWaypointShowsTheWrongWayWarningThatFades()
    {
        Load("bikerace");
        var warning = Find("WrongWay").GetComponent<Image>();
        // Two seconds into the countdown the warning is fully transparent.
        Engine.Run(2);
        Assert.True(warning.color.a <= 0f);
        // Facing backwards sets isWrongWay and full alpha within a single frame.
        Find("PlayerBike").transform.forward = Vector3.back;
        Engine.Step();
        Assert.True(DirectionIndicator.isWrongWay);
        Assert.Equal(1f, warning.color.a);
        // Half a second after facing forward again the flag is off, while the alpha has only faded
        // part way, to between 0.5 and 0.7.
        Find("PlayerBike").transform.forward = Vector3.forward;
        Engine.Run(0.5f);
        Assert.False(DirectionIndicator.isWrongWay);
        Assert.InRange(warning.color.a, 0.5f, 0.7f);
    }

    [Fact]
    public void DamageShowsTheHealthBarThenFadesItAndDeathSetsIsFail()
    {
        // isFail is static, so it is cleared first; otherwise the assertion before the fatal hit
        // could see a value left over from earlier.
        RallyGameManager.isFail = false;
        Load("bikerace");
        var power = Find("power").GetComponent<Image>();
        Assert.Equal(0f, power.color.a);
        // Thirty damage gives fillAmount 0.7, which is health out of 100 mapped to 0–1. The bar
        // shows at full alpha and then fades out over about 1.5 seconds.
        Host.Click("PlayerBike", "Damage", "30");
        Assert.Equal(0.7f, power.fillAmount, 3);
        Assert.Equal(1f, power.color.a);
        Engine.Run(0.5f);
        Assert.InRange(power.color.a, 0.5f, 0.8f);
        Engine.Run(1);
        Assert.True(power.color.a <= 0f);
        Assert.False(RallyGameManager.isFail);
        // Seventy more takes health from 70 to 0, and that death sets isFail.
        Host.Click("PlayerBike", "Damage", "70");
        Assert.True(RallyGameManager.isFail);
    }

    [Fact]
    public void DisablingTheIndicatorRemovesThePlayersMissiles()
    {
        Load("bikerace");
        // A missile made after loading is destroyed in the frame after the indicator is disabled.
        // The null check relies on Unity's equality overload for destroyed objects.
        var missile = new GameObject("Missile").AddComponent<MissileBehaviour>();
        Indicator.enabled = false;
        Engine.Step();
        Assert.True(missile == null);
    }

    [Fact]
    public void NavRivalRampsItsSpeedTo28AndLoopsItsDestinations()
    {
        Load("bikerace");
        var agent = Find("NavRival").GetComponent<NavMeshAgent>();
        Assert.False(agent.autoBraking);
        // The lean animation plays on layer 14.
        Assert.Equal(14, Find("NavRival").transform.GetChild(0).GetComponent<Animation>()["Left_H_DownT"].layer);
        // Two seconds in, the speed is still ramping up; by six seconds it holds at 28.
        Engine.Run(2);
        Assert.InRange(agent.speed, 5f, 27f);
        Engine.Run(4);
        Assert.InRange(agent.speed, 28f, 28.1f);
        // Track_0's position is captured first so that the wrap back to it can be compared by
        // value.
        Vector3 first = Find("Track_0").transform.position;
        // Destinations step along the Track_ points up to Track_3, then return to Track_0 within
        // three seconds.
        RunUntil(() => agent.destination.Equals(Find("Track_3").transform.position), 10);
        RunUntil(() => agent.destination.Equals(first), 3);
    }
}
