/*
 * Drives the music-mode piano through host commands and the MIDIPlayer on the Player object.
 * Loading a track sets its tempo, the BPM slider and note timings; playing advances the sample
 * counter and lights keys; Reset returns to the start. While paused, the player lights the next
 * chord and waits until each of its keys is pressed. Locked tracks show an ad popup that unlocks
 * only on a Finished result, and Escape closes one popup at a time.
 */
using UnityEngine.Advertisements;
using UnityEngine.UI;

public class MusicTests : GameTest
{
    static MIDIPlayer Player => Get<MIDIPlayer>("Player");

    [Fact]
    public void ChosenTrackPlaysThroughTheKeysAtItsTempoAndResets()
    {
        OpenPiano(true);
        Assert.True(Active("TrackPad"));
        Do("tap Chords.mid");
        Assert.False(Active("TrackPopup"));
        Assert.Equal(100, Player.bpm.Value);
        Assert.Equal(100, Get<Slider>("BPM").value);
        // 26460 samples is 0.6 s at 44100 Hz, one beat at 100 BPM; at 200 BPM the same delta
        // halves to 13230.
        Assert.Equal(26460u, Player.noteOn[3].deltaTime);
        Do("tap Play", "frames 30");
        Assert.Equal("play2", Get<Image>("Play").sprite.name);
        Assert.True(Engine.peak > 0.1);
        Assert.NotEmpty(Lit());
        // Each 1/60 s frame covers 735 samples at 44100 Hz, so 30 frames must pass 22050.
        Assert.True(Player.sample > 30 * 735);
        Do("slide BPM 200");
        Assert.Equal(13230u, Player.noteOn[3].deltaTime);
        Do("tap Reset");
        Assert.False(Player.Play.Value);
        Assert.Equal("play0", Get<Image>("Play").sprite.name);
        Assert.Equal(0u, Player.sample);
        // No tempo event, a note above the keys' fold and a note that is never turned off.
        var file = System.IO.Path.GetTempFileName();
        System.IO.File.WriteAllBytes(file, Convert.FromHexString("4D546864000000060000000101E04D54726B000000110090604000903C40836080604000FF2F00"));
        Player.LoadMidi(file);
        System.IO.File.Delete(file);
        // With no tempo event in the file, the player falls back to 120 BPM.
        Assert.Equal(120, Player.bpm.Value);
        Do("tap Play", "frames 20");
        Assert.True(Player.sample > 0);
    }

    [Fact]
    public void PausedThePlayerLightsTheNextChordAndWaitsForItsKeys()
    {
        OpenPiano(true);
        Do("tap Chords.mid", "frames 1");
        // Paused after one frame, the first chord lights keys 13, 17 and 20; each press unlights
        // its key, and once all are pressed the next note, 15, lights.
        Assert.Equal(new[] { "13", "17", "20" }, Lit());
        Do("press 13", "press 17");
        Assert.Equal(new[] { "20" }, Lit());
        Do("press 20");
        Assert.Equal(new[] { "15" }, Lit());
        Do("tap Play", "frames 60", "tap Play", "frames 1");
        Assert.Equal(new[] { "17" }, Lit());
    }

    [Fact]
    public void LockedTrackOffersAnAdThatOnlyAFinishedViewOpens()
    {
        OpenPiano(true);
        ShowResult? result = null;
        // The subscription is disposed when the test method returns.
        using var _ = AdPopup.Result.Subscribe(r => result = r);
        Do("tap Low.mid");
        Assert.True(Active("AdPopup"));
        // No ad is ready by default, so Watch reports Failed, prints the toast and closes the
        // popup; Cancel later reports Skipped and leaves the lock and no loaded track.
        Do("tap Watch");
        Assert.Equal(ShowResult.Failed, result);
        Assert.Contains("toast: Failed to load the video. Check internet connection", Printed);
        Assert.False(Active("AdPopup"));
        Do("tap Low.mid", "tap Cancel");
        Assert.Equal(ShowResult.Skipped, result);
        Assert.True(Active("lock"));
        Assert.Null(Player.midi);
        // From here a shown ad ends Finished, which stores 1 under the track's file name and
        // removes the lock.
        Advertisement.Ready(ShowResult.Finished);
        Do("tap Low.mid", "tap Watch");
        Assert.Equal(ShowResult.Finished, result);
        Assert.Equal(1, PlayerPrefs.GetInt("Low.mid"));
        Assert.False(Active("lock"));
        Do("tap Low.mid");
        Assert.Equal(80, Player.bpm.Value);
        Assert.Equal(60, Player.noteOn.Min(n => n.parameter1));
    }

    [Fact]
    public void BackClosesTheAdPopupThenTheTrackListThenLeaves()
    {
        OpenPiano(true);
        // The first Escape closes only the ad popup and leaves the track list open; the second
        // closes the list.
        Do("tap Low.mid", "escape");
        Assert.False(Active("AdPopup"));
        Assert.True(Active("TrackPopup"));
        Do("escape");
        Assert.False(Active("TrackPopup"));
        Assert.Equal(100, Player.bpm.Value);
        Do("tap Back");
        Assert.Equal("menu", Engine.scene);
    }
}
