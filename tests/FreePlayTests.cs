/*
 * Drives a free-play piano scene through host commands and checks three things. A pressed key
 * loops its instrument's clip, keeps full volume while a touch remains and fades out after the
 * last release. Backing-track buttons toggle their audio sources, show their off look after
 * StopAll, and offer an unlock popup when locked. The lock state sits in PlayerPrefs under the
 * clip name, and a finished ad opens it. Each test starts from GameTest's fresh host with empty
 * prefs and instrument p1, unless it sets another type before OpenPiano.
 */
using UnityEngine.Advertisements;
using UnityEngine.UI;

public class FreePlayTests : GameTest
{
    [Fact]
    public void KeyPlaysItsInstrumentClipUntilTheLastTouchLeavesThenFades()
    {
        GlobalObserver.inst.pType = TypePiano.p4;
        OpenPiano(false);
        var key = Get<AudioPlay>("7");
        // Two presses on one key stand for two touches, so the first release below still leaves
        // one touch holding the note at full volume.
        Do("press 7", "press 7");
        Assert.True(key.played.isPlaying);
        Assert.Equal("key7", key.played.clip.name);
        // Key 7 uses element 6 because the keys are numbered from 1 and the p4 clip array is
        // zero-based.
        Assert.Same(soundLibrary.inst.p4[6], key.played.clip);
        Assert.Equal("p4keyPressed", key.image.sprite.name);
        Assert.True(key.played.loop);
        Do("release 7", "frames 30");
        Assert.True(key.played.isPlaying);
        Assert.Equal(key.volume, key.played.volume);
        // The last touch leaving brings back the idle sprite and starts the fade; within 30 more
        // frames the volume reaches 0 and the source stops.
        Do("release 7");
        Assert.Equal("p4key", key.image.sprite.name);
        Assert.True(key.played.volume < key.volume);
        Do("frames 30");
        Assert.False(key.played.isPlaying);
        Assert.Equal(0, key.played.volume);
    }

    [Fact]
    public void BackingTracksPlayStopAndOfferTheirUnlock()
    {
        OpenPiano(false);
        var drums = Get<tooglePlayMusic>("Music1");
        Do("tap Music1");
        Assert.True(GameObject.Find("Music1").GetComponent<AudioSource>().isPlaying);
        Assert.Equal("DrumsOn", drums.GetComponent<Image>().sprite.name);
        Assert.Equal(drums.selColor, drums.description.color);
        // Turning the button off and on again shows the off sprite, yet the next tap still finds
        // Music1 playing.
        drums.gameObject.SetActive(false);
        drums.gameObject.SetActive(true);
        Assert.Equal("DrumsOff", drums.GetComponent<Image>().sprite.name);
        Do("tap Music1");
        Assert.True(Get<AudioSource>("Music1").isPlaying);
        Do("tap StopAll");
        // StopAll clears Music1's playing flag and restores its off sprite and default description
        // colour.
        Assert.False(drums.isPlaying.Value);
        Assert.Equal("DrumsOff", drums.GetComponent<Image>().sprite.name);
        Assert.Equal(drums.defColor, drums.description.color);
        // With fresh prefs Music2 is locked, so a tap opens the Unlocker popup instead of playing.
        Do("tap Music2");
        Assert.False(Get<AudioSource>("Music2").isPlaying);
        Assert.True(Active("Unlocker"));
        // With no ad ready the unlock fails: the failure text goes to the plugin's ShowToast, and
        // the popup closes.
        Do("tap UnlockDo");
        Assert.Contains("ShowToast(Failed to load the video. Check internet connection, True)", Printed);
        Assert.False(Active("Unlocker"));
        Do("tap Back");
        Assert.Equal("select", Engine.scene);
    }

    [Fact]
    public void BackingTrackLockIsStoredUnderItsClipNameAndAFinishedAdOpensIt()
    {
        OpenPiano(false);
        // Opening the scene writes the default locks: Drums (Music1) open as 1, Bass (Music2)
        // locked as 0, and nothing under the button name Music2.
        Assert.Equal(1, PlayerPrefs.GetInt("Drums"));
        Assert.Equal(0, PlayerPrefs.GetInt("Bass"));
        Assert.False(PlayerPrefs.HasKey("Music2"));
        Advertisement.Ready(ShowResult.Finished);
        Do("tap Music2", "tap UnlockDo");
        // While the ad shows, timeScale stays at 0; two frames later the finished result has
        // restored it to 1 and set Unlock.
        Assert.Equal(0f, Time.timeScale);
        Do("frames 2");
        Assert.Equal(1f, Time.timeScale);
        Assert.True(Get<tooglePlayMusic>("Music2").Unlock.Value);
        // Leaving and reopening the piano scene reads Bass back as 1, so the unlock survives the
        // reload.
        Do("tap Back", "frames 1", "tap Next", "frames 3");
        Assert.Equal(1, PlayerPrefs.GetInt("Bass"));
        Assert.True(Get<tooglePlayMusic>("Music2").Unlock.Value);
    }
}
