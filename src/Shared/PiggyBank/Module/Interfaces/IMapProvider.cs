/*
 * Gives the piggy bank module map access: the map view, curves for camera focus and item drops,
 * the dot indicator prefab, lookup of a dot index from a human number, and the drop sound.
 */
using UnityEngine;

namespace Shared.PiggyBank.Module.Interfaces
{
    public interface IMapProvider
    {
        MapViewBase FindMapView();
        AnimationCurve CameraFocusCurve();
        AnimationCurve ItemDropCurve();
        AnimationCurve ItemDropScaleCurve();
        GameObject GetLevelDotIndicatorPrefab();
        int GetDotIndexFromHumanNumber(int humanNumber);
        void PlayDropGameObjectSound();
    }
}
