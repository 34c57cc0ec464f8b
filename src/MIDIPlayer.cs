/*
 * Loads a MIDI file from streaming assets, converts its event times to audio-sample positions for
 * the current BPM, and mixes sampled voices in OnAudioFilterRead. An untouched parse, originMidi,
 * supplies the source ticks for every rescale. The main thread writes play, sample and the note
 * lists, while the audio callback reads them and owns voices.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using CSharpSynth.Midi;
using UniRx;

[RequireComponent(typeof(AudioSource))]
public class MIDIPlayer : MonoBehaviour
{
    /// <summary>
    /// Represents one sounding note. data is an interleaved stereo sample, start and end are
    /// absolute sample positions, and position counts the frames already played.
    /// </summary>
    private struct Voice
    {
        public float[] data;
        public uint start;
        public int position;
        public uint end;
    }

    [Range(0f, 1f)]
    public float gain = 0.5f;
    [Range(0f, 1f)]
    public float atack;
    [Range(0f, 1f)]
    public float release;

    [NonSerialized, HideInInspector]
    public BoolReactiveProperty Play = new BoolReactiveProperty(false);
    public IntReactiveProperty bpm = new IntReactiveProperty(120);
    public Subject<Unit> midiLoaded = new Subject<Unit>();

    public List<MidiEvent> noteOn;
    public List<MidiEvent> noteOff;

    public MidiFile midi;
    MidiFile originMidi;

    public static bool playWorkaround = false;

    readonly List<Voice> voices = new List<Voice>();
    [NonSerialized, HideInInspector]
    public volatile bool play;
    public uint sample;

    public void Reset()
    {
        play = false;
        Play.Value = false;
        sample = 0;
    }

    void TransponeInAllowedRange(MidiFile midi)
    {
        var noteOn = midi.getAllMidiEventsofType(MidiHelper.MidiChannelEvent.Note_On, MidiHelper.MidiMetaEvent.None);
        var noteOff = midi.getAllMidiEventsofType(MidiHelper.MidiChannelEvent.Note_Off, MidiHelper.MidiMetaEvent.None);
        var note_min = noteOn.Select(n => n.parameter1).Min();
        if (note_min < 48)
        {
            // Shifts notes up by whole octaves until the lowest is at least 48. A lowest note of
            // 40 gives 8/12+1 = 1 octave, reaching 52. A lowest note of 36 gives 2 octaves,
            // reaching 60.
            var octave = (48 - note_min) / 12 + 1;
            noteOn.ForEach(n => n.parameter1 = (byte)(n.parameter1 + 12 * octave));
            noteOff.ForEach(n => n.parameter1 = (byte)(n.parameter1 + 12 * octave));
        }
    }

    /// <summary>
    /// Paths containing "://" are downloaded with ObservableWWW into a MemoryStream, and plain
    /// paths are opened as files.
    /// </summary>
    IObservable<Stream> GetStream(string filename)
        => Observable.Return(Path.Combine(Application.streamingAssetsPath, filename))
            .GroupBy(filePath => filePath.Contains("://")).SelectMany(group => group.Key ?
                group.SelectMany(filePath => ObservableWWW.GetAndGetBytes(filePath))
                .Select(bytes => (Stream)new MemoryStream(bytes)) :
                group.Select(filePath => (Stream)File.OpenRead(filePath))
                );
    IObservable<MidiFile> GetMidi(string filename) => GetStream(filename).Select(stream => new MidiFile(stream))
        .Do(midi => { midi.CombineTracks(); TransponeInAllowedRange(midi); });

    /// <summary>
    /// Tempo meta gives microseconds per beat; 500000 gives 60000000/500000 = 120 BPM, which is
    /// also the default of a file with no tempo event.
    /// </summary>
    int GetBPM()
        => (int)(60000000 / Convert.ToUInt32(
            originMidi.getAllMidiEventsofType(MidiHelper.MidiChannelEvent.None, MidiHelper.MidiMetaEvent.Tempo)
            .FirstOrDefault()?.Parameters[0] ?? 500000u
            ));

    public void LoadMidi(string name)
    {
        // The file is parsed twice so midi can be rescaled while originMidi keeps its ticks.
        // Forcing the bpm notification reruns the rescale even for an unchanged tempo before
        // midiLoaded fires.
        Observable.Zip(GetMidi(name), GetMidi(name), (m, _m) => { midi = m; originMidi = _m; return m; })
            .ObserveOnMainThread()
            .Subscribe(_ =>
            {
                bpm.SetValueAndForceNotify(GetBPM());
                sample = 0;
                midiLoaded.OnNext(Unit.Default);
            });
    }

    void Start()
    {
        bpm.Skip(1).Subscribe(SetSampleTime).AddTo(this);
        // Skip(1) ignores the initial value, and play is the flag the audio thread reads.
        Play.Skip(1).Do(state => playWorkaround = state).Subscribe(state => play = state).AddTo(this);
    }

    void SetSampleTime(int bpm)
    {
        uint deltaTime = 0;
        for (int i = 0; i < originMidi.Tracks[0].MidiEvents.Length; i++)
        {
            // Accumulates each tick delta converted to samples, which makes the times absolute. At
            // 48000 Hz, 120 BPM and 480 ticks per beat, 480 ticks become 48000·480·60/(120·480) =
            // 24000 samples.
            midi.Tracks[0].MidiEvents[i].deltaTime = deltaTime +
                (uint)(AudioSettings.outputSampleRate * originMidi.Tracks[0].MidiEvents[i].deltaTime * (60d / (bpm * midi.MidiHeader.DeltaTiming)));
            deltaTime = midi.Tracks[0].MidiEvents[i].deltaTime;
        }
        midi.Tracks[0].TotalTime = midi.Tracks[0].MidiEvents[midi.Tracks[0].MidiEvents.Length - 1].deltaTime;
        midi.BeatsPerMinute = (uint)bpm;

        noteOn = midi.getAllMidiEventsofType(MidiHelper.MidiChannelEvent.Note_On, MidiHelper.MidiMetaEvent.None);
        noteOff = midi.getAllMidiEventsofType(MidiHelper.MidiChannelEvent.Note_Off, MidiHelper.MidiMetaEvent.None);
    }

    void OnAudioFilterRead(float[] data, int channels)
    {
        if (!play && voices.Count == 0) return;

        if (sample >= midi.Tracks[0].TotalTime) sample = 0;
        int dataLen = data.Length / channels;
        // Only note-ons inside this buffer's frame span start voices, and only while playing.
        using (var enumerator = noteOn.Where(e => play && e.deltaTime >= sample && e.deltaTime < sample + dataLen).GetEnumerator())
            while (enumerator.MoveNext())
            {
                var e = enumerator.Current;
                float[] samples = Bridge.GetAudioPlay(e.parameter1).samples;
                // Voice ends at the next note-off of the same pitch (with none, at the sample's end),
                // capped at the sample's length, then extended by the release fraction.
                uint off = noteOff.FirstOrDefault(o => o.parameter1 == e.parameter1 && o.deltaTime > e.deltaTime)?.deltaTime ?? uint.MaxValue;
                var relMax = (uint)(samples.Length / channels - 1);
                var totalMax = e.deltaTime + relMax;
                off = off > totalMax ? totalMax : off;
                // For a 48000-float stereo sample at 1000 with release 0.1, relMax is 23999 and
                // totalMax is 24999. A note-off at 10000 then ends the voice at 10000 + 2399.9,
                // stored as 12399.
                off = (uint)(off + relMax * release < totalMax ? off + relMax * release : totalMax);
                voices.Add(new Voice() { data = samples, start = e.deltaTime, end = off });
            }

        int i, k;
        double left = 0, right = 0, envelope = 0;
        for (i = 0; i < dataLen; i++)
        {
            left = 0; right = 0;

            k = 0;
            while (k < voices.Count)
            {
                Voice voice = voices[k];
                k++;

                // A voice whose start lies ahead of the cursor waits silently.
                if (voice.start > sample && voice.position == 0) continue;

                // phase runs from 0 to 1 over the voice's span. The envelope rises linearly over
                // the first atack fraction and falls over the last release fraction; for example,
                // gain 0.5, atack 0.1 and phase 0.05 give 0.25.
                var phase = (double)voice.position / (voice.end - voice.start);
                envelope = phase < atack ? gain * phase / atack : gain;
                envelope = phase > 1 - release ? gain * (1 - (phase - (1 - release)) / release) : envelope;

                if (voice.position > voice.end - voice.start)
                { // Voice ended, so remove it
                    // Pre-decrementing undoes the earlier k++, so the next voice shifts into this
                    // index and is not skipped.
                    voices.RemoveAt(--k);
                    continue;
                }
                left += voice.data[voice.position * 2] * envelope;
                right += voice.data[voice.position * 2 + 1] * envelope;

                voice.position++;
                // Voice is a struct, so the advanced copy must be written back.
                voices[k - 1] = voice;
            }
            data[i * 2] = Clamp(left);
            data[i * 2 + 1] = Clamp(right);

            // The cursor advances only while playing, so after a stop, voices already started keep
            // fading without moving the song position.
            sample += (uint)(play ? 1 : 0);
        }
    }

    float Clamp(double value)
    {
        if (value >= 1) return 1;
        if (value <= -1) return -1;
        return (float)value;
    }

    void OnDisable()
    {
        // Clears both flags so the audio callback stops triggering notes.
        playWorkaround = false;
        play = false;
    }
}
