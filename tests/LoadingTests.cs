/*
 * Times the fill bars of the two loading scenes and the fade's alpha against elapsed frames. It
 * captures console output through Play's Log to check which ads are requested and when.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>Jobs 23 to 25: the loading screens and the fade.</summary>
public class LoadingTests : Play
{
    [Fact]
    public void LoadingFillsItsBarAtATenthASecondThenLoadsTheRace()
    {
        Load("loading");
        var bar = Find("Bar").GetComponent<Image>();
        // At 0.1 per second the bar is at 0.5 after five seconds, and the race scene (build index
        // 1) becomes active at about ten seconds.
        Engine.Run(5);
        Assert.Equal(0.5f, bar.fillAmount, 2);
        RunUntil(() => SceneManager.GetActiveScene().buildIndex == 1, 6);
        Assert.InRange(Time.time, 9.9f, 10.2f);
        Assert.NotNull(GameObject.Find("GameManager"));
    }

    [Fact]
    public void LoadingBikeRaceShowsItsAdsFillsAtAFifthASecondAndLoadsTheRace()
    {
        // The ad requests made during the load are read from the captured console text.
        string log = Log(() => Load("loadingbikerace"));
        Assert.Contains("removeads value: 0", log);
        Assert.Contains("ad: banner at top", log);
        Assert.Contains("ad: large native ad at top left", log);
        var bar = Find("Bar").GetComponent<Image>();
        // At 0.2 per second the bar is half full at 2.5 seconds. The interstitial is requested
        // while the race loads.
        Engine.Run(2.5f);
        Assert.Equal(0.5f, bar.fillAmount, 1);
        log = Log(() => RunUntil(() => SceneManager.GetActiveScene().buildIndex == 1, 3));
        Assert.Contains("ad: interstitial", log);
    }

    [Fact]
    public void FadeDarkensTheScreenOver4SecondsThenReloadsTheScene()
    {
        Load("fade");
        GameObject fader = Find("Fader");
        var screen = fader.GetComponent<GUITexture>();
        // The fader lives on layer 18 and has a texture assigned.
        Assert.Equal(18, fader.layer);
        Assert.NotNull(screen.texture);
        // Two of the four seconds gives alpha 0.5.
        Engine.Run(2);
        Assert.Equal(0.5f, screen.color.a, 1);
        // The reload destroys the old fader, so the held reference compares equal to null while a
        // new Fader object exists.
        RunUntil(() => fader == null, 2.5f);
        Assert.Equal("fade", SceneManager.GetActiveScene().name);
        Assert.NotNull(GameObject.Find("Fader"));
    }
}
