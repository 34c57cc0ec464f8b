/*
 * Maps MIDI note numbers onto a list of key players and exposes that mapping statically through
 * the latest awakened component. When a MIDI file loads, it preloads samples for every note the
 * file uses.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CSharpSynth.Midi;
using UniRx;
using UnityEngine;

public class Bridge : MonoBehaviour
{
    public List<AudioPlay> keys;

    MIDIPlayer player;
    static Bridge instance;

    void Awake()
    {
        instance = this;
        player = GetComponent<MIDIPlayer>();
    }

    void Start()
    {
        // Each time a MIDI file loads, samples are loaded once per distinct note number found in
        // its note-on events.
        player.midiLoaded
            .Subscribe(_ =>
                player.noteOn.Select(e => e.parameter1).Distinct().ToList().ForEach(n => MidiNoteToKey(n).LoadSamples()))
            .AddTo(this);

        // Padding names to two characters makes "9" sort before "10", so list index 0 is note 48;
        // MidiNoteToKey and KeyToNoteNumber both rely on this order.
        keys = keys.OrderBy(x => x.gameObject.name.PadLeft(2, '0')).ToList();
        keys.ForEach(k => k.volume = player.gain);
    }

    public static AudioPlay GetAudioPlay(int note)
    {
        return instance.MidiNoteToKey(note);
    }

    public AudioPlay MidiNoteToKey(int number)
    {
        // Keys cover notes 48..71; notes outside fold by whole octaves into the nearest of them.
        // For example, 75 gives 3+24=27, and then 27-12=15; 96 gives 48-36=12.
        int i = number % 12 + (number / 12 - 4) * 12;
        if (number > 71)
            return keys[i - 12 * ((number - 60) / 12)];
        // For 40, i is 4-12=-8, and adding 12*((59-40)/12)=12 gives key 4.
        if( number < 48)
            return keys[i + 12 * ((59 - number) / 12)];

        return keys[i];
    }

    byte KeyToNoteNumber(AudioPlay key)
    {
        // Index 0 gives 48, the inverse of MidiNoteToKey for notes 48..71.
        return (byte) (keys.IndexOf(key) + 48);
    }

    void OnDestroy()
    {
        instance = null;
    }
}
