// Stand-in for CSharpSynth.Midi (the CSharpSynth library is not available);
// reading is handed on to NAudio.Midi.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using N = NAudio.Midi;

namespace CSharpSynth.Midi
{
    public static class MidiHelper
    {
        public enum MidiChannelEvent { None, Note_On, Note_Off }
        public enum MidiMetaEvent { None, Tempo }
    }

    public class MidiHeader
    {
        public int DeltaTiming;
    }

    public class MidiEvent
    {
        public uint deltaTime;
        public byte parameter1;
        public object[] Parameters;
        public MidiHelper.MidiChannelEvent channelEvent;
        public MidiHelper.MidiMetaEvent metaEvent;
    }

    public class MidiTrack
    {
        public MidiEvent[] MidiEvents;
        public uint TotalTime;
    }

    public class MidiFile
    {
        public MidiHeader MidiHeader = new MidiHeader();
        public MidiTrack[] Tracks;
        public uint BeatsPerMinute;

        /// <summary>Reads the whole file and closes the stream, which the player never closes.</summary>
        public MidiFile(Stream stream)
        {
            N.MidiFile file;
            using (stream) file = new N.MidiFile(stream, false);
            MidiHeader.DeltaTiming = file.DeltaTicksPerQuarterNote;
            Tracks = Enumerable.Range(0, file.Tracks).Select(t => new MidiTrack { MidiEvents = file.Events[t].Select(Read).ToArray() }).ToArray();
        }

        /// <summary>
        /// Only note on, note off and tempo events get a kind in this stub; every other event keeps
        /// None and only its delta time, whereas CSharpSynth types controller, program change,
        /// pitch bend and other events.
        /// </summary>
        static MidiEvent Read(N.MidiEvent e)
        {
            var m = new MidiEvent { deltaTime = (uint)e.DeltaTime };
            if (e is N.NoteEvent n)
            {
                m.parameter1 = (byte)n.NoteNumber;
                m.channelEvent = N.MidiEvent.IsNoteOff(e) ? MidiHelper.MidiChannelEvent.Note_Off
                    : e.CommandCode == N.MidiCommandCode.NoteOn ? MidiHelper.MidiChannelEvent.Note_On
                    : MidiHelper.MidiChannelEvent.None;
            }
            else if (e is N.TempoEvent t)
            {
                m.metaEvent = MidiHelper.MidiMetaEvent.Tempo;
                m.Parameters = new object[] { (uint)t.MicrosecondsPerQuarterNote };
            }
            return m;
        }

        public void CombineTracks()
        {
            var events = Tracks.SelectMany(t =>
            {
                uint time = 0;
                return t.MidiEvents.Select(e => (time: time += e.deltaTime, e)).ToList();
            }).OrderBy(p => p.time).ToList();
            uint last = 0;
            foreach (var (time, e) in events)
            {
                e.deltaTime = time - last;
                last = time;
            }
            Tracks = new[] { new MidiTrack { MidiEvents = events.Select(p => p.e).ToArray(), TotalTime = last } };
        }

        public List<MidiEvent> getAllMidiEventsofType(MidiHelper.MidiChannelEvent ce, MidiHelper.MidiMetaEvent me)
            => Tracks.SelectMany(t => t.MidiEvents).Where(e => e.channelEvent == ce && e.metaEvent == me).ToList();
    }
}
