using System.Collections.Generic;

/// <summary>
/// The 7-day sign-in gifts: days 1-7 at 0-6, the loop gift after a full week at 7.
/// </summary>
public class Activity7dayConfig
{
	public static Activity7dayConfig instance = new Activity7dayConfig();

	public List<GiftItem> _7dayConfig = new List<GiftItem>();

	public Activity7dayConfig()
	{
		ConfigData data = new ConfigData("7day");
		for (int row = 1; row <= 8; row++)
		{
			GiftItem gift = new GiftItem();
			gift._typecounts[1] = data.getInt(row, "spirit");
			gift._typecounts[2] = data.getInt(row, "revive");
			_7dayConfig.Add(gift);
		}
	}
}
