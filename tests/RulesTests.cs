/*
 * Checks the bridge's mapping from notes to clips, the player's wrap-around after the last event,
 * and the sound library's lookup of clips by digits.
 */
using System.Collections.Generic;

public class RulesTests : GameTest
{
    [Fact]
    public void BridgeFoldsNotesOutsideTheKeysByWholeOctaves()
    {
        OpenPiano(true);
        Do("tap Chords.mid");
        var keys = new[] { 35, 36, 47, 48, 60, 71, 72, 83, 84 }.Select(n => Bridge.GetAudioPlay(n).name);
        // By these expected names, notes 48 to 71 map to 1 to 24, and other notes fold by octaves.
        // For example, 35 goes up twice to 59 and gives 12, while 84 goes down twice to 60 and
        // gives 13.
        Assert.Equal(new[] { "12", "1", "12", "1", "13", "24", "13", "24", "13" }, keys);
    }

    [Fact]
    public void PlayerLoopsToTheStartAfterTheLastEvent()
    {
        OpenPiano(true);
        Do("tap Chords.mid", "tap Play");
        var player = Get<MIDIPlayer>("Player");
        player.sample = player.midi.Tracks[0].TotalTime;
        Do("frames 1");
        Assert.Equal(735u, player.sample);
    }

    [Fact]
    public void SoundLibraryMatchesClipsByTheDigitsOfTheirNames()
    {
        var clips = new[] { "key1", "note_1b2" }.Select(n => AudioClip.Create(n, 1, 2, 44100, false)).ToList();
        soundLibrary.inst.p2 = clips;
        Assert.Same(clips[1], soundLibrary.inst.GetAudio(TypePiano.p2, "12"));
        Assert.Same(clips[0], soundLibrary.inst.GetAudio(TypePiano.p2, "1"));
        // Only the whole digit string matches, so 2 finds neither clip.
        Assert.Null(soundLibrary.inst.GetAudio(TypePiano.p2, "2"));
    }
}
