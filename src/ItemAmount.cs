using System;

/// <summary>
/// An amount of one inventory item, as rewards list them.
/// </summary>
[Serializable]
public class ItemAmount
{
    [JsonSerializable("ItemId", null)]
    public int ItemId { get; set; }

    [JsonSerializable("Amount", null)]
    public int Amount { get; set; }
}
