using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

namespace Tests.Engine {
    /// <summary>The tests that touch the engine's static state run in this collection, one at a time.</summary>
    [CollectionDefinition("Engine", DisableParallelization = true)]
    public class EngineCollection {
    }

    public class Recorder : MonoBehaviour {
        public static readonly List<string> Log = new List<string>();
        public bool spawn;

        void Awake() { Log.Add(name + ":Awake"); }
        void OnEnable() { Log.Add(name + ":OnEnable"); }
        void Start() { Log.Add(name + ":Start"); }
        void OnDisable() { Log.Add(name + ":OnDisable"); }
        void OnDestroy() { Log.Add(name + ":OnDestroy"); }

        void Update() {
            Log.Add(name + ":Update");
            if (spawn) {
                spawn = false;
                new GameObject("b").AddComponent<Recorder>();
            }
        }

        private void Clicked(string value) { Log.Add(name + ":Clicked " + value); }
    }

    public enum Mode { First, Second }

    [Serializable]
    public class Slot {
        public Transform target;
        public int count;
    }

    public class Holder : MonoBehaviour {
        public GameObject child;
        public Transform outside;
        public Holder[] holders;
        public List<Transform> list;
        public Slot slot;
        public Mode mode;
        public AnimationCurve curve;
        [SerializeField] private Vector3 offset = Vector3.zero;
        public int awakes;
        public int updates;

        public Vector3 Offset { get { return offset; } }

        void Awake() { awakes++; }
        void Update() { updates++; }
    }

    [Collection("Engine")]
    public class EngineTests {
        public EngineTests() {
            EngineLoop.Reset();
            Recorder.Log.Clear();
        }

        [Fact]
        public void MessagesComeInTheEnginesOrder() {
            GameObject a = new GameObject("a");
            a.AddComponent<Recorder>().spawn = true;
            Assert.Equal(new[] { "a:Awake", "a:OnEnable" }, Recorder.Log);

            EngineLoop.Frame(0.1f);
            Assert.Equal(new[] { "a:Awake", "a:OnEnable", "a:Start", "a:Update", "b:Awake", "b:OnEnable" }, Recorder.Log);

            Recorder.Log.Clear();
            EngineLoop.Frame(0.1f);
            Assert.Equal(new[] { "b:Start", "a:Update", "b:Update" }, Recorder.Log);

            Recorder.Log.Clear();
            a.SetActive(false);
            EngineLoop.Frame(0.1f);
            a.SetActive(true);
            Assert.Equal(new[] { "a:OnDisable", "b:Update", "a:OnEnable" }, Recorder.Log);

            Recorder.Log.Clear();
            Object.Destroy(a);
            Assert.True(a != null);
            EngineLoop.Frame(0.1f);
            Assert.Equal(new[] { "a:Update", "b:Update", "a:OnDisable", "a:OnDestroy" }, Recorder.Log);
            Assert.True(a == null);
            Assert.False(a);
            Assert.Null(EngineLoop.Find("a"));
            Assert.NotNull(EngineLoop.Find("b"));
        }

        [Fact]
        public void DestroyImmediateTakesTheChildrenAtOnce() {
            GameObject parent = new GameObject("a");
            GameObject child = new GameObject("c");
            child.transform.SetParent(parent.transform);
            child.AddComponent<Recorder>();
            Recorder.Log.Clear();

            Object.DestroyImmediate(parent);
            Assert.Equal(new[] { "c:OnDisable", "c:OnDestroy" }, Recorder.Log);
            Assert.True(child == null);
        }

        [Fact]
        public void SendMessageReachesPrivateHandlers() {
            GameObject a = new GameObject("a");
            Recorder recorder = a.AddComponent<Recorder>();
            Recorder.Log.Clear();

            recorder.SendMessage("Clicked", "ok");
            a.SendMessage("Missing", null, SendMessageOptions.DontRequireReceiver);
            a.SetActive(false);
            a.SendMessage("Clicked", "inactive", SendMessageOptions.DontRequireReceiver);
            Assert.Equal(new[] { "a:Clicked ok", "a:OnDisable" }, Recorder.Log);
        }

        [Fact]
        public void WorldValuesComeFromTheParents() {
            Transform parent = new GameObject("p").transform;
            parent.position = new Vector3(10f, 0f, 0f);
            parent.rotation = Quaternion.Euler(0f, 0f, 90f);
            parent.localScale = new Vector3(2f, 2f, 2f);
            Transform child = new GameObject("c").transform;
            child.SetParent(parent, false);
            child.localPosition = new Vector3(1f, 0f, 0f);

            Assert.True(child.position == new Vector3(10f, 2f, 0f));
            Assert.True(parent.InverseTransformPoint(child.position) == child.localPosition);
            Assert.True(parent.worldToLocalMatrix.MultiplyPoint3x4(child.position) == child.localPosition);
            Assert.Same(child.gameObject, EngineLoop.Find("p/c"));

            child.SetParent(null, true);
            Assert.True(child.localPosition == new Vector3(10f, 2f, 0f));
            Assert.True(child.lossyScale == new Vector3(2f, 2f, 2f));
        }

        [Fact]
        public void InstantiatePointsReferencesInsideTheTreeAtTheClones() {
            GameObject root = new GameObject("root");
            GameObject child = new GameObject("child");
            child.transform.SetParent(root.transform);
            Transform outside = new GameObject("outside").transform;
            Holder holder = root.AddComponent<Holder>();
            holder.child = child;
            holder.outside = outside;
            holder.holders = new[] { holder };
            holder.list = new List<Transform> { child.transform };
            holder.slot = new Slot { target = child.transform, count = 3 };
            root.transform.position = new Vector3(1f, 2f, 0f);

            Holder copy = Object.Instantiate(holder);
            Transform copiedChild = copy.transform.GetChild(0);
            Assert.Equal("root(Clone)", copy.name);
            Assert.NotSame(child, copy.child);
            Assert.Same(copiedChild.gameObject, copy.child);
            Assert.Same(outside, copy.outside);
            Assert.Same(copy, copy.holders[0]);
            Assert.Same(copiedChild, copy.list[0]);
            Assert.NotSame(holder.slot, copy.slot);
            Assert.Same(copiedChild, copy.slot.target);
            Assert.Equal(3, copy.slot.count);
            Assert.Same(child.transform, holder.slot.target);
            Assert.True(copy.transform.position == new Vector3(1f, 2f, 0f));
            Assert.Equal(2, copy.awakes);

            GameObject placed = Object.Instantiate(root, outside, false);
            Assert.Same(outside, placed.transform.parent);
            Assert.True(placed.transform.localPosition == new Vector3(1f, 2f, 0f));
        }

        [Fact]
        public void PrefabsAreReadFromJsonAndStayOutOfTheScene() {
            string json = @"{ ""name"": ""P"", ""components"": [ { ""type"": ""Tests.Engine.Holder, Game.Tests"", ""fields"": {
                ""child"": { ""ref"": ""c"" }, ""slot"": { ""target"": { ""ref"": ""c"" }, ""count"": 2 }, ""mode"": ""Second"",
                ""curve"": { ""keys"": [ [0, 0], [1, 2] ] }, ""offset"": [1, 2, 3], ""holders"": [ { ""ref"": ""h"" } ] }, ""id"": ""h"" } ],
                ""children"": [ { ""name"": ""C"", ""id"": ""c"", ""active"": false, ""position"": [0, 1, 0] } ] }";
            GameObject prefab = (GameObject)JsonAsset.Read("Test/P", json, new Dictionary<string, Object>());
            Holder holder = prefab.GetComponent<Holder>();
            Assert.False(prefab.activeInHierarchy);
            Assert.Same(prefab.transform.GetChild(0).gameObject, holder.child);
            Assert.Same(holder.child.transform, holder.slot.target);
            Assert.Same(holder, holder.holders[0]);
            Assert.Equal(2, holder.slot.count);
            Assert.Equal(Mode.Second, holder.mode);
            Assert.Equal(1f, holder.curve.Evaluate(0.5f), 3);
            Assert.True(holder.Offset == new Vector3(1f, 2f, 3f));
            Assert.NotNull(holder.list);
            Assert.False(holder.child.activeSelf);

            Holder copy = Object.Instantiate(prefab).GetComponent<Holder>();
            EngineLoop.Frame(0.1f);
            Assert.Equal(0, holder.awakes + holder.updates);
            Assert.Equal(1, copy.awakes);
            Assert.Equal(1, copy.updates);
            Assert.Same(copy.transform.GetChild(0).gameObject, copy.child);
            Assert.True(copy.child.transform.position == new Vector3(0f, 1f, 0f));
        }

        [Fact]
        public void PlayerPrefsSurviveARestart() {
            string folder = Path.Combine(Path.GetTempPath(), "engine-tests-" + Guid.NewGuid().ToString("N"));
            EngineLoop.SettingsFolder = folder;
            try {
                EngineLoop.Reset();
                PlayerPrefs.SetInt("i", 3);
                PlayerPrefs.SetFloat("f", 1.5f);
                PlayerPrefs.SetString("s", "x");
                PlayerPrefs.SetString("gone", "y");
                PlayerPrefs.DeleteKey("gone");

                EngineLoop.Reset();
                Assert.Equal(3, PlayerPrefs.GetInt("i"));
                Assert.Equal(1.5f, PlayerPrefs.GetFloat("f"));
                Assert.Equal("x", PlayerPrefs.GetString("s"));
                Assert.Equal(7, PlayerPrefs.GetInt("f", 7));
                Assert.False(PlayerPrefs.HasKey("gone"));
            } finally {
                EngineLoop.SettingsFolder = null;
                EngineLoop.Reset();
                Directory.Delete(folder, true);
            }
        }
    }
}
