// Stand-in for Unity's audio (no sound device here): clips hold their samples, sources keep their
// state for the host's `show`; the engine hands audio blocks to OnAudioFilterRead.
namespace UnityEngine
{
    public static class AudioSettings
    {
        public static int outputSampleRate = 44100;
    }

    public class AudioClip : Object
    {
        float[] data;
        public int samples, channels, frequency;

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
            => new AudioClip { name = name, samples = lengthSamples, channels = channels, frequency = frequency, data = new float[lengthSamples * channels] };

        public bool SetData(float[] values, int offsetSamples)
        {
            values.CopyTo(data, offsetSamples * channels);
            return true;
        }

        public bool GetData(float[] values, int offsetSamples)
        {
            System.Array.Copy(data, offsetSamples * channels, values, 0, values.Length);
            return true;
        }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1;
        public bool loop;
        public bool isPlaying { get; private set; }
        public void Play() => isPlaying = clip != null;
        public void Stop() => isPlaying = false;
        public void PlayOneShot(AudioClip clip) { }
    }
}
