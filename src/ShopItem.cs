using System;

/// <summary>
/// A pack sold in the shop, by its product identifier in the app store.
/// </summary>
[Serializable]
public class ShopItem
{
	public string FullIAPIdentifier;
}
