// Stand-in of the Unity engine's AnimationCurve.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// A curve through keyframes sorted by time, cubic Hermite between keys (slopes from the
    /// tangents), and held at the first and last values outside the keys' range.
    /// </summary>
    public class AnimationCurve
    {
        private readonly List<Keyframe> keyList = new List<Keyframe>();

        public AnimationCurve(params Keyframe[] keys)
        {
            keyList.AddRange(keys);
            keyList.Sort((a, b) => a.time.CompareTo(b.time));
        }

        public int length { get { return keyList.Count; } }

        public Keyframe this[int index] { get { return keyList[index]; } }

        public float Evaluate(float time)
        {
            int n = keyList.Count;
            if (n == 0)
                return 0f;
            if (time <= keyList[0].time)
                return keyList[0].value;
            if (time >= keyList[n - 1].time)
                return keyList[n - 1].value;
            int i = 1;
            while (keyList[i].time < time)
                i++;
            Keyframe k0 = keyList[i - 1];
            Keyframe k1 = keyList[i];
            float dt = k1.time - k0.time;
            float s = (time - k0.time) / dt;
            float s2 = s * s;
            float s3 = s2 * s;
            return (2f * s3 - 3f * s2 + 1f) * k0.value + (s3 - 2f * s2 + s) * k0.outTangent * dt
                + (-2f * s3 + 3f * s2) * k1.value + (s3 - s2) * k1.inTangent * dt;
        }

        /// <summary>From (timeStart, valueStart) to (timeEnd, valueEnd), flat at both ends.</summary>
        public static AnimationCurve EaseInOut(float timeStart, float valueStart, float timeEnd, float valueEnd)
        {
            return new AnimationCurve(new Keyframe(timeStart, valueStart, 0f, 0f), new Keyframe(timeEnd, valueEnd, 0f, 0f));
        }
    }
}
