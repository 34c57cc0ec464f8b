/*
 * Drives the instrument select screen by taps and frame steps, checking the selection marker, the
 * chosen piano type, the mode highlight, scene changes and the ad popup that unlocks a locked
 * instrument.
 */
using UnityEngine.Advertisements;

public class SelectTests : GameTest
{
    /// <summary>
    /// Returns the parent name of each active marker, which is the selector shown as chosen.
    /// </summary>
    static string[] Markers() => Engine.objects.Where(g => g.name == "marker" && g.activeInHierarchy).Select(g => g.transform.parent.name).ToArray();

    [Fact]
    public void OpenInstrumentIsSelectedModesHighlightAndNextLoadsThePiano()
    {
        // Stores p2 as unlocked before the scene opens, so tapping p2 selects it without a popup.
        PlayerPrefs.SetInt("p2", 1);
        Do("tap Play", "frames 2", "tap Back");
        Assert.Equal("menu", Engine.scene);
        Do("frames 1", "tap Play", "frames 2");
        Assert.Equal(new[] { "p1" }, Markers());
        Do("tap p2");
        Assert.Equal(new[] { "p2" }, Markers());
        Assert.Equal(TypePiano.p2, GlobalObserver.inst.pType);
        Do("tap MusicMode");
        Assert.True(GameObject.Find("MusicMode").GetChild("Select").activeSelf);
        Assert.False(GameObject.Find("FreeMode").GetChild("Select").activeSelf);
        Do("tap Next");
        Assert.Equal("loading", Engine.scene);
        Do("frames 2");
        Assert.Equal("PlayPiano", Engine.scene);
    }

    [Fact]
    public void LockedInstrumentOffersAnAdThatOnlyAFinishedViewUnlocks()
    {
        Do("tap Play", "frames 2", "tap p2");
        Assert.True(Active("popup"));
        Assert.Equal(TypePiano.p1, GlobalObserver.inst.pType);
        Do("tap do");
        // With no ad result set, accepting the popup prints a failure toast and closes the popup.
        Assert.Contains("android: ozgurgorgulu.unitydeviceinfoplugin.Native.ShowToast(Failed to load the video. Check internet connection, True)", Printed);
        Assert.False(Active("popup"));
        Do("tap p2", "tap no");
        Assert.False(Active("popup"));
        // Only after a finished view does accepting unlock p2 and store it in PlayerPrefs.
        Advertisement.Ready(ShowResult.Finished);
        Do("tap p2", "tap do");
        Assert.False(Get<Selector>("p2").isLock);
        Assert.Equal(1, PlayerPrefs.GetInt("p2"));
        Do("tap p2");
        Assert.Equal(TypePiano.p2, GlobalObserver.inst.pType);
    }
}
