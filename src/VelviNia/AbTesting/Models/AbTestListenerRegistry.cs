/*
 * Holds registered AB test listeners and matches them with tests. A test belongs to the listener
 * whose definition type id equals the test's DefinitionHash. Registration rejects null and any
 * listener whose type id is already registered, so a hash matches at most one listener. Lookups
 * scan the list linearly.
 */
namespace VelviNia.AbTesting.Models
{
    using System;
    using System.Collections.Generic;
    using VelviNia.AbTesting.Handling;

    public class AbTestListenerRegistry : IAbTestListenerRegistry
    {
        
        /// <summary>
        /// Listeners are kept in registration order; lookups return the first match.
        /// </summary>
        private readonly List<IAbTestListener> responders = new List<IAbTestListener>();
                        
        public  AbTestListenerRegistry()
        {
        }

        public void RegisterAbTestResponder(IAbTestListener abTestListener)
        {
            if (abTestListener == null)
            {
                throw  new ArgumentNullException(typeof(IAbTestListener).ToString());
            }

            // Duplicates are judged by type id, not by reference, so both a second instance of the
            // same definition and the same instance twice are rejected.
            if (IsIdRegistered(abTestListener))
            {
                throw new ArgumentException(
                    string.Format(
                        "AbTestResponder {0} is already registered!",
                        abTestListener));
            }
            responders.Add(abTestListener);
        }

        private bool IsIdRegistered(IAbTestListener listener)
        {
            foreach (var responder in responders)
            {
                var typeId = listener.GetAbTestDefinition().GetTypeId();
                var registeredTypeId = responder.GetAbTestDefinition().GetTypeId();
                if (typeId == registeredTypeId)
                {
                    return true;
                }
            }
            return false;
        }

        public IAbTestListener FindResponderForTest(AbTest abTest)
        {
            foreach (var responder in responders)
            {
                var typeId = responder.GetAbTestDefinition().GetTypeId();
                // Returns null when no listener has this hash; AbTestModel treats that as an
                // unsupported test.
                if (typeId == abTest.DefinitionHash)
                {
                    return responder;
                }
            }
            return null;
        }

        /// <summary>
        /// One type id per registered listener, in registration order.
        /// </summary>
        public List<string> GetSupportedAbTestTypeIds()
        {
            var typeIds = new List<string>();
            foreach (var responder in responders)
            {
                typeIds.Add(responder.GetAbTestDefinition().GetTypeId());
            }
            return typeIds;
        }

        /// <summary>
        /// Returns the first test in the list whose DefinitionHash matches the listener's type id,
        /// or null when none match or the list is empty.
        /// </summary>
        public AbTest GetTestForHandler(IAbTestListener abTestListener, List<AbTest> abTests)
        {
            var definition = abTestListener.GetAbTestDefinition();

            foreach (var abTest in abTests)
            {
                if (definition.GetTypeId() == abTest.DefinitionHash)
                {
                    return abTest;
                }
            }

            return null;
        }

        public List<IAbTestListener> GetAllRegisteredAbTestHandlers()
        {
            // A copy is returned, so callers cannot add or remove registered listeners through it.
            return new List<IAbTestListener>(responders);
        }
    }
}
