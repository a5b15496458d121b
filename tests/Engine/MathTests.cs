using UnityEngine;
using Xunit;

namespace Tests
{
    public class MathTests
    {
        private static void Near(Vector3 expected, Vector3 actual)
        {
            Assert.True(Vector3.Distance(expected, actual) < 1e-4f, "expected " + expected + ", got " + actual);
        }

        [Fact]
        public void EulerRotatesAroundZThenXThenY()
        {
            Near(Vector3.up, Quaternion.Euler(0, 0, 90) * Vector3.right);
            Near(Vector3.forward, Quaternion.Euler(90, 0, 0) * Vector3.up);
            Near(Vector3.down, Quaternion.Euler(90, 90, 0) * Vector3.forward);
            Near(new Vector3(30, 45, 60), Quaternion.Euler(30, 45, 60).eulerAngles);
            Near(new Vector3(0, 0, 350), (Quaternion.Euler(0, 0, 20) * Quaternion.Euler(0, 0, -30)).eulerAngles);
        }

        [Fact]
        public void TrsScalesRotatesThenTranslatesAndInverts()
        {
            Matrix4x4 m = Matrix4x4.TRS(new Vector3(1, 2, 3), Quaternion.Euler(0, 0, 90), new Vector3(2, 2, 2));
            Near(new Vector3(1, 4, 3), m.MultiplyPoint(Vector3.right));
            Near(Vector3.right, m.inverse.MultiplyPoint3x4(new Vector3(1, 4, 3)));
            Matrix4x4 shifted = m * Matrix4x4.Translate(new Vector3(0, 1, 0));
            Near(new Vector3(-1, 2, 3), shifted.MultiplyPoint(Vector3.zero));
        }

        [Fact]
        public void CurveInterpolatesBetweenKeysAndHoldsOutside()
        {
            AnimationCurve flat = new AnimationCurve(new Keyframe(0, 0), new Keyframe(1, 1), new Keyframe(2, 0));
            Assert.Equal(1f, flat.Evaluate(1f), 5);
            Assert.Equal(0.15625f, flat.Evaluate(0.25f), 5);
            Assert.Equal(0.84375f, flat.Evaluate(1.25f), 5);
            Assert.Equal(0f, flat.Evaluate(-1f), 5);
            Assert.Equal(0f, flat.Evaluate(5f), 5);

            AnimationCurve sloped = new AnimationCurve(new Keyframe(0, 0, 0, 1), new Keyframe(2, 2, 1, 0));
            Assert.Equal(0.5f, sloped.Evaluate(0.5f), 5);
        }

        [Fact]
        public void EaseInOutStartsAndEndsAtItsValues()
        {
            AnimationCurve curve = AnimationCurve.EaseInOut(0, 0, 0.4f, 1f);
            Assert.Equal(0f, curve.Evaluate(0f), 5);
            Assert.Equal(0.5f, curve.Evaluate(0.2f), 5);
            Assert.Equal(1f, curve.Evaluate(0.4f), 5);
            Assert.Equal(1f, curve.Evaluate(3f), 5);
        }
    }
}
