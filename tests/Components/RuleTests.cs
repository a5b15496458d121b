using System.Collections;
using System.Collections.Generic;
using Fibers;
using UnityEngine;
using Xunit;

namespace Tests.Components {
    [Collection("Engine")]
    public class RuleTests {
        readonly List<string> log = new List<string>();

        public RuleTests() {
            EngineLoop.Reset();
        }

        static bool Near(Vector3 a, Vector3 b) {
            return (a - b).magnitude < 1e-4f;
        }

        [Fact]
        public void Spline3MeasuresAlongChordsAndClampsAtItsEnds() {
            Spline3 straight = new Spline3();
            straight.Nodes.AddRange(new[] { Vector3.zero, new Vector3(3, 4, 0), new Vector3(6, 8, 0) });
            straight.CalculateSpline();
            Assert.Equal(10f, straight.FullLength, 4);
            Assert.Equal(10f, straight.RealLength, 2);
            Assert.True(Near(new Vector3(3, 4, 0), straight.Evaluate(5)));
            Assert.True(Near(Vector3.zero, straight.Evaluate(-3)));
            Assert.True(Near(new Vector3(6, 8, 0), straight.Evaluate(12)));

            Spline3 bent = new Spline3();
            bent.Nodes.AddRange(new[] { Vector3.zero, new Vector3(10, 0, 0), new Vector3(10, 10, 0) });
            bent.CalculateSpline();
            Assert.Equal(20f, bent.FullLength, 4);
            Assert.NotEqual(20f, bent.RealLength, 2);
            bent.CalculateSegments(8);
            Assert.True(Near(bent.Evaluate(0), bent.GetLinearPosition(-1)));
            Assert.True(Near(bent.Evaluate(20), bent.GetLinearPosition(bent.SegmentsLength + 1)));

            int dirtied = 0;
            bent.WasMadeDirty += s => dirtied++;
            bent.Nodes[2] = new Vector3(10, 20, 0);
            bent.CalculateSpline();
            Assert.Equal(20f, bent.FullLength, 4);
            bent.MakeDirty();
            Assert.True(Near(new Vector3(10, 20, 0), bent.Evaluate(100)));
            Assert.Equal(30f, bent.FullLength, 4);
            Assert.Equal(1, dirtied);

            bent.Cyclic = true;
            bent.MakeDirty();
            bent.CalculateSpline();
            Assert.Equal(30f + new Vector3(10, 20, 0).magnitude, bent.FullLength, 3);
            Assert.True(Near(Vector3.zero, bent.Evaluate(bent.FullLength)));
        }

        IEnumerator Routine(string name, int steps) {
            yield return new Fiber.OnExit(() => log.Add(name + " exit"));
            for (int i = 0; i < steps; i++) {
                log.Add(name + " " + i);
                yield return null;
            }
        }

        IEnumerator Outer() {
            log.Add("outer");
            yield return Routine("inner", 2);
            log.Add("outer again");
        }

        [Fact]
        public void FibersRunExitHandlersNestRoutinesAndStepByTheirBucket() {
            Fiber fiber = new Fiber(FiberBucket.Manual);
            fiber.Start(Routine("a", 5));
            Assert.True(fiber.Step());
            fiber.Start(Routine("b", 5));
            Assert.True(fiber.Step());
            fiber.Terminate();
            fiber.Terminate();
            Assert.Equal(new[] { "a 0", "a exit", "b 0", "b exit" }, log);

            log.Clear();
            fiber.Start(Outer());
            while (fiber.Step()) {
            }
            Assert.Equal(new[] { "outer", "inner 0", "inner 1", "outer again", "inner exit" }, log);

            log.Clear();
            fiber.Start(Routine("manual", 3));
            Fiber perFrame = new Fiber();
            perFrame.Start(Routine("frame", 3));
            Helpers.Frames(2, 0.1f);
            Assert.Equal(new[] { "frame 0", "frame 1" }, log);
            Helpers.Frames(2, 0.1f);
            Assert.True(perFrame.IsTerminated);
            Assert.False(fiber.IsTerminated);
        }

        [Fact]
        public void FiberHelpersWaitAndRunSideBySideOrInTurn() {
            Fiber fiber = new Fiber(FiberBucket.Manual);
            fiber.Start(FiberHelper.RunSerial(
                FiberHelper.Wait(-1),
                FiberHelper.RunParallel(Routine("x", 1), Routine("y", 3)),
                FiberHelper.RunDelayed(0.25f, () => log.Add("late"))));
            int steps = 0;
            while (fiber.Step()) {
                steps++;
                EngineLoop.Frame(0.1f);
            }
            Assert.Equal(new[] { "x 0", "y 0", "x exit", "y 1", "y 2", "y exit", "late" }, log);
            Assert.Equal(6, steps);

            List<float> values = new List<float>();
            fiber.Start(FiberAnimation.Animate(0, Helpers.Line(0, 0, 0.2f, 2), values.Add));
            while (fiber.Step()) {
                EngineLoop.Frame(0.1f);
            }
            Assert.Equal(new[] { 0f, 1f, 2f }, values);

            values.Clear();
            fiber.Start(FiberAnimation.Animate(0.4f, values.Add));
            while (fiber.Step()) {
                EngineLoop.Frame(0.2f);
            }
            Assert.Equal(new[] { 0f, 0.5f, 1f }, values);
        }
    }
}
