/*
 * Loads the A/B test state from a JSON string in PlayerPrefs, or starts an empty one. Each add or
 * remove edits the in-memory lists and writes the whole state back at once.
 */
using System.Collections.Generic;
using UnityEngine;
using VelviNia.AbTesting.Models;

namespace VelviNia.AbTesting.Persistence
{
    /// <summary>
    /// Keeps the A/B state in the persisted settings (PlayerPrefs) under Constants' domain and key:
    /// read at construction, saved after every change. The getters return copies.
    /// </summary>
    public class PersistableStateHandler : IPersistableStateHandler
    {
        public const string SETTINGS_KEY = Constants.PERSISTED_STATE_DOMAIN + "." + Constants.PERSISTED_STATE_KEY;

        private readonly PersistableState state;

        public PersistableStateHandler()
        {
            // When the stored text parses to null, a new empty state is used.
            var saved = PlayerPrefs.GetString(SETTINGS_KEY, "").hashtableFromJson();
            state = saved != null ? JsonSerializer.HashtableToObject<PersistableState>(saved) : new PersistableState();
        }

        public List<AbTest> GetActiveTests()
        {
            // A new list, so a caller adding or removing entries leaves the state and its saved
            // copy unchanged.
            return new List<AbTest>(state.ActivatedTests);
        }

        public List<AbTest> GetReceivedTests()
        {
            return new List<AbTest>(state.ReceivedTests);
        }

        public List<AbServerTest> GetReceivedAbServerTests()
        {
            return new List<AbServerTest>(state.ReceivedServerTests);
        }

        public void AddActivatedAbTest(AbTest abTest)
        {
            // There is no duplicate check; a later remove by Id drops every entry with that Id.
            state.ActivatedTests.Add(abTest);
            Save();
        }

        public void RemoveActiveAbTest(AbTest abTest)
        {
            state.ActivatedTests.RemoveAll(test => test.Id == abTest.Id);
            Save();
        }

        public void AddReceivedAbTest(AbTest abTest)
        {
            state.ReceivedTests.Add(abTest);
            Save();
        }

        public void RemoveReceivedAbTest(AbTest abTest)
        {
            state.ReceivedTests.RemoveAll(test => test.Id == abTest.Id);
            Save();
        }

        public void AddReceivedAbServerTest(AbServerTest abServerTest)
        {
            state.ReceivedServerTests.Add(abServerTest);
            Save();
        }

        public void RemoveReceivedAbServerTest(AbServerTest abServerTest)
        {
            // Server tests match on test id and endpoint together, so the same test id under
            // another endpoint stays.
            state.ReceivedServerTests.RemoveAll(test => test.AbTestId == abServerTest.AbTestId && test.EndPointUrl == abServerTest.EndPointUrl);
            Save();
        }

        private void Save()
        {
            PlayerPrefs.SetString(SETTINGS_KEY, JsonSerializer.ObjectToHashtable(state).toJson());
            // Writes PlayerPrefs to disk right away, so a change made just before the app quits is
            // still kept.
            PlayerPrefs.Save();
        }
    }
}
