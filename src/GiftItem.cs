using System.Collections.Generic;

/// <summary>
/// The items of one gift: count by type, numbered as the ad rewards are (1 spirit, 2 revive money).
/// </summary>
public class GiftItem
{
	public Dictionary<int, int> _typecounts = new Dictionary<int, int>();
}
