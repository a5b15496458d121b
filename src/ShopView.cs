/// <summary>
/// The classic shop: the coin packs.
/// </summary>
public class ShopView : ShopViewBase
{
}
