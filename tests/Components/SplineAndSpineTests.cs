/*
 * Builds small scenes in code and checks six components by running frames through EngineLoop: the
 * pile mesh laid along a spline, particle emission switched by Spine events, a looped timeline
 * window, an instantiator playing a random animation choice, the replay finger, and look mixing
 * driven by the mouse. Each test creates GameObjects, fills the components' fields directly or by
 * name through Set, advances time with EngineLoop.Frame or Frames, and then reads meshes,
 * transforms or Spine track entries. The engine loop is static, so each test resets it first, and
 * the Engine collection keeps these tests from running in parallel with others.
 */
using System.Collections.Generic;
using Spine;
using UnityEngine;
using Xunit;
using static Tests.Components.Helpers;

namespace Tests.Components {
    [Collection("Engine")]
    public class SplineAndSpineTests {
        public SplineAndSpineTests() {
            // xUnit builds a fresh instance for every Fact, so this resets the shared engine loop
            // before each test.
            EngineLoop.Reset();
        }

        [Fact]
        public void SplinePilesLaysOneQuadPerStepBackFromTheSplineEnd() {
            Transform nodes = new GameObject("nodes").transform;
            Vector3[] points = { new Vector3(0, 0, 0), new Vector3(10, 0, 0), new Vector3(10, 10, 0) };
            foreach (Vector3 p in points) {
                new GameObject("node").transform.SetParent(nodes, false);
                nodes.GetChild(nodes.childCount - 1).localPosition = p;
            }
            Transform actor = new GameObject("actor").transform;
            actor.SetParent(nodes, false);
            new GameObject("sprite").transform.SetParent(actor, false);
            GameObject o = new GameObject("piles");
            MeshFilter filter = o.AddComponent<MeshFilter>();
            SplinePiles piles = o.AddComponent<SplinePiles>();
            piles.nodesRoot = nodes;
            piles.actorPivot = actor;
            piles.pilePerDistance = 5;
            piles.quadSize = new Vector2(2, 2);
            // Both scale curves are flat at 1, so every quad keeps the full 2 by 2 quadSize, which
            // the corner check below relies on.
            piles.scaleCurve = Helpers.Line(0, 1, 1, 1);
            piles.distanceScaleCurve = Helpers.Line(0, 1, 1, 1);
            piles.animationProgress = 1;

            EngineLoop.Frame(0.1f);

            Spline3 spline = new Spline3();
            spline.Nodes.AddRange(points);
            spline.CalculateSpline();
            // There is one pile per pilePerDistance of real length, rounded up: a real length of
            // 21 would give ceil(4.2) = 5 piles and 20 vertices.
            int number = Mathf.CeilToInt(spline.RealLength / 5);
            Vector3[] vertices = filter.sharedMesh.vertices;
            Assert.Equal(4 * number, vertices.Length);
            // Vertices 0 and 2 are opposite corners of the first quad, so their difference is the
            // quad's full width and height.
            Assert.True(vertices[2] - vertices[0] == new Vector3(2, 2, 0));
            // Piles are spaced along FullLength, counting back from the end: with 5 piles, pile 0
            // sits at FullLength and pile 4 sits four steps before it.
            float step = spline.FullLength / number;
            for (int i = 0; i < number; i++) {
                Vector3 centre = (vertices[4 * i] + vertices[4 * i + 2]) * 0.5f;
                Assert.True((spline.Evaluate(spline.FullLength - i * step) - centre).magnitude < 1e-3f);
            }
            // The actor pivot is expected on the third pile back from the end, in world space.
            Assert.True((spline.Evaluate(spline.FullLength - 2 * step) - actor.position).magnitude < 1e-3f);
        }

        [Fact]
        public void SpineParticleEmissionControllerStartsAndStopsOnItsEvents() {
            SkeletonData data = Skeleton("Dig", 1f);
            AddEvent(data, "Dig", "DigStart", 0f);
            AddEvent(data, "Dig", "DigEnd", 0.5f);
            SkeletonAnimation spine = MakeSpine(data, "Dig", true);
            ParticleSystem particles = new GameObject("dust").AddComponent<ParticleSystem>();
            ParticleSystem.EmissionModule emission = particles.emission;
            emission.enabled = false;
            SpineParticleEmissionController controller = Add<SpineParticleEmissionController>("controller");
            controller.spine = spine;
            controller.diggingParticleEffects = new[] { particles };
            controller.StartEvent = "DigStart";
            controller.EndEvent = "DigEnd";

            // The fourth frame ends on the loop's end: the next lap's start event is raised once.
            Frames(3, 0.25f);
            Assert.False(particles.emission.enabled);
            Frames(1, 0.25f);
            Assert.True(particles.emission.enabled);
            Frames(2, 0.25f);
            // At 1.5 s the second lap has passed DigEnd at 0.5, so emission is off; at 2 s the
            // third lap's start turns it back on.
            Assert.False(particles.emission.enabled);
            Frames(2, 0.25f);
            Assert.True(particles.emission.enabled);
        }

        [Fact]
        public void SpineTimelineAnimationLoopsBetweenItsFrames() {
            SkeletonAnimation spine = MakeSpine(Skeleton("Walk", 3f));
            SpineTimelineAnimation timeline = Add<SpineTimelineAnimation>("timeline");
            timeline.spine = spine;
            timeline.animationName = "Walk";
            // The expected times put frame 30 at 1 s and frame 60 at 2 s of the 3 s Walk, which is
            // 30 frames per second.
            timeline.startFrame = 30;
            timeline.endFrame = 60;

            List<float> times = new List<float>();
            for (int i = 0; i < 9; i++) {
                EngineLoop.Frame(0.25f);
                times.Add(spine.state.GetCurrent(0).time);
            }
            // Each frame adds 0.25 s from the window's start at 1 s; reaching 2 s wraps back to 1
            // s, so the fourth and eighth samples read 1.
            Assert.Equal(new[] { 1.25f, 1.5f, 1.75f, 1f, 1.25f, 1.5f, 1.75f, 1f, 1.25f }, times);
            Assert.True(spine.state.GetCurrent(0).loop);
        }

        [Fact]
        public void SpineInstantiatorPlaysOneOfItsChoicesOnItsInstance() {
            SkeletonData data = Skeleton("idle", 1f, "wave", 1f, "jump", 1f);
            GameObject prefab = new GameObject("octopus");
            prefab.AddComponent<SkeletonAnimation>().skeletonData = data;
            prefab.AddComponent<ExposeSpineForInstantiator>();
            GameObject o = new GameObject("instantiator");
            // The instantiator stays inactive while its fields are set by name, so the single
            // child counted after activation is built with the prefab, the choices and the loop
            // flag.
            o.SetActive(false);
            SpineInstantiator instantiator = o.AddComponent<SpineInstantiator>();
            Set(instantiator, "prefab", prefab);
            Set(instantiator, "animationChoices", new List<string> { "wave", "jump" });
            Set(instantiator, "loop", true);
            o.SetActive(true);
            Assert.Equal(1, o.transform.childCount);

            SkeletonAnimation spine = instantiator.GetInstance<SkeletonAnimation>();
            Assert.Same(o.transform, spine.transform.parent);
            Assert.Contains(spine.AnimationName, new[] { "wave", "jump" });
            Assert.True(spine.state.GetCurrent(0).loop);

            ExposeSpineForInstantiator exposed = spine.GetComponent<ExposeSpineForInstantiator>();
            // Setting the exposed name switches track 0 at once, with no frame run in between.
            exposed.AnimationName = "idle";
            Assert.Equal("idle", spine.state.GetCurrent(0).Animation.Name);
        }

        [Fact]
        public void ReplayFingerEffectSpawnsIdleFollowsItsPositionAndTapsOnClick() {
            SkeletonAnimation finger = MakeSpine(Skeleton("Tap", 0.5f));
            // The finger's z of -3 is expected to survive every move, because only x and y follow
            // the spawn parameters.
            finger.transform.position = new Vector3(0, 0, -3);
            ReplayFingerEffect effect = Add<ReplayFingerEffect>("replay");
            Set(effect, "fingerTransform", finger.transform);
            Set(effect, "finger", finger);
            ReplayFingerEffect.Parameters parameters = new ReplayFingerEffect.Parameters();
            parameters.Position = new Vector3(4, 5, 6);
            effect.Spawn(parameters);

            EngineLoop.Frame(0.1f);
            Assert.Equal(new Vector3(4, 5, -3), finger.transform.position);
            // One frame after spawning, the 0.5 s Tap animation is expected to be at or past its
            // end.
            Assert.True(finger.state.GetCurrent(0).time >= 0.5f);
            parameters.Click();
            Assert.Equal(0f, finger.state.GetCurrent(0).time);
            parameters.Position = new Vector3(1, 2, 0);
            EngineLoop.Frame(0.1f);
            Assert.Equal(new Vector3(1, 2, -3), finger.transform.position);
        }

        [Fact]
        public void SpineLookAtMixesTheLooksTowardsThePressedMouse() {
            string[] looks = { "LookBase", "LookUp", "LookRight", "LookDown", "LookLeft" };
            SkeletonData data = Skeleton(looks[0], 1f, looks[1], 1f, looks[2], 1f, looks[3], 1f, looks[4], 1f);
            SkeletonAnimation spine = MakeSpine(data);
            Add<Camera>("camera").orthographicSize = 960;
            // With orthographicSize 960 and a screen 1920 pixels high, one pixel is one world
            // unit, so a press at (840, 1360) is offset (300, 400) from the screen centre at (540,
            // 960).
            EngineLoop.SetScreenSize(1080, 1920);
            SpineLookAt look = Add<SpineLookAt>("look");
            look.spine = spine;
            look.anim = "Look";
            look.referenceCube = new GameObject("cube").transform;
            // world (300, 400)
            EngineLoop.SetMouse(new Vector3(540 + 300, 960 + 400, 0), true);

            Frames(20, 0.1f);

            // The direction (300, 400) has length 500, giving the unit vector (0.6, 0.8): LookUp
            // mixes at 0.8 and LookRight at 0.6, while the base, LookDown and LookLeft stay at 0.
            float[] mixes = { 0f, 0.8f, 0.6f, 0f, 0f };
            for (int i = 0; i < 5; i++) {
                Assert.Equal(mixes[i], spine.state.GetCurrent(i).mix, 4);
                Assert.Equal(looks[i], spine.state.GetCurrent(i).Animation.name);
            }
            // atan2(400, 300) is about 53.13 degrees, the angle the reference cube is expected to
            // turn to.
            Assert.Equal(53.13f, look.referenceCube.localRotation.eulerAngles.z, 1);
        }
    }
}
