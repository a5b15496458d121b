/*
 * Extends the map feature provider: creates a level accomplishment, claims a list of item rewards
 * as a coroutine, and formats notification text from a TimeSpan.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using VelviNia.FeatureManager.DataClasses;
using VelviNia.MapFeature;

public interface ITreasureHuntProvider : IMapFeatureProvider
{
    ILevelAccomplishment NewLevelAccomplishment();
    IEnumerator ClaimReward(List<ItemAmount> rewards);
    string GetNotificationText(TimeSpan timeSpan, ActivatedFeatureInstanceData instanceData);
}
