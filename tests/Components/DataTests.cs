using System.Collections.Generic;
using CollectionUtils;
using UnityEngine;
using VelviNia.RuntimeTools;
using Xunit;
using static Tests.Components.Helpers;

namespace Tests.Components {
    [Collection("Engine")]
    public class DataTests {
        public DataTests() {
            EngineLoop.Reset();
        }

        static JukeboxDatabase.PersistableState State(params object[] songs) {
            JukeboxDatabase.PersistableState state = new JukeboxDatabase.PersistableState();
            for (int i = 0; i < songs.Length; i += 4) {
                JukeboxDatabase.PersistedJukeboxData data = new JukeboxDatabase.PersistedJukeboxData();
                data.unlocked = (bool)songs[i + 1];
                data.listened = (bool)songs[i + 2];
                data.bonusStars = (int)songs[i + 3];
                state.JukeboxItems.Add((string)songs[i], data);
            }
            return state;
        }

        [Fact]
        public void JukeboxDatabaseFindsEntriesAndListsTracks() {
            JukeboxDatabase jukebox = new JukeboxDatabase();
            JukeboxEntry late = new JukeboxEntry { songId = "late" };
            jukebox.entries = new List<JukeboxEntry> { late, new JukeboxEntry { songId = "early" } };
            Assert.Same(late, jukebox.GetEntryForId("late"));
            Assert.Null(jukebox.GetEntryForId("none"));

            MultiTrack theme = new MultiTrack();
            MultiTrack song = new MultiTrack();
            jukebox.defaultMultiTracks.Add(theme);
            jukebox.AddMultiTrack(new MultiTrack());
            SoundBundleContainer bundle = new SoundBundleContainer();
            bundle.songList.Add(song);
            jukebox.SoundBundleLoaded(bundle);
            Assert.Equal(new[] { theme, song }, jukebox.GetMultiTracks());
            Assert.True(jukebox.HasSoundBundleLoaded);
        }

        [Fact]
        public void JukeboxMergeNeverRelocksAndEqualityLooksAtFlagsOnly() {
            JukeboxDatabase.PersistableState local = State("a", true, false, 3, "b", false, false, 1);
            JukeboxDatabase.PersistableState cloud = State("a", false, true, 9, "b", false, false, 7, "c", true, true, 2);
            local.MergeFromOther(cloud, null);
            Assert.True(local.JukeboxItems["a"].unlocked);
            Assert.True(local.JukeboxItems["a"].listened);
            Assert.Equal(3, local.JukeboxItems["a"].bonusStars);
            Assert.Same(cloud.JukeboxItems["c"], local.JukeboxItems["c"]);

            Assert.True(State("a", true, false, 1).DataEqual(State("a", true, false, 5)));
            Assert.False(State("a", true, false, 1).DataEqual(State("a", true, true, 1)));
            Assert.False(State("a", true, false, 1).DataEqual(State("b", true, false, 1)));
            Assert.False(State("a", true, false, 1).DataEqual(State("a", true, false, 1, "b", true, false, 1)));
        }

        [Fact]
        public void SoundReferenceDatabaseFindsADirectChildByItsExactName() {
            SoundReferenceDatabase sounds = Add<SoundReferenceDatabase>("sounds");
            SoundReference deny = Add<SoundReference>("deny");
            deny.transform.SetParent(sounds.transform, false);
            Add<SoundReference>("pop").transform.SetParent(deny.transform, false);
            Assert.Same(deny, sounds.GetSound("deny"));
            Assert.Null(sounds.GetSound("Deny"));
            Assert.Null(sounds.GetSound("pop"));
        }

        [Fact]
        public void VisualCookieSettingsPicksTheFirstSizeReachedAndElseTheLast() {
            VisualCookieSettings settings = new VisualCookieSettings();
            settings.groupSizeToIndex = new[] { 9, 7, 5 };
            settings.colorGroups = new VisualCookieSettings.ColorGroup[4];
            settings.colorGroups[2] = new VisualCookieSettings.ColorGroup { spriteNames = new[] { "blue_rainbow", "blue_bomb", "blue_rocket" } };
            Assert.Equal("blue_rainbow", settings.GetSpriteName(Colorable.ColorType.Blue, 12));
            Assert.Equal("blue_rocket", settings.GetSpriteName(Colorable.ColorType.Blue, 2));
        }

        [Fact]
        public void FortuneCatSettingsGivesEveryMessageOnceBeforeAnyRepeats() {
            FortuneCatSettings settings = SingletonAsset<FortuneCatSettings>.Instance;
            int count = settings.messages.Count;
            Assert.True(count > 1);
            for (int round = 0; round < 3; round++) {
                HashSet<string> given = new HashSet<string>();
                for (int i = 0; i < count; i++) {
                    Assert.True(given.Add(settings.GetRandomMessageLocalized()));
                }
                Assert.Subset(new HashSet<string>(settings.messages), given);
            }
        }

        [Fact]
        public void AssetPathsTurnIntoResourcePathsThatSingletonAssetsLoad() {
            Assert.Equal("CurvesDatabase", AssetPathUtility.AssetPathToResourcePath("Assets/[Database]/Resources/CurvesDatabase.asset"));
            Assert.Equal("Sprites/hero", AssetPathUtility.AssetPathToResourcePath("Resources/Sprites/hero"));
            Assert.Equal("Assets_UI_Menu", AssetPathUtility.AssetPathToUniqueIdentifier("Assets/UI\\Menu.prefab"));

            CurvesDatabase curves = SingletonAsset<CurvesDatabase>.Instance;
            Assert.Same(curves, CurvesDatabase.Instance);
            Assert.Equal(1f, curves.viewScaleIn.Evaluate(curves.viewScaleIn.Duration()));

            Dictionary<int, string> byId = new Dictionary<int, string>(IntComparer.Instance);
            byId[7] = "seven";
            byId[-7] = "minus seven";
            Assert.Equal("seven", byId[7]);
            Assert.False(IntComparer.Instance.Equals(7, -7));
        }
    }
}
