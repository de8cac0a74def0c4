// Stand-in for UnityEngine.AudioSource and UnityEngine.Audio's mixers: plain holders, nothing plays.
namespace UnityEngine
{
    public class AudioBehaviour : Behaviour
    {
    }

    public class AudioSource : AudioBehaviour
    {
        public float volume = 1;
    }
}

namespace UnityEngine.Audio
{
    public class AudioMixer : Object
    {
    }

    public class AudioMixerSnapshot : Object
    {
    }

    public class AudioMixerGroup : Object
    {
    }
}
