/*
 * Holds a serialized banner label and exposes it read-only to other code.
 */
using UnityEngine;

public class BoosterResolveBanner : MonoBehaviour
{
    [SerializeField]
    private UILabel bannerLabel;

    public UILabel BannerLabel
    {
        get { return this.bannerLabel; }
    }
}
