// Stand-in for UnityEngine's animation types: AnimationCurve with Keyframe (evaluated for real), Animator, ParticleSystem, AnimationClip, Motion.

namespace UnityEngine
{
    public struct Keyframe
    {
        public float time;
        public float value;
        public float inTangent;
        public float outTangent;

        public Keyframe(float time, float value) : this(time, value, 0, 0) { }

        public Keyframe(float time, float value, float inTangent, float outTangent)
        {
            this.time = time;
            this.value = value;
            this.inTangent = inTangent;
            this.outTangent = outTangent;
        }
    }

    public class AnimationCurve
    {
        public Keyframe[] keys;

        public AnimationCurve(params Keyframe[] keys) { this.keys = keys; }

        // Cubic Hermite between the keys around time; the end values hold before the first key and
        // after the last.
        public float Evaluate(float time)
        {
            if (keys.Length == 0)
            {
                return 0;
            }
            if (time <= keys[0].time)
            {
                return keys[0].value;
            }
            for (int i = 1; i < keys.Length; i++)
            {
                if (time <= keys[i].time)
                {
                    Keyframe a = keys[i - 1], b = keys[i];
                    float dt = b.time - a.time;
                    float s = (time - a.time) / dt, s2 = s * s, s3 = s2 * s;
                    return (2 * s3 - 3 * s2 + 1) * a.value + (s3 - 2 * s2 + s) * dt * a.outTangent
                        + (-2 * s3 + 3 * s2) * b.value + (s3 - s2) * dt * b.inTangent;
                }
            }
            return keys[keys.Length - 1].value;
        }
    }

    public struct AnimatorStateInfo
    {
        public float normalizedTime;
    }

    // Plays nothing: the state on each layer stays where the host puts it (currentState, stand-in
    // only), at its start until then.
    public class Animator : Behaviour
    {
        public AnimatorStateInfo currentState;

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) { return currentState; }
    }

    public class ParticleSystem : Component
    {
        public bool isStopped = true;
    }

    public class Motion : Object
    {
    }

    public class AnimationClip : Motion
    {
        public float length { get; internal set; }
    }
}
