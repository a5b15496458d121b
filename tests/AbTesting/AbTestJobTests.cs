using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using CookieCatsBlast.AbTest;
using Fibers;
using UnityEngine;
using VelviNia.AbTesting.Models;
using VelviNia.AbTesting.Persistence;
using VelviNia.AbTesting.Utilities;
using VelviNia.Foundation;
using Xunit;

/// <summary>
/// The A/B-testing module as the game's start (Boot) joins it, answered by the cloud
/// stand-in from a data file.
/// </summary>
[Collection("Engine")]
public class AbTestJobTests : IDisposable
{
    private const string ScheduledFeatures = "/game/v2/scheduled-features/get";
    private const string AssetBundles = "/game/v1/asset-bundles/get";
    private const string Support = "/game/v1/user-support-conversations/submit";

    private static readonly string BundlesHash = new StoreBundlesDefinition(new MetaDataDefinitionGenerator()).GetTypeId();

    private readonly string folder = Path.Combine(Path.GetTempPath(), "abtest-" + Guid.NewGuid().ToString("N"));

    public AbTestJobTests()
    {
        Directory.CreateDirectory(folder);
        EngineLoop.Reset();
        EngineLoop.SettingsFolder = folder;
        CloudClient.DataFile = Path.Combine(folder, "cloud.json");
    }

    public void Dispose()
    {
        Directory.Delete(folder, true);
    }

    private static Hashtable Test(string id, string hash, bool control, bool enabled = true, int version = 1)
    {
        Hashtable group = new Hashtable { { "_id", "group-" + id }, { "control", control }, { "config", new Hashtable { { "StoreBundlesEnabled", enabled } } } };
        return new Hashtable { { "_id", id }, { "publishId", "publish-" + id }, { "definitionVersion", version }, { "definitionHash", hash }, { "group", group } };
    }

    private static void WriteCloud(ArrayList tests, Hashtable serverTests = null)
    {
        Hashtable file = new Hashtable { { "tests", tests }, { "serverTests", serverTests ?? new Hashtable() } };
        File.WriteAllText(CloudClient.DataFile, file.toJson());
    }

    private static AnalyticsCollector Start()
    {
        new GameObject("Boot").AddComponent<Boot>();
        EngineLoop.Frame(0.1f);
        EngineLoop.Frame(0.1f);
        return ManagerRepository.Get<AnalyticsCollector>();
    }

    private AnalyticsCollector Restart()
    {
        EngineLoop.Reset();
        EngineLoop.SettingsFolder = folder;
        return Start();
    }

    private static void Foreground()
    {
        ManagerRepository.Get<ApplicationLifeCycleEvents>().RaiseApplicationWillEnterForeground();
        EngineLoop.Frame(0.1f);
    }

    /// <summary>
    /// Each event as "name id [reason]", the id being the test's or, for client errors, the error's.
    /// </summary>
    private static List<string> Log(AnalyticsCollector analytics)
    {
        List<string> log = new List<string>();
        foreach (AnalyticsCollector.LoggedEvent e in analytics.Events)
        {
            object id, reason;
            e.Parameters.TryGetValue("abTestInstanceId", out id);
            e.Parameters.TryGetValue("deactivationReason", out reason);
            log.Add((e.Name + " " + (id ?? e.Parameters["errorName"]) + " " + reason).Trim());
        }
        return log;
    }

    private static ArrayList Send(string endPoint)
    {
        CloudClient cloud = ManagerRepository.Get<CloudClient>();
        Fiber fiber = new Fiber(FiberBucket.Manual);
        fiber.Start(cloud.Request(endPoint, new Cloud.Response()));
        while (fiber.Step())
        {
        }
        return (ArrayList)cloud.LastRequestMetaData["abTests"];
    }

    [Fact]
    public void RefreshAtBootAndOnForeground()
    {
        new PersistableStateHandler().AddActivatedAbTest(JsonSerializer.HashtableToObject<AbTest>(Test("old", BundlesHash, false, true, 2)));
        WriteCloud(new ArrayList { Test("control", BundlesHash, true), Test("bundles", BundlesHash, false), Test("unknown", "0123", false), Test("bundles", BundlesHash, false) });

        AnalyticsCollector analytics = Start();

        Assert.Equal(new List<string>
        {
            "abTestDeactivated old unsupportedOnClient",
            "clientError ReceivedDuplicateAbTestFromServer",
            "abTestReceived control", "abTestActivated control",
            "abTestReceived bundles", "abTestActivated bundles",
            "abTestReceived unknown", "clientError TestReceivedForNonSupportedResponder"
        }, Log(analytics));

        WriteCloud(new ArrayList { Test("bundles", BundlesHash, false), Test("unknown", "0123", false) });
        analytics.Events.Clear();
        Foreground();

        Assert.Equal(new List<string> { "clientError TestReceivedForNonSupportedResponder", "abTestDeactivated control endedByServer" }, Log(analytics));
    }

    [Fact]
    public void ResponderActivatesReadsMetaDataConvertsAndDeactivates()
    {
        WriteCloud(new ArrayList { Test("bundles", BundlesHash, false) });
        AnalyticsCollector analytics = Start();
        StoreBundlesListener listener = ManagerRepository.Get<StoreBundlesSystem>().Listener;

        Assert.True(listener.IsTestActive());
        Assert.True(listener.GetMetaData().StoreBundlesEnabled);
        listener.ReportTestConversionEvent();
        AnalyticsCollector.LoggedEvent conversion = analytics.Events[analytics.Events.Count - 1];
        Assert.Equal("abTestConversion", conversion.Name);
        Assert.Equal(listener.GetAbTestDefinition().GetConversionDescription(), conversion.Parameters["abTestConversionDescription"]);

        WriteCloud(new ArrayList());
        Foreground();

        Assert.Equal("abTestDeactivated bundles endedByServer", Log(analytics)[Log(analytics).Count - 1]);
        Assert.False(listener.IsTestActive());
        Assert.Null(listener.GetMetaData());
    }

    [Fact]
    public void ServerTestsStoredPerEndPointAndSentBack()
    {
        Hashtable serverTest = new Hashtable { { "testId", "halloween" }, { "groupId", "early" }, { "publishId", "publish-h" }, { "scheduledFeature", "halloween" } };
        WriteCloud(new ArrayList { Test("bundles", BundlesHash, false) }, new Hashtable { { ScheduledFeatures, new ArrayList { serverTest } } });
        AnalyticsCollector analytics = Start();

        Send(ScheduledFeatures);

        AnalyticsCollector.LoggedEvent received = analytics.Events[analytics.Events.Count - 1];
        Assert.Equal("abTestReceived", received.Name);
        Assert.Equal("server", received.Parameters["abTestType"]);
        Assert.Equal("halloween", received.Parameters["scheduledFeatureId"]);
        Assert.Equal("halloween", ((Hashtable)Send(ScheduledFeatures)[0])["testId"]);
        Assert.Empty(Send(AssetBundles));
        ArrayList all = Send(Support);
        Assert.Equal(new[] { "bundles", "halloween" }, new[] { ((Hashtable)all[0])["testId"], ((Hashtable)all[1])["testId"] });

        WriteCloud(new ArrayList { Test("bundles", BundlesHash, false) });
        Send(ScheduledFeatures);
        Assert.NotEmpty(Send(ScheduledFeatures));

        WriteCloud(new ArrayList { Test("bundles", BundlesHash, false) }, new Hashtable { { ScheduledFeatures, new ArrayList() } });
        Send(ScheduledFeatures);
        Assert.Empty(Send(ScheduledFeatures));
    }

    [Fact]
    public void StoreBundlesTypeIdAndMoreOffersClick()
    {
        string expected = Sha256("1Store Bundles" + new MetaDataDefinitionGenerator().GetDefinition<StoreBundlesMetaData>());
        WriteCloud(new ArrayList { Test("bundles", expected, false) });
        AnalyticsCollector analytics = Start();
        StoreBundlesSystem system = ManagerRepository.Get<StoreBundlesSystem>();

        Assert.Equal(expected, system.Listener.GetAbTestDefinition().GetTypeId());
        Assert.True(system.Listener.IsTestActive());
        system.Analytics.LogMoreOffersButtonClicked();

        Assert.Equal("moreOffersButtonClicked bundles", Log(analytics)[Log(analytics).Count - 1]);
    }

    [Fact]
    public void StatePersistsAndIsReadBack()
    {
        WriteCloud(new ArrayList { Test("control", BundlesHash, true), Test("bundles", BundlesHash, false), Test("unknown", "0123", false) });
        Start();

        AnalyticsCollector analytics = Restart();

        Assert.Equal(new List<string> { "clientError TestReceivedForNonSupportedResponder" }, Log(analytics));
        Assert.True(ManagerRepository.Get<StoreBundlesSystem>().Listener.IsTestActive());
    }

    private static string Sha256(string text)
    {
        byte[] hash = System.Security.Cryptography.SHA256.HashData(System.Text.Encoding.UTF8.GetBytes(text));
        return Convert.ToHexString(hash).ToLowerInvariant();
    }
}
