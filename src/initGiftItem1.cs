using System.Collections.Generic;

public class initGiftItem1
{
	/// <summary>
	/// Pays the items of a gift, when isTrue, through mc.setPrefs, which saves and shows them.
	/// </summary>
	public static void getItems(Dictionary<int, int> typecounts, bool isTrue)
	{
		if (!isTrue)
		{
			return;
		}
		foreach (KeyValuePair<int, int> item in typecounts)
		{
			if (item.Key == 1)
			{
				SingletonManager<mc>.Instance.setPrefs("spirit", Base.currentSpirit + item.Value);
			}
			else if (item.Key == 2)
			{
				SingletonManager<mc>.Instance.setPrefs("revivemoney", Base.currentReverseMoney + item.Value);
			}
		}
	}
}
