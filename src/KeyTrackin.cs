/*
 * Drives the on-screen keys from the MIDIPlayer's note lists and shares its sample cursor. While
 * playing, each frame presses keys for note-ons and releases keys for note-offs crossed since the
 * last frame. While paused, the cursor rests on a chord and moves to the next note-on once every
 * key of that chord has been pressed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using CSharpSynth.Midi;
using UniRx;

public class KeyTrackin : MonoBehaviour
{
    public uint endShift = 2000;

    Bridge bridge;
    MIDIPlayer player;
    UI ui;
    MidiEvent note;
    uint prev_smp;
    uint sample;

    void Awake()
    {
        bridge = GetComponent<Bridge>();
        player = GetComponent<MIDIPlayer>();
        ui = GetComponent<UI>();
    }

    /// <summary>
    /// Finds the first note-on after the cursor, wrapping to the first note-on when none remains.
    /// </summary>
    MidiEvent GetNext()
        => player.noteOn.Where(n => n.deltaTime > player.sample).Take(1).DefaultIfEmpty(player.noteOn[0]).First();
    public void Reset()
    {
        sample = 0;
        prev_smp = 1448;
        ResetKeys();
        var next = player.noteOn[0];
        player.sample = next.deltaTime;
        note = next;
    }

    void Start()
    {
        player.midiLoaded.Select(_ => player.bpm.AsObservable()).Switch().Where(_ => !player.play && note != null)
            .Subscribe(_ => player.sample = note.deltaTime).AddTo(this);

        ui.BPMSlider.OnValueChangedAsObservable().Skip(1).Where(_ => player.play)
            .Subscribe(_ => ResetKeys()).AddTo(this);

        // On stop, the cursor steps back to the note-on before the next one, or to the last one if
        // the next is the first, so playback pauses on the chord just reached.
        player.Play.Skip(1).Where(play => !play)
            .Select(_ => GetNext()).Select(next => player.noteOn.IndexOf(next))
            .Select(i => player.noteOn[i != 0 ? i - 1 : player.noteOn.Count - 1])
            .Subscribe(prev => { Reset(); player.sample = prev.deltaTime; note = prev; }).AddTo(this);

        player.midiLoaded.Subscribe(_ => Reset()).AddTo(this);

        // key pressed & play off
        AudioPlay.press.Where(_ => !player.play).Subscribe(key =>
        {
            var keys = FindChordKeys(player.sample);
            if (keys.Any(k => k == key)) key.image.material = null;
            // The pressed key loses its image material. When no chord key still shows its own
            // material, the chord is complete and the cursor advances.
            if (keys.All(k => k.image.material != k.material))
            {
                var next = GetNext();
                player.sample = next.deltaTime;
                note = next;
            }
        }).AddTo(this);
    }

    List<AudioPlay> FindChordKeys(uint deltaTime)
        => FindChordEvents(deltaTime).Select(e => bridge.MidiNoteToKey(e.parameter1)).ToList();
    List<MidiEvent> FindChordEvents(uint deltaTime)
        => player.noteOn.Where(e => e.deltaTime == deltaTime).ToList();

    public void ResetKeys() => bridge.keys.ForEach(k => k.Reset());

    void Update()
    {
        if (!player.play && player.sample == prev_smp) return;
        sample = player.sample;
        if (!player.play)
        {
            // When paused at sample 5000, the window becomes [5000, 5001), so only the chord at
            // the cursor is pressed. prev_smp then returns to 5000, and later frames return early
            // until the cursor moves.
            prev_smp = sample;
            sample++;
        }
        // Note-offs are matched up to endShift samples past the window, and they are released
        // before the note-ons are pressed.
        player.noteOff.Where(e => e.deltaTime >= prev_smp && e.deltaTime < sample + endShift).ToList()
            .ForEach(e => bridge.MidiNoteToKey(e.parameter1).Release());
        player.noteOn.Where(e => e.deltaTime >= prev_smp && e.deltaTime < sample).ToList()
            .ForEach(e => bridge.MidiNoteToKey(e.parameter1).Press());
        prev_smp = player.play ? sample : sample - 1;
    }
}
