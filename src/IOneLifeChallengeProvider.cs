/*
 * Extends the map feature provider with coroutines for claiming rewards and showing the level
 * result, and with notification text built from a TimeSpan.
 */
using System;
using System.Collections;

using VelviNia.FeatureManager.DataClasses;
using VelviNia.MapFeature;

public interface IOneLifeChallengeProvider : IMapFeatureProvider
{
    IEnumerator ClaimReward();
    IEnumerator ShowLevelResultView();
    string GetNotificationText(TimeSpan timeSpan, ActivatedFeatureInstanceData instanceData);
}
