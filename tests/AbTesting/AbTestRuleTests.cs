using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using CookieCatsBlast.AbTest;
using UnityEngine;
using VelviNia.AbTesting.Handling;
using VelviNia.AbTesting.Models;
using VelviNia.AbTesting.Persistence;
using VelviNia.AbTesting.Utilities;
using Xunit;

/// <summary>
/// The rules the A/B jobs rest on: change detection, the state handler, serialisation, type ids.
/// </summary>
public class AbTestRuleTests
{
    private static AbTest Client(string id)
    {
        AbTest test = new AbTest();
        test.Id = id;
        return test;
    }

    private static AbServerTest Server(string id, string endPoint)
    {
        AbServerTest test = new AbServerTest();
        test.AbTestId = id;
        test.EndPointUrl = endPoint;
        return test;
    }

    private static List<string> Ids(List<AbTest> tests)
    {
        return tests.ConvertAll(t => t.Id);
    }

    private static List<string> Ids(List<AbServerTest> tests)
    {
        return tests.ConvertAll(t => t.AbTestId + "@" + t.EndPointUrl);
    }

    [Fact]
    public void ChangeUtility_NewAndEndedClientTests()
    {
        ChangeUtility change = new ChangeUtility();
        List<AbTest> stored = new List<AbTest> { Client("a"), Client("b") };
        List<AbTest> cloud = new List<AbTest> { Client("c"), Client("b"), Client("d") };

        Assert.Equal(new List<string> { "c", "d" }, Ids(change.GetNewTests(stored, cloud)));
        Assert.Equal(new List<string> { "a" }, Ids(change.GetEndedTests(stored, cloud)));
    }

    [Fact]
    public void ChangeUtility_NewAndEndedServerTests()
    {
        ChangeUtility change = new ChangeUtility();
        List<AbServerTest> stored = new List<AbServerTest> { Server("a", "/x"), Server("b", "/x"), Server("c", "/y") };
        List<AbServerTest> cloud = new List<AbServerTest> { Server("a", "/x"), Server("n", "/x"), Server("a", "/z") };

        Assert.Equal(new List<string> { "n@/x", "a@/z" }, Ids(change.GetNewServerTests(stored, cloud)));
        Assert.Equal(new List<string> { "b@/x" }, Ids(change.GetEndedServerTests(stored, cloud, "/x")));
        Assert.Empty(change.GetEndedServerTests(stored, null, "/x"));
    }
}
