/*
 * Drives the game's scenes through xUnit. The constructor wipes the scene, saved preferences, the
 * two ad flags and the network state, and sends console output to a buffer. Each test then calls
 * Start to build the scene and acts through Program.Do or direct UI calls. Results are read from
 * widget texts and activity, from PlayerPrefs and Base fields, and from the captured console
 * lines. The state involved is static and the console is global, so the assembly turns off
 * parallel running.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts a fresh scene of play/ on an empty phone, and reads what the scripts printed.
public class GameTests
{
	/// <summary>
	/// Collects everything the scripts and stubs print; tests that assert on prints call Printed
	/// first to drop earlier output.
	/// </summary>
	StringWriter output = new StringWriter();
	/// <summary>
	/// Set by Start, so it stays null in a test that never calls it.
	/// </summary>
	UI ui;

	/// <summary>
	/// xUnit makes a new instance for each test, so this reset runs before every one; DeleteAll
	/// also rewrites the preferences file, so no saved value carries over.
	/// </summary>
	public GameTests()
	{
		SceneHost.Clear();
		PlayerPrefs.DeleteAll();
		Base.isNoAds = Base.isInifiteRevive = false;
		Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		// Redirected before any scene is built, so start-up prints are captured as well.
		Console.SetOut(output);
	}

	/// <summary>
	/// Tests that preset PlayerPrefs do so before this call, because the asserts after it check
	/// what the scripts read at start-up.
	/// </summary>
	void Start()
	{
		SceneBuilder.Build();
		ui = UI.Instance;
	}

	static string Text(GameObject g)
	{
		return g.GetComponent<Text>().text;
	}

	/// <summary>
	/// Returns the buffer and empties it, so each call sees only what was printed since the
	/// previous one.
	/// </summary>
	string Printed()
	{
		string text = output.ToString();
		output.GetStringBuilder().Clear();
		return text;
	}

	[Fact]
	public void StartUpAppliesSavedSoundAndRequestsAdsAndTheBannerOnce()
	{
		// The private static banner flag is set back to false by reflection because the
		// constructor does not reset it; the second Start below must then print no banner request.
		typeof(UI).GetField("_bannerAdsLoaded", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
		PlayerPrefs.SetInt("soundsOn", 0);
		Start();
		Assert.Equal(0f, AudioListener.volume);
		Assert.Equal(0f, ui.GetComponent<CanvasScaler>().matchWidthOrHeight);
		Assert.Contains("rewarded video requested", Printed());
		// Printed above already drained the first start's output, so the check after this rebuild
		// covers only the second start.
		SceneHost.Clear();
		Start();
		Assert.DoesNotContain("banner", Printed());
	}

	[Fact]
	public void ProgressBarFollowsThePlatformAndLiftsTheBalloonPast70Percent()
	{
		Start();
		mc player = SingletonManager<mc>.Instance;
		// Platform 5 must give a half-filled bar and half red, with the balloon animator still
		// off; platform 8 must pass the 70 percent point and turn the animator on.
		player.currentPlayformId = 5;
		SceneHost.Frame();
		Assert.Equal(0.5f, player.progression.fillAmount, 3);
		Assert.Equal(0.5f, player.progression.color.r, 3);
		Assert.False(ui.blimAnimator.enabled);
		player.currentPlayformId = 8;
		SceneHost.Frame();
		Assert.True(ui.blimAnimator.enabled);
	}

	[Fact]
	public void GamePlayStartsTheRunAndShowMainMenuReturns()
	{
		Start();
		Program.Do("GamePlay");
		Assert.False(ui.MM.activeSelf);
		Assert.True(ui.InfoBox.activeSelf);
		Assert.True(ui.gameScence.activeSelf);
		Assert.Equal(mc.userstat.PLAYING, mc.stat);
		// Play must hide the stage label, and showMainMenu must return to the main scene with the
		// index button hidden.
		Program.Do("Play");
		Assert.False(ui.stageText.activeSelf);
		Program.Do("showMainMenu");
		Assert.True(ui.mainScence.activeSelf);
		Assert.False(ui.indexButton.activeSelf);
	}

	[Fact]
	public void SettingsOpenWithSavedStatesAndTogglesPersist()
	{
		Start();
		Program.Do("OpenSettingBox");
		Assert.Equal("Settings", Text(ui.settingTitle));
		// With no saved key, vibration must show as on; one sound click saves 0, mutes the
		// listener and swaps the sprite to soundoff.
		Assert.Equal("vibrateon", ui.vibrateButton.GetComponent<Image>().sprite.name);
		Program.Do("SoundsClicked");
		Assert.Equal(0, PlayerPrefs.GetInt("soundsOn"));
		Assert.Equal(0f, AudioListener.volume);
		Assert.Equal("soundoff", ui.soundButton.GetComponent<Image>().sprite.name);
		// Two clicks turn vibration off and back on, ending at 1, and turning it on must print a
		// vibrate call.
		Program.Do("VibrateClicked");
		Program.Do("VibrateClicked");
		Assert.Equal(1, PlayerPrefs.GetInt("vibrateOn"));
		Assert.Contains("[Handheld] Vibrate", Printed());
		Program.Do("SettingsClicked");
		Assert.False(ui.shopButton.activeSelf);
		Program.Do("CloseSettingBox");
		Assert.False(ui.settingBox.activeSelf);
		Assert.True(ui.mainScence.activeSelf);
	}

	[Fact]
	public void ReviveCostsOneThenTwoAndLowersTheMoney()
	{
		Start();
		Program.Do("GamePlay");
		// Three revive coins: the guide at 0.5 must read 50% and cost x1, reviving must leave 2
		// coins, and the next revive prompt must cost x2.
		SingletonManager<mc>.Instance.setPrefs("revivemoney", 3);
		Program.Do("ShowReviveGuild 0.5");
		Assert.Equal("50%", Text(ui.reviveGuid.transform.Find("percent").gameObject));
		Assert.Equal("x1", Text(ui.reviveGuid.transform.Find("cost").gameObject));
		Program.Do("Revive");
		Assert.Equal(2, PlayerPrefs.GetInt("revivemoney"));
		Assert.Equal(mc.userstat.PLAYING, mc.stat);
		Assert.False(ui.reviveGuid.activeSelf);
		Program.Do("ShowRevive 0.9");
		Assert.Equal("x2", Text(GameObject.Find("moneyCount").transform.Find("Text").gameObject));
	}

	[Fact]
	public void ReviveShortOfMoneyOpensTheGiftShopAndInfiniteReviveIsFree()
	{
		Start();
		// One revive already counted makes the next cost x2, more than the single coin, so Revive
		// must keep the coin and open the gift shop on page 2; with infinite revive set, Revive
		// must spend no coin yet still raise ReviveCount to 2.
		PlayerPrefs.SetInt("ReviveCount", 1);
		SingletonManager<mc>.Instance.setPrefs("revivemoney", 1);
		Program.Do("ShowRevive 0.9");
		Program.Do("Revive");
		Assert.Equal(1, Base.currentReverseMoney);
		Assert.True(ui._giftShop.gameObject.activeSelf);
		Assert.True(ui._giftShop.transform.Find("2").gameObject.activeSelf);
		Assert.False(ui._giftShop.transform.Find("1").gameObject.activeSelf);
		Base.isInifiteRevive = true;
		Program.Do("Revive");
		Assert.Equal(1, Base.currentReverseMoney);
		Assert.Equal(2, PlayerPrefs.GetInt("ReviveCount"));
	}

	[Fact]
	public void LeaderboardComingSoonAndRateUsReachThePlatform()
	{
		Start();
		// Each call must reach a platform stub, which prints it; the rating link is built from
		// Application.identifier.
		Program.Do("ShowGC");
		Program.Do("ShopClicked");
		Program.Do("StartRateUs");
		string printed = Printed();
		Assert.Contains("[Social] ShowLeaderboardUI", printed);
		Assert.Contains("skinsComingSoon plays Base Layer.comingSoon", printed);
		Assert.Contains("OpenURL market://details?id=" + Application.identifier, printed);
	}

	[Fact]
	public void CurrencyLabelsShowTheValuesAndMaxAtTheSpiritCeiling()
	{
		Start();
		// 29 is under the spirit ceiling, so the remaining-time label must stay empty; at 30 it
		// must read MAX.
		Base.currentCoin = 7;
		Base.currentReverseMoney = 4;
		Base.currentSpirit = 29;
		Program.Do("updateDataCurrency");
		Assert.Equal("29", Text(ui.spiritCount));
		Assert.Equal(string.Empty, Text(ui.spiritRemainTime));
		Assert.Equal("7", Text(ui.coinCount));
		Assert.Equal("4", Text(ui.ReviveCount));
		Base.currentSpirit = 30;
		Program.Do("updateDataSpirit");
		Assert.Equal("MAX", Text(ui.spiritRemainTime));
	}

	[Fact]
	public void MessageBoxesShowTextsAndCallBackOnce()
	{
		Start();
		int closed = 0, yes = 0;
		// The close callback must run only once even though CloseMessageBox is called twice.
		ui.MessageBox("text", "title", () => closed++);
		Assert.True(ui.messagebox.activeSelf);
		Assert.Equal("title", Text(ui.messageTitle));
		ui.CloseMessageBox();
		ui.CloseMessageBox();
		Assert.Equal(1, closed);
		// Icon 9 must still show the icon0 sprite; after Yes closes the box, clicking No must not
		// run the yes callback a second time.
		ui.MessageBoxYes_No("sure?", string.Empty, () => yes++, null, 9);
		Assert.Equal("icon0", ui.messageICON.GetComponent<Image>().sprite.name);
		Assert.Equal("Yes", Text(ui.messageYes.transform.GetChild(0).gameObject));
		Program.Do("messagebox/messageYes");
		Program.Do("messagebox/messageNo");
		Assert.Equal(1, yes);
	}

	[Fact]
	public void SkinBoxOpensWithItsTitleAndClosesBackToTheMenu()
	{
		Start();
		Program.Do("OpenSkinBox");
		Assert.True(ui.skinBox.activeSelf);
		Assert.False(ui.mainScence.activeSelf);
		Assert.Equal("Skins", Text(ui.skinsTitle));
		Program.Do("CloseSkinBox");
		Assert.False(ui.skinBox.activeSelf);
		Assert.True(ui.mainScence.activeSelf);
	}

	[Fact]
	public void RewardedVideosPaySpiritAndReviveMoney()
	{
		Start();
		// While online, rewarded video 1 must add 5 spirit and video 2 one revive coin, and the ad
		// box must end closed.
		Program.Do("OpenNOADBox 1");
		Program.Do("OpenNOADBox 2");
		Assert.Equal(5, PlayerPrefs.GetInt("currentSpirit"));
		Assert.Equal(1, PlayerPrefs.GetInt("revivemoney"));
		Assert.False(ui.ADBox.activeSelf);
	}

	[Fact]
	public void AdsPayNothingUnrewardedFailedOrOffline()
	{
		Start();
		Program.Do("GamePlay");
		// Offline: an opened-and-closed video with no reward, a failed video, and further requests
		// must all pay nothing. Going back online and requesting video 2 must also pay nothing
		// here, so both balances end at 0 with the game scene still shown.
		Application.internetReachability = NetworkReachability.NotReachable;
		ui.OpenNOADBox(1);
		ui.onHandleRewardBasedVideoAdOpened(null, EventArgs.Empty);
		ui.onHandleRewardBasedVideoAdClosed(null, EventArgs.Empty);
		ui.OpenNOADBox(2);
		ui.onHandleRewardBasedVideoAdFailed(null, EventArgs.Empty);
		Program.Do("OpenNOADBox 1");
		Assert.True(ui.gameScence.activeSelf);
		Program.Do("CloseNOADBox");
		Program.Do("playInnerAdVideo");
		Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		Program.Do("OpenNOADBox 2");
		Assert.True(ui.gameScence.activeSelf);
		Program.Do("CloseNOADBox");
		Assert.Equal(0, Base.currentSpirit);
		Assert.Equal(0, Base.currentReverseMoney);
	}

	[Fact]
	public void NoAdsSkipsTheInterstitial()
	{
		Start();
		Program.Do("GamePlay");
		Base.isNoAds = true;
		// Printed drains the earlier output, so the check below sees only what type 0 printed with
		// no-ads set.
		Printed();
		Program.Do("OpenNOADBox 0");
		Assert.DoesNotContain("interstitial", Printed());
		Assert.False(ui.ADBox.activeSelf);
		Assert.True(ui.gameScence.activeSelf);
		Base.isNoAds = false;
		Program.Do("OpenNOADBox 0");
		Assert.True(ui.gameScence.activeSelf);
	}

	[Fact]
	public void ShopsOpenWithTheirTypeAndClose()
	{
		Start();
		// Shop type 1 must show only child 1 of the gift shop; the resource shop opened with 2
		// must show child 2 and return to the main scene on close.
		Program.Do("OpenGiftBox 1");
		Assert.Equal("Shop", Text(ui.shopTitle));
		Assert.True(ui._giftShop.transform.Find("1").gameObject.activeInHierarchy);
		Assert.False(ui._giftShop.transform.Find("2").gameObject.activeSelf);
		Program.Do("CloseGiftBox");
		Assert.False(ui._giftShop.gameObject.activeSelf);
		Program.Do("OpenResourceBox 2");
		Assert.True(ui._ResouceShop.transform.Find("2").gameObject.activeInHierarchy);
		Program.Do("CloseRsourceBox");
		Assert.False(ui._ResouceShop.gameObject.activeSelf);
		Assert.True(ui.mainScence.activeSelf);
		Program.Do("OpenADBox");
		Assert.True(ui.ADBox.activeSelf);
		Program.Do("CloseADBox");
		Assert.False(ui.ADBox.activeSelf);
	}

	[Fact]
	public void TestNameTakesTheFirstFilledInputAndSaveKeepsIt()
	{
		Start();
		// The first non-empty name input, Tester, must become the current name; saving stores it
		// and swaps the input for the start text.
		Program.Do("ChangeTestName");
		Assert.Equal("Tester", Base.currentName);
		Program.Do("SaveTestName");
		Assert.Equal("Tester", PlayerPrefs.GetString("currentName"));
		Assert.False(ui.inputname.activeSelf);
		Assert.True(ui.startText.activeSelf);
	}

	/// <summary>
	/// Clicks the login reward box a given number of times, since collecting takes more than one
	/// click.
	/// </summary>
	void ClickRewardBox(int times)
	{
		for (int i = 0; i < times; i++)
		{
			Program.Do("OpenRewardBox");
		}
	}

	[Fact]
	public void LoginRewardPaysTheDaysRowOnceAndCloses()
	{
		// On a fresh phone, four clicks must pay day one's 5 spirit and 1 revive coin, set
		// rewardGot and close the box; four more must pay nothing.
		Start();
		Assert.True(ui.loginReward.activeSelf);
		ClickRewardBox(4);
		Assert.Equal(5, PlayerPrefs.GetInt("currentSpirit"));
		Assert.Equal(1, PlayerPrefs.GetInt("revivemoney"));
		Assert.Equal(1, PlayerPrefs.GetInt("rewardGot"));
		Assert.False(ui.loginReward.activeSelf);
		ClickRewardBox(4);
		Assert.Equal(5, Base.currentSpirit);
	}

	[Fact]
	public void LoginRewardAfterDaySevenReadsRowEightAndCapsSpirit()
	{
		// Eleven saved days plus this start make 12, past day seven, so row eight is paid; 25
		// spirit plus the reward must stop at 30.
		PlayerPrefs.SetInt("loginDays", 11);
		PlayerPrefs.SetInt("currentSpirit", 25);
		Start();
		ClickRewardBox(2);
		Assert.Equal(12, Base.loginDays);
		Assert.Equal(1, Base.currentReverseMoney);
		Assert.Equal(30, Base.currentSpirit);
	}

	[Fact]
	public void BaseCountsANewDayOnceAndOffersTheRewardAgain()
	{
		// Last login and last reward are both yesterday with rewardGot set, so start must count
		// day 4 and clear rewardGot. A second start on the same day must not count again. The
		// reward date is written year#month#day without zero padding.
		DateTime yesterday = DateTime.Today.AddDays(-1);
		PlayerPrefs.SetInt("loginDays", 3);
		PlayerPrefs.SetString("lastLoginDay", yesterday.ToString("yyyy-MM-dd"));
		PlayerPrefs.SetString("lastrewards", yesterday.Year + "#" + yesterday.Month + "#" + yesterday.Day + "#0#0");
		PlayerPrefs.SetInt("rewardGot", 1);
		Start();
		Assert.Equal(4, Base.loginDays);
		Assert.Equal(0, Base.rewardGot);
		Assert.True(ui.loginReward.activeSelf);
		SceneHost.Clear();
		Start();
		Assert.Equal(4, Base.loginDays);
	}

	[Fact]
	public void SevenDayClaimPaysDayOneAndHidesThePanel()
	{
		Start();
		Assert.True(GameObject.Find("7day"));
		// Claiming day one must pay 5 spirit, save SignCount 1 and today's start date, hide the
		// panel, and mark day one's text as taken.
		Program.Do("7day/C/button");
		Assert.Equal(5, Base.currentSpirit);
		Assert.Equal(1, PlayerPrefs.GetInt("SignCount"));
		Assert.Equal(DateTime.Today, Convert.ToDateTime(PlayerPrefs.GetString("SignStartDate"), CultureInfo.InvariantCulture));
		Assert.False(GameObject.Find("7day"));
		Assert.EndsWith("(taken)", Text(ui.transform.Find("Activity").Find("7day").Find("C").Find("1").Find("Content").gameObject));
	}

	/// <summary>
	/// Rebuilds the scene as if signing began daysAgo days back with signCount days claimed; the
	/// date uses the invariant culture, as the claim test reads it back.
	/// </summary>
	void SignedBefore(int daysAgo, int signCount)
	{
		SceneHost.Clear();
		PlayerPrefs.SetString("SignStartDate", DateTime.Today.AddDays(-daysAgo).ToString(CultureInfo.InvariantCulture));
		PlayerPrefs.SetInt("SignCount", signCount);
		Start();
	}

	[Fact]
	public void SevenDayOffersTheDueDayRestartsAfterASkipAndLoopsOnceADay()
	{
		// One day after one claim, day 2 must be offered; three days after one claim a day was
		// skipped, so the target returns to 1 and SignCount to 0.
		SignedBefore(1, 1);
		Assert.EndsWith("(offered)", Text(GameObject.Find("C").transform.Find("2").Find("Content").gameObject));
		SignedBefore(3, 1);
		Assert.Equal(1, Acitivity7DayInit.targetDay);
		Assert.Equal(0, PlayerPrefs.GetInt("SignCount"));
		// Ten days after all seven claims enters the loop, where a claim adds 5 more for 10 in
		// all.
		SignedBefore(10, 7);
		Assert.True(Acitivity7DayInit.loopGet);
		Program.Do("7day/C/button");
		Assert.Equal(10, Base.currentSpirit);
		// Rebuilt on the same day after that loop claim, nothing is due (target -1) and the panel
		// stays hidden; seven days after seven claims must also give -1.
		SignedBefore(10, 7);
		Assert.Equal(-1, Acitivity7DayInit.targetDay);
		Assert.False(GameObject.Find("7day"));
		SignedBefore(7, 7);
		Assert.Equal(-1, Acitivity7DayInit.targetDay);
	}

	[Fact]
	public void LocalizedTextTranslatesSubstitutesCapitalizesAndTints()
	{
		Start();
		// The stage label must come out translated and upper-cased at start.
		Assert.Equal("STAGE 1", Text(ui.stageText));
		GameObject label = new GameObject("label");
		// Kept inactive until the private fields are set by reflection, so that activating it
		// applies them.
		label.SetActive(false);
		label.AddComponent<Text>();
		LocalizedText text = label.AddComponent<LocalizedText>();
		Color red = new Color(1f, 0f, 0f, 1f);
		// The gradient runs red to red, so any random point gives exactly red and the tint can be
		// asserted.
		foreach (KeyValuePair<string, object> field in new Dictionary<string, object> { { "textID", "SHOP" }, { "XXX", string.Empty }, { "randomColor", true }, { "colorRange", new Gradient { from = red, to = red } } })
		{
			typeof(LocalizedText).GetField(field.Key, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(text, field.Value);
		}
		label.SetActive(true);
		Assert.Equal("Shop", label.GetComponent<Text>().text);
		Assert.Equal(red, label.GetComponent<Text>().color);
	}

	[Fact]
	public void AnalyticsInitializesEachProviderOnceAndHandsEveryEventToAllInOrder()
	{
		Assert.Same(AnalyticsUtil.GetInstance(), AnalyticsUtil.GetInstance());
		Printed();
		AnalyticsUtil analytics = new GameObject("analytics").AddComponent<AnalyticsUtil>();
		// Awake is private, so it is invoked through reflection to set up the providers.
		typeof(AnalyticsUtil).GetMethod("Awake", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(analytics, null);
		analytics.LogEvent("level", "stage", 3);
		analytics.LogEvent("shop", new Dictionary<string, object> { { "item", "spirit" } });
		// For each line, one entry per provider in this order, with the end-of-initialize line
		// after the four Initialize lines; a dictionary argument prints as its key-value pair in
		// brackets.
		string[] providers = { "Facebook", "AppsFlyer", "Umeng", "CMPlay" };
		string expected = string.Empty;
		foreach (string line in new[] { "] Initialize", "] level stage=3", "] shop [item, spirit]" })
		{
			foreach (string provider in providers)
			{
				expected += "[" + provider + "AnalyticsProvider" + line + Environment.NewLine;
			}
			if (line == "] Initialize") expected += "[AnalyticsUtil] initialize Ended." + Environment.NewLine;
		}
		Assert.Equal(expected, Printed());
	}
}
