/*
 * Maps a cloud user to a dot index and builds notification text from a TimeSpan.
 */
using System;

using VelviNia.FeatureManager.DataClasses;

public interface ISocialChallengeProvider
{
    int GetDotIndexForCloudUser(CloudUser cloudUser);

    string GetTextForNotification(TimeSpan timeSpan, ActivatedFeatureInstanceData instanceData);
}
