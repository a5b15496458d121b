using SynetroAnalytics;

/// <summary>
/// A client-side error reported to analytics: its name, the stack trace where it was seen, a
/// message and six context strings (null ones are left out).
/// </summary>
[Event("clientError", true)]
public class ClientErrorEvent
{
    public ClientErrorEvent(string errorName, string stackTrace, string message, string context1, string context2,
        string context3, string context4, string context5, string context6)
    {
        ErrorName = errorName;
        StackTrace = stackTrace;
        Message = message;
        Context1 = context1;
        Context2 = context2;
        Context3 = context3;
        Context4 = context4;
        Context5 = context5;
        Context6 = context6;
    }

    public RequiredParam<string> ErrorName { get; set; }

    public OptionalParam<string> StackTrace { get; set; }

    public OptionalParam<string> Message { get; set; }

    public OptionalParam<string> Context1 { get; set; }

    public OptionalParam<string> Context2 { get; set; }

    public OptionalParam<string> Context3 { get; set; }

    public OptionalParam<string> Context4 { get; set; }

    public OptionalParam<string> Context5 { get; set; }

    public OptionalParam<string> Context6 { get; set; }
}
