using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

public class Base : SingletonManager<Base>
{
	public enum gameType { RUSH = 1 }

	public static int gametype = 0;
	public static bool isInifiteRevive = false;
	public static bool isNoAds = false;
	public static int showADCount = 0;

	//玩家的货币
	public static int currentCoin = 0;
	public static int currentSpirit = 0;
	public static int currentReverseMoney = 0;
	public static string currentName = string.Empty;

	//登录奖励
	public static int rewardGot = 0;
	public static int loginDays = 0;
	public static string lastrewards = string.Empty;

	//关卡的平台
	public List<GameObject> platforms = new List<GameObject>();

	private void Start()
	{
		currentReverseMoney = PlayerPrefs.GetInt("revivemoney", 0);
		currentSpirit = PlayerPrefs.GetInt("currentSpirit", 0);
		currentName = PlayerPrefs.GetString("currentName", string.Empty);
		rewardGot = PlayerPrefs.GetInt("rewardGot", 0);
		lastrewards = PlayerPrefs.GetString("lastrewards", string.Empty);
		loginDays = PlayerPrefs.GetInt("loginDays", 0);

		// The first start of each calendar day counts one more login day.
		string today = DateTime.Today.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);
		if (PlayerPrefs.GetString("lastLoginDay", string.Empty) != today)
		{
			loginDays++;
			PlayerPrefs.SetInt("loginDays", loginDays);
			PlayerPrefs.SetString("lastLoginDay", today);
		}

		// lastrewards is Y#M#D#minute#second; a reward taken on an earlier day may be taken again.
		string[] last = lastrewards.Split('#');
		if (last.Length > 2 && new DateTime(int.Parse(last[0]), int.Parse(last[1]), int.Parse(last[2])) < DateTime.Today)
		{
			rewardGot = 0;
		}

		// UI.OpenRewardBox steps through the login reward only while its panel is shown.
		if (rewardGot == 0)
		{
			UI.Instance.loginReward.SetActive(true);
		}
	}

	public void StartGame()
	{
		mc.stat = mc.userstat.PLAYING;
		UI.Instance.gameScence.SetActive(true);
	}
}
