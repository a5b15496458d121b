using System.Collections.Generic;
using UnityEngine;
using Xunit;
using static Tests.Components.Helpers;

namespace Tests.Components {
    [Collection("Engine")]
    public class SmallBehaviourTests {
        public SmallBehaviourTests() {
            EngineLoop.Reset();
        }

        [Fact]
        public void RotatorsTurnByTheirSpeed() {
            StepRotator step = Add<StepRotator>("step");
            RotationAnimation smooth = Add<RotationAnimation>("smooth");
            List<float> angles = new List<float>();
            for (int i = 0; i < 6; i++) {
                EngineLoop.Frame(0.05f);
                angles.Add(Mathf.RoundToInt(step.transform.localRotation.eulerAngles.z) % 360);
            }
            // 9, 18, 27, 36, 45, 54 degrees snapped to 30
            Assert.Equal(new float[] { 0, 30, 30, 30, 60, 60 }, angles);
            Assert.Equal(9f, smooth.transform.rotation.eulerAngles.z, 3);
        }

        [Fact]
        public void ScrollersMoveTheTextureOffset() {
            GameObject own = new GameObject("own");
            Material original = new Material();
            own.AddComponent<MeshRenderer>().sharedMaterial = original;
            own.AddComponent<UVScroller>().scrollSpeed = new Vector2(0.5f, 0);
            GameObject shared = new GameObject("shared");
            Material material = new Material();
            shared.AddComponent<MeshRenderer>().sharedMaterial = material;
            shared.AddComponent<ScrollingResourceQuad>().scrollSpeed = new Vector2(0, 0.25f);

            Frames(4, 0.5f);

            Assert.Equal(new Vector2(1, 0), own.GetComponent<MeshRenderer>().material.GetTextureOffset("_MainTex"));
            Assert.Equal(Vector2.zero, original.GetTextureOffset("_MainTex"));
            Assert.Equal(new Vector2(0, 0.5f), material.GetTextureOffset("_MainTex"));
        }

        [Fact]
        public void LabelsAndWidgetsFollowTheirBehaviours() {
            TextAnimation dots = Add<TextAnimation>("dots");
            UILabel label = dots.gameObject.AddComponent<UILabel>();
            Set(dots, "duration", 1f);
            Set(dots, "texts", new[] { ".", "..", "..." });
            Set(dots, "curve", Helpers.Line(0, 0, 1, 1));
            Set(dots, "label", label);
            List<string> texts = new List<string>();
            for (int i = 0; i < 4; i++) {
                EngineLoop.Frame(0.3f);
                texts.Add(label.text);
            }
            Assert.Equal(new[] { ".", "..", "...", "." }, texts);

            WidgetColorer colorer = Add<WidgetColorer>("colorer");
            colorer.Widget = label;
            colorer.Color = Color.grey;
            EngineLoop.Frame(0.1f);
            Assert.Equal(Color.grey, label.Color);

            HotStreakLifeSaverMovesPanel panel = Add<HotStreakLifeSaverMovesPanel>("panel");
            UISprite shimmer = panel.gameObject.AddComponent<UISprite>();
            label = panel.gameObject.AddComponent<UILabel>();
            Set(panel, "movesLabel", label);
            Set(panel, "shimmer", shimmer);
            panel.gameObject.SetActive(false);
            panel.Init(5);
            panel.SetShimmerAlpha(0.25f);
            Assert.True(panel.gameObject.activeSelf);
            Assert.Equal("+5", label.text);
            Assert.Equal(0.25f, shimmer.Color.a);
        }

        [Fact]
        public void SortTransformChildrenByZDrawsTheFarthestFirst() {
            GameObject root = new GameObject("root");
            root.SetActive(false);
            float[] depths = { 1, 5, -2 };
            List<MeshRenderer> renderers = new List<MeshRenderer>();
            foreach (float z in depths) {
                GameObject child = new GameObject("child");
                child.transform.SetParent(root.transform, false);
                child.transform.localPosition = new Vector3(0, 0, z);
                renderers.Add(child.AddComponent<MeshRenderer>());
            }
            GameObject extra = new GameObject("extra");
            extra.transform.position = new Vector3(0, 0, 3);
            ParticleSystemRenderer particles = extra.AddComponent<ParticleSystemRenderer>();
            SortTransformChildrenByZ sorter = root.AddComponent<SortTransformChildrenByZ>();
            Set(sorter, "additionalTransforms", new[] { extra.transform });
            root.SetActive(true);

            // z: 5, 3 (extra), 1, 0 (root), -2
            Assert.Equal(0, renderers[1].sortingOrder);
            Assert.Equal(1, particles.sortingOrder);
            Assert.Equal(2, renderers[0].sortingOrder);
            Assert.Equal(4, renderers[2].sortingOrder);
        }

        [Fact]
        public void CoinAnimationsFlyThenGoAndThePanelPulseEndsAtItsCurve() {
            CoinAnimation coin = Add<CoinAnimation>("coin");
            coin.travelCurve = Helpers.Line(0, 0, 1, 1);
            coin.scaleCurve = Helpers.Line(0, 0, 1, 1);
            coin.StartAnimation(Vector3.zero, new Vector3(10, 0, 0), Vector3.one, Vector3.one * 2);
            coin.StartRotation(Vector3.zero, new Vector3(0, 0, 90));
            Frames(2, 0.1f);
            Assert.True(coin.transform.position == new Vector3(2.5f, 0, 0));
            Assert.True(coin.transform.localScale == Vector3.one * 1.25f);
            Frames(4, 0.1f);
            Assert.True(coin == null);

            CoinPanel panel = Add<CoinPanel>("panel");
            panel.coins = Add<UILabel>("coins");
            panel.scaleCurve = new AnimationCurve(new Keyframe(0, 0), new Keyframe(0.5f, 1), new Keyframe(1, 0.5f));
            panel.AnimateCoins(120);
            Assert.Equal("120", panel.coins.text);
            Frames(2, 0.2f);
            Assert.True(panel.coins.transform.localScale == new Vector3(1.4f, 1.4f, 1));
            Frames(2, 0.2f);
            Assert.True(panel.coins.transform.localScale == new Vector3(1.2f, 1.2f, 1));
        }

        [Fact]
        public void KeepAspectLayoutFitsItsChildrenToItsHeight() {
            UIKeepAspectLayout layout = Add<UIKeepAspectLayout>("layout");
            UIElement wide = Add<UIElement>("wide");
            wide.transform.SetParent(layout.transform, false);
            wide.Size = new Vector2(200, 100);
            wide.transform.localPosition = new Vector3(30, 40, 5);

            layout.SetSizeAndDoLayout(new Vector2(500, 300));

            Assert.Equal(new Vector2(600, 300), wide.Size);
            Assert.True(wide.transform.localPosition == new Vector3(0, 0, 5));
        }

        [Fact]
        public void GoalCharacterWithoutSpinePlaysNoAntagonistAnimation() {
            CollectGoalCharacter character = Add<CollectGoalCharacter>("character");
            Set(character, "antagonistCompletedAnimation", "completed");
            Set(character, "antagonistExitedAnimation", "exited");

            Assert.Null(Record.Exception(() => character.PlayAntagonistCompletedAnimation(1f)));
        }
    }
}
