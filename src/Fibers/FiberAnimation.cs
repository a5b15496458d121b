using System;
using System.Collections;
using UnityEngine;

namespace Fibers {
    /// <summary>
    /// Routines that run a curve over time and hand its value on. Without a curve the value runs
    /// linearly from 0 to 1 over one second. The curve is stretched to the duration; a duration of
    /// zero or less plays it at its own length.
    /// </summary>
    public static class FiberAnimation {
        /// <summary>
        /// Calls action with the curve's value once a step, the first at the start and the last with
        /// the curve's end value. unscaledTime counts time that Time.timeScale does not slow.
        /// </summary>
        public static IEnumerator Animate(float duration, AnimationCurve curve, Action<float> action, bool unscaledTime = false) {
            float length = curve == null ? 1f : curve.Duration();
            if (duration <= 0f) {
                duration = length;
            }
            float time = 0f;
            while (true) {
                float progress = duration > 0f ? Mathf.Clamp01(time / duration) : 1f;
                action(curve == null ? progress : curve.Evaluate(progress * length));
                if (progress >= 1f) {
                    yield break;
                }
                yield return null;
                time += unscaledTime ? Time.unscaledDeltaTime : Time.deltaTime;
            }
        }

        public static IEnumerator Animate(float duration, Action<float> action) {
            return Animate(duration, null, action);
        }

        public static IEnumerator ScaleTransform(Transform transform, Vector3 from, Vector3 to, AnimationCurve curve, float duration = 0f) {
            return Animate(duration, curve, t => transform.localScale = Vector3.LerpUnclamped(from, to, t));
        }

        public static IEnumerator MoveTransform(Transform transform, Vector3 from, Vector3 to, AnimationCurve curve, float duration = 0f) {
            return Animate(duration, curve, t => transform.position = Vector3.LerpUnclamped(from, to, t));
        }

        public static IEnumerator MoveLocalTransform(Transform transform, Vector3 from, Vector3 to, AnimationCurve curve = null, float duration = 0f) {
            return Animate(duration, curve, t => transform.localPosition = Vector3.LerpUnclamped(from, to, t));
        }

        public static IEnumerator RotateTransform(Transform transform, Quaternion from, Quaternion to, AnimationCurve curve, float duration) {
            return Animate(duration, curve, t => transform.localRotation = Quaternion.SlerpUnclamped(from, to, t));
        }

        /// <summary>Turns through the euler angles between from and to, so turns of more than 180 degrees stay.</summary>
        public static IEnumerator RotateTransform(Transform transform, Vector3 from, Vector3 to, AnimationCurve curve, float duration = 0f) {
            return Animate(duration, curve, t => transform.localRotation = Quaternion.Euler(Vector3.LerpUnclamped(from, to, t)));
        }

        public static Vector3 LerpNoClamp(Vector3 from, Vector3 to, float t) {
            return Vector3.LerpUnclamped(from, to, t);
        }
    }
}
