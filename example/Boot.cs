/*
 * Wires the host into the game's start: Start hands the cloud data path to CloudClient, subscribes
 * console printers to sounds, analytics events and cloud response metadata, creates the Boot
 * object and runs one frame. The analytics and cloud managers are fetched from ManagerRepository
 * only after the Boot object has been added. The commands read or poke the A/B-testing pieces, and
 * request drives a cloud call to its end on the spot.
 */
using System;
using System.Collections.Generic;
using CookieCatsBlast.AbTest;
using Fibers;
using UnityEngine;
using VelviNia.AbTesting.Persistence;
using VelviNia.Foundation;

/// <summary>
/// The host's part of the game's start and the A/B-testing commands. Prints each analytics event
/// as it is logged, each sound as it starts and each cloud response's metadata.
/// </summary>
public static partial class Host {
    public static void Start(string cloudData) {
        CloudClient.DataFile = cloudData;
        // The delay shows only when positive: clip pop with delay 0.5 prints "sound: pop (in 0.5
        // s)", and with delay 0 just "sound: pop".
        AudioDevice.SoundPlayed += (clip, delay) => Console.WriteLine("sound: " + clip + (delay > 0f ? " (in " + delay + " s)" : ""));
        new GameObject("Boot").AddComponent<Boot>();
        ManagerRepository.Get<AnalyticsCollector>().EventLogged += PrintEvent;
        ManagerRepository.Get<CloudClient>().ResponseMetaDataReceived += (metaData, endPoint) =>
            Console.WriteLine("cloud: response from " + endPoint + ", metadata " + metaData.toJson());
        Frames(1);
    }

    /// <summary>
    /// Each parameter becomes key=value on one line: null prints as null, only the text before the
    /// first newline is kept and trimmed, and anything over 60 characters is cut to 60 plus "...",
    /// so a 75-character value shows its first 60.
    /// </summary>
    private static void PrintEvent(AnalyticsCollector.LoggedEvent logged) {
        var parameters = new List<string>();
        foreach (KeyValuePair<string, object> parameter in logged.Parameters) {
            string value = parameter.Value == null ? "null" : Convert.ToString(parameter.Value);
            value = value.Split('\n')[0].Trim();
            parameters.Add(parameter.Key + "=" + (value.Length > 60 ? value.Substring(0, 60) + "..." : value));
        }
        Console.WriteLine("analytics: " + logged.Name + " " + string.Join(" ", parameters.ToArray()));
    }

    [Command("foreground", "the app comes back to the foreground (A/B refresh), then runs a frame")]
    private static void Foreground(string[] args) {
        ManagerRepository.Get<ApplicationLifeCycleEvents>().RaiseApplicationWillEnterForeground();
        Frames(1);
    }

    [Command("bundles", "prints the store-bundles test: its type id, whether it is active, its metadata")]
    private static void Bundles(string[] args) {
        StoreBundlesListener listener = ManagerRepository.Get<StoreBundlesSystem>().Listener;
        StoreBundlesMetaData metaData = listener.GetMetaData();
        Console.WriteLine("store bundles: type id " + listener.GetAbTestDefinition().GetTypeId() + ", active " + listener.IsTestActive()
            + ", StoreBundlesEnabled " + (metaData != null ? metaData.StoreBundlesEnabled.ToString() : "(no metadata)"));
    }

    [Command("convert", "reports a conversion of the active store-bundles test")]
    private static void ConvertCommand(string[] args) {
        ManagerRepository.Get<StoreBundlesSystem>().Listener.ReportTestConversionEvent();
    }

    [Command("request", "request <endpoint path>: sends a cloud request and prints the metadata it carried")]
    private static void Request(string[] args) {
        CloudClient cloud = ManagerRepository.Get<CloudClient>();
        // A Manual-bucket fiber is stepped in a tight loop until Step returns false, so the
        // request has finished before LastRequestMetaData is read, and no engine frame runs in
        // between.
        Fiber fiber = new Fiber(FiberBucket.Manual);
        fiber.Start(cloud.Request(args[0], new Cloud.Response()));
        while (fiber.Step()) {
        }
        Console.WriteLine("cloud: request to " + args[0] + " carried " + cloud.LastRequestMetaData.toJson());
    }

    [Command("abstate", "prints the persisted A/B state")]
    private static void AbState(string[] args) {
        // With nothing saved, the "" default prints (none); otherwise the stored JSON is parsed
        // and pretty-printed.
        string saved = PlayerPrefs.GetString(PersistableStateHandler.SETTINGS_KEY, "");
        Console.WriteLine(saved == "" ? "(none)" : saved.hashtableFromJson().toPrettyJson());
    }
}
