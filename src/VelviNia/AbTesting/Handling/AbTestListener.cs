/*
 * Base for game code that reacts to one kind of AB test. It registers with the model on
 * construction, and subclasses implement the received and ended callbacks. Metadata, activity
 * checks and conversion reporting all ask the model for the active test whose DefinitionHash
 * equals this listener's definition type id.
 */
namespace VelviNia.AbTesting.Handling
{
    using System;
    using VelviNia.AbTesting.Models;

    public abstract class AbTestListener<T> : IAbTestListener
        where T : AbTestMetaData
    {
        protected readonly IAbTestModel abTestModel;

        protected readonly IAbTestDefinition definition;

        protected AbTestListener(IAbTestModel abTestModel, IAbTestDefinition definition)
        {
            this.abTestModel = abTestModel;
            this.definition = definition;

            // AbTestModel forwards this to the registry, which throws if a listener with the same
            // definition type id is already registered, so each definition can have only one
            // listener.
            abTestModel.RegisterAbTestResponder(this);
        }

        public IAbTestDefinition GetAbTestDefinition()
        {
            return definition;
        }

        public abstract void TestReceived(AbTest abTest);

        public abstract void TestEnded(AbTest abTest);

        public T GetMetaData()
        {
            var abTest = abTestModel.GetTestForResponder(this);
            
            // Null means no active test matches this listener, for example before activation or
            // after deactivation.
            if (abTest == null)
            {
                return null;
            }

            var metaDataHashtable = abTest.Group.MetaData;
            // The group's config hashtable is converted into the metadata type T.
            return JsonSerializer.HashtableToObject<T>(metaDataHashtable);
        }

        public bool IsTestActive()
        {
            return abTestModel.GetTestForResponder(this) != null;
        }

        public void ReportTestConversionEvent()
        {
            var test = abTestModel.GetTestForResponder(this);
            if (test == null)
            {
                // Conversions can be reported only while a matching test is active; callers can
                // check IsTestActive first to avoid this exception.
                throw new Exception("Trying to report conversion for an Ab Test that is not active");
            }
            abTestModel.ReportTestConversionEvent(test, this);
        }
    }
}
