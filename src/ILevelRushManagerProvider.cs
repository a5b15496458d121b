/*
 * Host hooks for the level rush feature: coroutine views for start, with an isReminder flag, and
 * for end, plus spawning and clearing presents, claiming rewards, level number conversion, and
 * notification text built from a TimeSpan and a feature instance.
 */
using System;
using System.Collections;

using VelviNia.FeatureManager.DataClasses;

public interface ILevelRushManagerProvider
{
    int MaxAvailableLevelIndex { get; }

    IEnumerator ShowLevelRushEndedView();
    IEnumerator ShowLevelRushStartedView(bool isReminder);

    void ShowPresentInfoView(int rewardIndex);
    void DestroyAllPresents();
    IEnumerator ClaimReward(LevelRushConfig.Reward reward);
    LevelRushPresent SpawnPresent(LevelRushConfig.Reward reward);
    int GetHumanNumberFromLevelIndex(int levelIndex);
    string GetTextForNotification(TimeSpan timeSpan, ActivatedFeatureInstanceData instanceData);
}
