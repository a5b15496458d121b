using VelviNia.AbTesting.Models;

namespace VelviNia.AbTesting.Analytics
{
    /// <summary>
    /// Analytic reports for ABTest based on the different messages that can be received.
    /// </summary>
    public interface IAnalyticsReporter
    {
        void ReportAbTestReceived(AbTest abTest);
        void ReportAbTestActivated(AbTest abTest);
        void ReportAbTestDeactivated(AbTest abTest);
        /// <summary>
        /// Separate from ReportAbTestDeactivated, for tests ended because they are no longer
        /// supported.
        /// </summary>
        void ReportAbTestDeactivatedNoLongerSupported(AbTest abTest);
        void ReportAbTestConversion(AbTest abTest, string conversionDescription);
        void ReportClientErrorEvent(ClientErrorEvent clientErrorEvent);
        /// <summary>
        /// Server tests get their own report, apart from client AbTest reports.
        /// </summary>
        void ReportAbServerTestReceived(AbServerTest abServerTest);
    }
}
