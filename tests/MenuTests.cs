/*
 * Checks the main menu. Play switches to the instrument screen, plays the click, requests an
 * interstitial twice and fades the intro within 60 frames. More opens a store search, and Escape
 * quits after saving prefs to their file.
 */
using System.IO;

public class MenuTests : GameTest
{
    [Fact]
    public void PlayTellsTheAdControllerOpensTheInstrumentScreenAndFadesTheIntro()
    {
        var intro = Get<AudioSource>("intro");
        Assert.True(intro.isPlaying);
        Do("tap Play");
        Assert.Equal("select", Engine.scene);
        Assert.True(Get<AudioSource>("click").isPlaying);
        Assert.Equal(2, Printed.Split("admob: interstitial requested").Length - 1);
        Do("frames 60");
        Assert.False(intro.isPlaying);
    }

    [Fact]
    public void MoreGamesOpensTheStoreAndEscapeQuitsKeepingPrefs()
    {
        Do("tap More");
        Assert.Contains("open url: market://search?q=pub:JalsaZo", Printed);
        PlayerPrefs.SetInt("kept", 1);
        Do("escape");
        Assert.True(Engine.quit);
        Assert.Contains("kept\t1", File.ReadAllText(PlayerPrefs.path));
    }
}
