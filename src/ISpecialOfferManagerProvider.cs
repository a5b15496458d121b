/*
 * Host services for special offers: logging coins spent, granting and animating offer items from
 * metadata, listing available asset bundles by string key, and pulling extra prefabs out of a
 * loaded bundle for a fetch id.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using VelviNia.SynetroCloud.AssetBundles;

public interface ISpecialOfferManagerProvider
{
    void LogCoinsUsed(int amount, string product, object extraData = null);
    void GiveItemsToPlayer(SpecialOfferMetaData meta);
    IEnumerator AnimateItemsToPlayer(SpecialOfferMetaData meta);
    Dictionary<string, AssetBundleInfo> GetAvailableAssetBundles();
    List<GameObject> ExtractAndStoreAdditionalOfferPrefabs(string fetchId, AssetBundle assetBundle);
}
