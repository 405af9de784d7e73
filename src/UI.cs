/*
 * Runs the game's UI canvas: currency labels, sound and vibration switches kept in PlayerPrefs,
 * message dialogs, the second-level panels under secondFuncBox, the revive prompts, the login
 * reward box and the ad flow. The ad flow starts in OpenNOADBox. It either closes at once, plays a
 * local video, sends an ad request, or shows ADBox and starts coroutineLoadingAds, which waits for
 * the ad to be ready and then shows it. Ad-manager events subscribed in OnEnable lead back to
 * CloseNOADBox. CloseNOADBox pays the reward chosen by ADRESULT, resets the shared ad state
 * (ADTYPE, ADRESULT, _showAds) and restores the panels. Update recolors the progress bar and
 * particles from platform progress every frame.
 */
using System;
using System.Diagnostics;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Threading;
using UnityEngine.SceneManagement;
using Debug = UnityEngine.Debug;

public class UI : SingletonManager<UI>
{

	/// <summary>
	/// Static, so the banner is requested once per process even if this UI object is created again;
	/// Start sets it.
	/// </summary>
	private static bool _bannerAdsLoaded = false;
	/// <summary>
	/// True once an interstitial or rewarded ad has opened in the current flow; the failure
	/// handlers use it to decide whether to close the flow, and CloseNOADBox clears it.
	/// </summary>
	private bool _showAds = false;
	/// <summary>
	/// Set false when an ad flow starts and true when coroutineLoadingAds stops waiting.
	/// </summary>
	private bool _loadedAds = false;

	/// <summary>
	/// Status label under ADBox/revive2/ADLOAD, looked up in Awake.
	/// </summary>
	private Text _textLoadingAds;
	/// <summary>
	/// Circle under ADBox/revive2/CIRCLE whose fill shows the time left in the current 4-second
	/// wait round.
	/// </summary>
	private Image _imageLoadingAds;

	//玩家的货币数量
	public Vector3 Vcount;

	//开始按钮
	public GameObject indexButton;
	public bool waitNext = false;

	//音乐按钮
	public GameObject soundButton;

	//震动按钮
	public GameObject vibrateButton;

	//恢复购买按钮
	public GameObject restoreButton;

	//GC按钮
	public GameObject gcButton;

	//条件下载广告按钮
	public GameObject noadsButton;

	//商店按钮
	public GameObject shopButton;
	public GameObject storeButton;

	/// <summary>
	/// ShopClicked replays its comingSoon state from the start.
	/// </summary>
	public Animator skinsComingSoon;
	/// <summary>
	/// 主界面
	/// </summary>
	public GameObject MM;

	/// <summary>
	/// 复活提示框
	/// </summary>
	public GameObject reviveBlock;
	/// <summary>
	/// Shown by ShowReviveGuild in place of reviveBlock.
	/// </summary>
	public GameObject reviveGuid;
	/// <summary>
	/// 进度条
	/// </summary>
	public Image filledImage;
	/// <summary>
	/// 颜色转换的值，起始颜色
	/// </summary>
	public Color colorStart;
	/// <summary>
	/// 颜色转换值，结束颜色
	/// </summary>
	public Color colorEnd;
	/// <summary>
	/// 气球升起动画
	/// </summary>
	public Animator blimAnimator;
	/// <summary>
	/// Its start color follows the same progress gradient as the bar, set each frame in Update.
	/// </summary>
	public ParticleSystem psGrow;

	/// <summary>
	/// 按钮点击音效
	/// </summary>
	public AudioSource click;

	/// <summary>
	/// fortune抽奖
	/// </summary>
	public GameObject fortuneSpinButtonRounded;
	public GameObject prizeBGRounded;
	public Text prizeMoneyTextRounded;
	public AudioSource prizeSound;

	/// <summary>
	/// 文字
	/// </summary>
	public GameObject stageText; //stage
	public GameObject reviveText; //revive
	public GameObject spiritCount;
	public GameObject spiritRemainTime;

	public GameObject coinCount;
	public GameObject ReviveCount;
	public GameObject _VIP_Button;//VIP按钮
	public GameObject messagebox;//消息框,资源不足的时候出提示信息框
	public GameObject messageText;//消息文本
	public GameObject messageTitle;//消息标题文本
	public GameObject messageNo;//消息对话框的按钮
	public GameObject messageYes;//消息对话框的按钮
	public GameObject messageClose;//消息框关闭按钮
	public GameObject messageBG;//消息框背景
	public GameObject messageICON;//消息框ICON

	/// <summary>
	/// 皮肤
	/// </summary>
	public GameObject skinCells;
	public GameObject skinSetting; //设置


	/// <summary>
	/// 功能对话框框
	/// </summary>
	private UI_Callback.Click _callback = null;
	public GameObject skinBox; //皮肤container box
	public GameObject settingBox; //皮肤container   box

	/// <summary>
	/// 复活功能引用的类
	/// </summary>
	public mc _mc;
	/// <summary>
	/// Revive cost set by ShowRevive and ShowReviveGuild: 1 when the ReviveCount pref is 0 or
	/// missing, otherwise 2. Revive compares it with Base.currentReverseMoney.
	/// </summary>
	private int _reviveMoneyCount = 0;

	/// <summary>
	/// 礼盒功能
	/// </summary>
	public addGiftItem _giftShop = null;
	public TiliAddChild _ResouceShop = null;


	//横幅
	public GameObject TopBanner;
	public GameObject BottomBanner;
	public GameObject InfoBox;

    //主场景对象
    public GameObject mainScence;
	/// <summary>
	/// Hidden while the ad flow runs; CloseNOADBox shows it again only in the PLAYING or DEAD
	/// state.
	/// </summary>
	public GameObject gameScence;
	//功能框对象
	public GameObject secondFuncBox;
	public GameObject inputname;
	public GameObject startText;


	//登录奖励
	public GameObject loginReward;//login reward UI
	public GameObject rewardBox;
	public GameObject ADBox;
	public GameObject rewardBoxOpenEffect;
	public GameObject rewardSpiritText;
	public GameObject rewardReviveText;
	public int rewardount = 1;

	/// <summary>
	/// Step of the login reward sequence driven by OpenRewardBox: -1 idle, then 0 open, 1 grant, 2
	/// stand, and any other value closes.
	/// </summary>
	public int rewardBoxStat = -1;
	/// <summary>
	/// OpenRewardBox sets it to 2, 2 or 1 by step and back to 0 when the sequence ends.
	/// </summary>
	public float rewardBoxTimer = 0;

	/// <summary>
	/// 0 > not free ad, other > free ad
	/// </summary>
	public int ADTYPE; //0用作无免费广告,1用作免费广告

	/// <summary>
	/// 0 > no reward, 1 > spirit reward, 2 > revive money reward
	/// </summary>
	private int ADRESULT;

	/// <summary>
	/// Whether the rewarded video granted its reward
	/// </summary>
	private bool ADREWARDED;

	/// <summary>
	/// 音乐播放设置
	/// 音乐按钮背景
	/// </summary>
	public Sprite soundon,soundoff; //音乐按钮
	public Sprite vibrateon,vibrateoff; //振动按钮
	//标题文件
	public GameObject settingTitle, shopTitle, skinsTitle;
	//图标文件
	public List<Sprite> icons;

	protected void OnDestroy()
	{

	}


	private void OnDisable()
	{
		// Removes exactly the eight handlers OnEnable adds, so a disabled UI gets no ad callbacks
		// and enabling it again does not subscribe twice.
		CMPAdmobManager.Instance.OnBannerAdClosed -= onHandleBannerAdClosed;

		CMPAdmobManager.Instance.OnInterstitialAdFailed -= onHandleInterstitialAdFailed;
		CMPAdmobManager.Instance.OnInterstitialAdOpened -= onHandleInterstitialAdOpened;
		CMPAdmobManager.Instance.OnInterstitialAdClosed -= onHandleInterstitialAdClosed;		

		CMPAdmobManager.Instance.OnRewardBasedVideoAdFailed -= onHandleRewardBasedVideoAdFailed;
		CMPAdmobManager.Instance.OnRewardBasedVideoAdOpened -= onHandleRewardBasedVideoAdOpened;
		CMPAdmobManager.Instance.OnRewardBasedVideoAdClosed -= onHandleRewardBasedVideoAdClosed;
		CMPAdmobManager.Instance.OnRewardBasedVideoAdRewarded -= onHandleRewardBasedVideoAdRewarded;
	}

	private void OnEnable()
	{
		// Subscriptions live only while the object is enabled; each handler ends up in
		// CloseNOADBox or in a new ad request.
		CMPAdmobManager.Instance.OnBannerAdClosed += onHandleBannerAdClosed;

		CMPAdmobManager.Instance.OnInterstitialAdFailed += onHandleInterstitialAdFailed;
		CMPAdmobManager.Instance.OnInterstitialAdOpened += onHandleInterstitialAdOpened;
		CMPAdmobManager.Instance.OnInterstitialAdClosed += onHandleInterstitialAdClosed;		

		CMPAdmobManager.Instance.OnRewardBasedVideoAdFailed += onHandleRewardBasedVideoAdFailed;
		CMPAdmobManager.Instance.OnRewardBasedVideoAdOpened += onHandleRewardBasedVideoAdOpened;
		CMPAdmobManager.Instance.OnRewardBasedVideoAdClosed += onHandleRewardBasedVideoAdClosed;
		CMPAdmobManager.Instance.OnRewardBasedVideoAdRewarded += onHandleRewardBasedVideoAdRewarded;
	}

	private void Awake()
	{
        // Transform.Find returns null for a missing child, so ADBox must contain revive2/ADLOAD
        // and revive2/CIRCLE or this chained lookup throws.
        _textLoadingAds = ADBox.transform.Find("revive2").transform.Find("ADLOAD").transform.gameObject.GetComponent<Text>();
		_imageLoadingAds = ADBox.transform.Find("revive2").transform.Find("CIRCLE").transform.gameObject.GetComponent<Image>();

		var canvasScaler = GetComponent<CanvasScaler>();
		// Each ratio is the screen size over the reference size on one axis.
		float widthTmp = Screen.width / canvasScaler.referenceResolution.x;
		float heightTmp = Screen.height / canvasScaler.referenceResolution.y;

		// Matches the axis with the smaller ratio. With reference 1080x1920 and screen 1080x2400,
		// the ratios are 1 and 1.25, so width is matched (0). A 1440x1920 screen gives 1.33 and 1,
		// so height is matched (1).
		canvasScaler.matchWidthOrHeight = (widthTmp > heightTmp ? 1 : 0);
	}

    // Use this for initialization
    private void Start()
	{
        // The balloon animation is not used in RUSH mode.
        blimAnimator.gameObject.SetActive(Base.gametype != (int) Base.gameType.RUSH);
		// A missing soundsOn key counts as on, so sound starts enabled before the player has
		// chosen.
		Boolean isSoundOn = (PlayerPrefs.HasKey("soundsOn") && PlayerPrefs.GetInt("soundsOn") == 1) || !PlayerPrefs.HasKey("soundsOn");
		AudioListener.volume = (isSoundOn ? 1 : 0);


		// Preloads a rewarded video so the first rewarded flow can find it ready.
		tryRequestRewardedVideoAd();

		if (!_bannerAdsLoaded)
		{
			// The flag is set even when the device is low-performance and no banner is requested,
			// so no later Start tries again.
			_bannerAdsLoaded = true;
			if (!InternalUtil.GetInstance<AndroidUtil>().hasLowPerformanceDevice)
			{
				CMPAdmobManager.Instance.RequestBanner(CMPAdmobManager.BannerViewSize.Normal,CMPAdmobManager.BannerViewPostion.Bottom,false);
			}

		}
	}

	void Update()
	{
		// Times this Update and reports it to PerformanceRecoder under the key "UI.cs".
		Stopwatch sw = new Stopwatch();
		sw.Start();
		PerformanceRecoder.SetStart("UI.cs");
		// Fraction of platforms passed. For example, id 3 of 7 platforms gives 3 / 6 = 0.5. With
		// one platform the divisor is 0, and float math then yields a non-finite value instead of
		// throwing.
		float progress = SingletonManager<mc>.Instance.currentPlayformId * 1f / (SingletonManager<Base>.Instance.platforms.Count - 1);

		SingletonManager<mc>.Instance.progression.fillAmount = progress;
		SingletonManager<mc>.Instance.progression.color = Color.Lerp(colorStart, colorEnd, progress);

		// The main module and its start color are struct copies, so the color is edited on a copy
		// and assigned back; without the assignment nothing changes.
		ParticleSystem.MinMaxGradient col_grow = psGrow.main.startColor;
		col_grow.color = Color.Lerp(colorStart, colorEnd, progress);
		ParticleSystem.MainModule main_grow = psGrow.main;
		main_grow.startColor = col_grow;

		// Once progress passes 70% the balloon animator is switched on; nothing here switches it
		// off.
		if (progress > 0.7f)
		{
			blimAnimator.enabled = true;
		}

		sw.Stop();
		PerformanceRecoder.SetEnd("UI.cs", sw.ElapsedMilliseconds);
	}

	/// <summary>
	/// 点击Start按钮从这里开始
	/// </summary>
	public void Play()
	{
        // Starting play here only hides the stage label.
        SingletonManager<UI>.Instance.stageText.SetActive(false);
    }

	public void SettingsClicked()
	{
		// Flips between two button groups: the sound button alone, or the no-ads, shop and store
		// buttons.
		if (soundButton.activeInHierarchy)
		{
			soundButton.SetActive(false);
			noadsButton.SetActive(true);
			shopButton.SetActive(true);
			storeButton.SetActive(true);
		}
		else
		{
			soundButton.SetActive(true);
			shopButton.SetActive(false);
			storeButton.SetActive(false);
			noadsButton.SetActive(false);
		}

		click.Play();
	}

	/// <summary>
	/// 文本转DataTime
	/// </summary>
	/// <param name="value"></param>
	/// <returns></returns>
	private DateTime toDataTime(string value)
	{
		// The format has three spaces between date and time, and toString writes the same format,
		// so the pair round-trips. Text in any other layout makes ParseExact throw
		// FormatException.
		return DateTime.ParseExact(value, "yyyy-MM-dd   HH:mm:ss", CultureInfo.InvariantCulture);
	}
	/// <summary>
	/// DataTime 转文本
	/// </summary>
	/// <param name="time"></param>
	/// <returns></returns>
	private string toString(DateTime time)
	{
		return time.ToString("yyyy-MM-dd   HH:mm:ss");
	}

	public void ShowReviveGuild(float fPerCompelete)
	{
		// Same cost rule as ShowRevive, then FirstReviveInit gets the completion fraction and the
		// cost before the guide panel replaces reviveBlock.
		int reviveCount = PlayerPrefs.GetInt("ReviveCount", 0);

		if (reviveCount > 0)
		{
			_reviveMoneyCount = 2;
		}
		else
		{
			_reviveMoneyCount = 1;
		}

		reviveGuid.GetComponent<FirstReviveInit>().Init(fPerCompelete, _reviveMoneyCount);
		reviveGuid.SetActive(true);
		reviveBlock.SetActive(false);
	}

	public void ShowRevive(float fPerCompelete)
	{
		reviveBlock.SetActive(true);

		int reviveCount = PlayerPrefs.GetInt("ReviveCount", 0);

		if (reviveCount > 0)
		{
			_reviveMoneyCount = 2;
		}
		else
		{
			_reviveMoneyCount = 1;
		}

		//显示需要的复活币数
		GameObject moneyText = GameObject.Find("Canvas").transform.Find("GameScence").Find("restart").Find("revive2").Find("moneyCount").Find("Text").gameObject;
		// For example, a cost of 2 shows "x2".
		moneyText.GetComponent<Text>().text = "x" + _reviveMoneyCount;

		// "null" is the default marker for no stored time; the first death stores the current
		// time.
		string sLastDieTime = PlayerPrefs.GetString("LastDieTime", "null");

		// Sets the thread's culture to invariant before dates are formatted or parsed; the change
		// stays on the thread afterwards.
		Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;
		if (!sLastDieTime.Equals("null"))
		{
			toDataTime(sLastDieTime);
		}
		else
		{
			PlayerPrefs.SetString("LastDieTime", toString(DateTime.Now));
		}
	}


	public void Revive()
	{
		click.Play();
		// Infinite revive skips the cost check and charges nothing.
		if (Base.isInifiteRevive)
		{
			_mc.Revive();
			return;
        }

		// With cost 2 and balance 3, the balance is saved as 1 and the player revives. With
		// balance 1, _giftShop.Add(2) is called instead.
		if (_reviveMoneyCount <= Base.currentReverseMoney)
		{
			SingletonManager<mc>.Instance.setPrefs("revivemoney", Base.currentReverseMoney - _reviveMoneyCount);
			_mc.Revive();
		}
		else
		{
			_giftShop.Add(2);
		}
	}

	public void ShowGC()
	{
		Social.ShowLeaderboardUI();
		click.Play();
	}

	public void SoundsClicked()
	{

		// Reads the current state with the same missing-key-means-on rule as Start, so the first
		// click turns sound off.
		Boolean isSoundOn = (PlayerPrefs.HasKey("soundsOn")
			&&
			PlayerPrefs.GetInt("soundsOn") == 1)
		   ||
		   (!PlayerPrefs.HasKey("soundsOn"));
		isSoundOn = !isSoundOn;

		PlayerPrefs.SetInt("soundsOn", (!isSoundOn ? 0 : 1));
		AudioListener.volume = (isSoundOn ? 1 : 0);

		soundButton.GetComponent<Image>().sprite = (isSoundOn ? soundon: soundoff);

		// The click plays only after sound is turned on, since a volume of 0 would silence it
		// anyway.
		if (isSoundOn)
			click.Play();

    }

	public void VibrateClicked()
	{

        // A missing key counts as on, so the first click turns vibration off.
        Boolean isVibrateOn = (PlayerPrefs.HasKey("vibrateOn")
            &&
            PlayerPrefs.GetInt("vibrateOn") == 1)
           ||
           (!PlayerPrefs.HasKey("vibrateOn"));

		isVibrateOn = !isVibrateOn;

		PlayerPrefs.SetInt("vibrateOn", (!isVibrateOn ? 0 : 1));

		click.Play();

        vibrateButton.GetComponent<Image>().sprite = (isVibrateOn ? vibrateon : vibrateoff);
        // A short vibration confirms the switch when it turns on.
        if (isVibrateOn)
			InternalUtil.Instance.vibrate_start(20, 0, -1);

	}

	public void ShopClicked()
	{
		skinsComingSoon.Play("Base Layer.comingSoon", 0, 0);
	}

	public void StartRateUs()
	{
		ShowRateUs();
	}

	/// <summary>
	/// 调取Google评论
	/// </summary>
	private static void ShowRateUs()
	{
		// Opens this app's store page, built from the market scheme and Application.identifier.
		Application.OpenURL("market://details?id=" + Application.identifier);
	}

	public void updateDataSpirit()
	{
		spiritCount.GetComponent<Text>().text = Base.currentSpirit.ToString();
		// At or above the SpiritMax config value the remaining-time label reads MAX; below the cap
		// this method leaves that label alone.
		if (Base.currentSpirit >= Config.Instance.vardata.getInt(Config.SpiritMax, "NULL"))
		{
			spiritRemainTime.GetComponent<Text>().text = "MAX";
		}
	}

	/// <summary>
	/// 更新金币
	/// </summary>
	public void updateDataCoin()
	{
		coinCount.GetComponent<Text>().text = Base.currentCoin.ToString();
	}

	/// <summary>
	/// 更新宝石
	/// </summary>
	public void updateDataCrown()
	{
	}

	/// <summary>
	/// 更新vip
	/// </summary>
	public void updateDataVip()
	{
	}

	/// <summary>
	/// 更新复活次数
	/// </summary>
	public void updateRivive()
	{
		ReviveCount.GetComponent<Text>().text = Base.currentReverseMoney.ToString();
	}
	/// <summary>
	/// 刷新游戏币数据变化
	/// </summary>
	public void updateDataCurrency()
	{
		// Call after any change to Base currency fields so every label matches.
		updateDataSpirit();
		updateDataCoin();
		updateDataCrown();
		updateDataVip();
		updateRivive();
	}

	/// <summary>
	/// 显示消息框
	/// </summary>
	/// <param name="text">消息文本</param>
	/// <param name="title">消息标题</param>
	/// <param name="callback">消隐后的回调函数</param>
	public void MessageBox(string text, string title = "", UI_Callback.Click callback = null)
	{
		// Single-button mode: icon and Yes/No hidden, close button shown. A title is set only when
		// non-empty; otherwise the title stays hidden, because CloseMessageBox hid it.
		messageICON.SetActive(false);
		messageBG.SetActive(true);

		messageYes.SetActive(false);
		messageNo.SetActive(false);
		messageClose.SetActive(true);
		messageText.GetComponent<Text>().text = text;
		if (title != string.Empty)
		{
			messageTitle.GetComponent<Text>().text = title;
			messageTitle.SetActive(true);
		}
		messagebox.SetActive(true);

		// A null callback keeps any earlier pending callback rather than clearing it.
		if (callback != null) _callback = callback;
	}

	/// <summary>
	/// 是否确定的消息框
	/// </summary>
	/// <param name="text"></param>
	/// <param name="title"></param>
	/// <param name="yesCallback"></param>
	/// <param name="noCallback"></param>
	/// <param name="iconid"></param>
	public void MessageBoxYes_No(string text, string title = "", UI_Callback.Click yesCallback = null, UI_Callback.Click noCallback = null, int iconid = -1)
	{
		// Yes/No mode with no close button or background; nothing in these listeners closes the
		// box, so callbacks must call CloseMessageBox if they need it.
		messageBG.SetActive(false);
		messageClose.SetActive(false);

		messageText.GetComponent<Text>().text = text;

		// The icon shows only for iconid > -1, and ids past the end fall back to 0; for example, 5
		// with three icons shows icon 0.
		messageICON.SetActive(iconid > -1);
		if(messageICON.activeSelf)
        {
			if (iconid < 0 || iconid > icons.Count-1) iconid = 0;
			messageICON.GetComponent<Image>().sprite = icons[iconid];
        }

		var yesClick = messageYes.GetComponent<Button>().onClick;
		// Listeners are replaced on each call so callbacks from earlier dialogs do not pile up.
		yesClick.RemoveAllListeners();
		yesClick.AddListener(() =>
		{
			if (yesCallback != null) yesCallback();
		});


		messageYes.SetActive(true);
		messageYes.transform.GetChild(0).GetComponent<Text>().text = UnityGlobalObject<LanguageLocalizationManager>.GetInstance().GetString("Yes");

		var noClick = messageNo.GetComponent<Button>().onClick;
		noClick.RemoveAllListeners();
		noClick.AddListener(() =>
		{
			if (noCallback != null) noCallback();

		});
		messageNo.SetActive(true);
		messageNo.transform.GetChild(0).GetComponent<Text>().text = UnityGlobalObject<LanguageLocalizationManager>.GetInstance().GetString("No");


		if (title != string.Empty)
		{
			messageTitle.GetComponent<Text>().text = title;
			messageTitle.SetActive(true);

		}
		messagebox.SetActive(true);

	}

	/// <summary>
	/// 关闭消息框的函数，这里的回调函数只执行1次。
	/// </summary>
	public void CloseMessageBox()
	{
		// Hiding the title here is what lets a later dialog without a title show none.
		messageTitle.SetActive(false);
		messagebox.SetActive(false);
		if (_callback != null)
		{
			_callback();
			_callback = null;
		}
	}



	/// <summary>
	/// 每次更新皮肤箱以后还原初始
	/// </summary>
	public void UpdateSkinBox()
	{
		skinBox.SetActive(false);
	}

	/// <summary>
	/// 打开皮肤箱
	/// </summary>
	public void OpenSkinBox()
	{

		// OpenSecondBox hides every panel first, so skinBox is the only one visible; OpenSecondBox
		// also plays the click.
		skinsTitle.GetComponent<Text>().text = UnityGlobalObject<LanguageLocalizationManager>.GetInstance().GetString("SKINS");
		OpenSecondBox();

		skinBox.SetActive(true);
		click.Play();
	}

	/// <summary>
	/// 关闭皮肤箱
	/// </summary>
	public void CloseSkinBox()
	{
		// The main menu comes back only in the MENU state; CloseSecondBox repeats the same check.
		if (mc.stat == mc.userstat.MENU)
		{
			mainScence.SetActive(true);
		}

		CloseSecondBox();
		click.Play();
	}

	public void OpenSettingBox()
	{
		settingTitle.GetComponent<Text>().text = UnityGlobalObject<LanguageLocalizationManager>.GetInstance().GetString("SETTING");
		OpenSecondBox();
		// Missing keys are written as 1 so the GetInt reads below see a stored value; the values
		// are then written back unchanged and the volume is reapplied so the icons and audio match
		// the prefs.
		if (!PlayerPrefs.HasKey("vibrateOn"))
		{
			PlayerPrefs.SetInt("vibrateOn", 1);
		}
		if (!PlayerPrefs.HasKey("soundsOn"))
		{
			PlayerPrefs.SetInt("soundsOn", 1);
		}

		Boolean isSoundOn = (PlayerPrefs.GetInt("soundsOn") == 1);
		soundButton.GetComponent<Image>().sprite = (isSoundOn ? soundon : soundoff);
		PlayerPrefs.SetInt("soundsOn", (!isSoundOn ? 0 : 1));
		AudioListener.volume = (isSoundOn ? 1 : 0);

		Boolean isVibrateOn = (PlayerPrefs.GetInt("vibrateOn") == 1);

        vibrateButton.GetComponent<Image>().sprite = (isVibrateOn ? vibrateon : vibrateoff);
        PlayerPrefs.SetInt("vibrateOn", (!isVibrateOn ? 0 : 1));

		settingBox.SetActive(true);
		click.Play();
	}
	public void CloseSettingBox()
	{
		if (mc.stat == mc.userstat.MENU)
		{
			mainScence.SetActive(true);
		}
		CloseSecondBox();
		click.Play();
	}

	//下载广告界面准备
	public void OpenNOADBox(int type = 0)
	{
		// type 0 is an interstitial with no reward; 1 pays spirit and 2 pays revive money through
		// CloseNOADBox.
		ADTYPE = type;
		ADRESULT = 0;
		_showAds = false;
		_loadedAds = false;

		// Hides every second-level panel and the game scene before the ad flow. CloseNOADBox
		// brings the game scene back while playing or dead, and the main menu otherwise.
		CloseSecondBoxChild();
		gameScence.SetActive(false);

		_textLoadingAds.text = "Loading Ads, please wait ...";
		_imageLoadingAds.fillAmount = 1;

		// Owning no-ads skips only interstitials; rewarded types still go on.
		if (type == 0 && Base.isNoAds)
		{
			ADRESULT = 0;
			CloseNOADBox();
			return;
		}

		// With no network the inner video ad plays instead; it pays the type only when watched
		// for 5 seconds, and closes the ad flow.
		if (Application.internetReachability == NetworkReachability.NotReachable)
		{
			Debug.Log("[CMPAdmob] show inner ads....");
			if (ADTYPE == 0)
			{
				ADRESULT = 0;
			}
			else
			{
				ADRESULT = type;
			}
			StartCoroutine(playInnerAdVideo());
            return;
		}

		// Every request in this class passes false for this flag.
		bool bAllowAllAdsTmp = false;

		// When the ad is not yet ready, only a request is sent, nothing is paid and the ad flow
		// closes again. A later call finds the ad ready.
		if (type == 0)
		{
			ADRESULT = 0;
			if (!CMPAdmobManager.Instance.IsInterstitialReady())
			{
				print("[CMPAdmob] request interstitial ads....");

				CMPAdmobManager.Instance.RequestInterstitialAd(bAllowAllAdsTmp);
				CloseNOADBox();
			}
			else
			{
				print("[CMPAdmob] show interstitial ads....");
				ADBox.SetActive(true);
				StartCoroutine(coroutineLoadingAds());
			}
		}
		else if (!CMPAdmobManager.Instance.IsRewardedVideoReady())
		{
			print("[CMPAdmob] request rewarded video ads....");

			CMPAdmobManager.Instance.RequestRewardedVideoAd(bAllowAllAdsTmp);
			ADRESULT = 0;
			CloseNOADBox();
		}
		else
		{
			print("[CMPAdmob] show rewarded video ads....");
			ADRESULT = type;

			ADBox.SetActive(true);
			StartCoroutine(coroutineLoadingAds());
		}
	}

	//下载广告协程
	public IEnumerator coroutineLoadingAds()
	{
		// Polls every frame in 4-second rounds until the ad is ready or the rounds run out; wait
		// adds up the elapsed seconds for the labels.
		var ready = false;
		var count = 0;
		float time = 4f;
		float wait = 0f;
		while (time > 0)
		{
			time -= Time.deltaTime;
			wait += Time.deltaTime;

			if (ADTYPE == 0 && CMPAdmobManager.Instance.IsInterstitialReady())
			{
				ready = true;
				break;
			}

			if (ADTYPE > 0 && CMPAdmobManager.Instance.IsRewardedVideoReady())
			{
				ready = true;
				break;
			}

			// For ADTYPE 0 or above this is count > 2, so the loop stops on the frame after the
			// third round ends, about 12 seconds in.
			if ((ADTYPE == 0 && count > 2) || (ADTYPE > 0 && count > 2))
			{
				break;
			}

			// At the end of a round the timer and fill restart and the round count goes up.
			if (time <= 0)
			{
				time = 4f;
				_imageLoadingAds.fillAmount = 1;
				count++;
				_textLoadingAds.text = string.Format("Waiting for Ads .. {0:F2} ms", wait);
			}
			else
			{
				_imageLoadingAds.fillAmount = time / 4f;
			}
			// Yielding a plain value resumes the coroutine on the next frame.
			yield return false;
		}

		// A ready ad is shown and the ad events continue the flow; after giving up, the flow
		// closes with whatever ADRESULT holds.
		if (ready)
		{
			if (ADTYPE == 0)
			{
				CMPAdmobManager.Instance.ShowInterstitialAd();
			}
			else
			{
				CMPAdmobManager.Instance.ShowRewardedVideoAd();
			}
			_imageLoadingAds.fillAmount = 0;
		}
		else if (count > 0)
		{
			_textLoadingAds.text = string.Format("The {0:F2} ms failed to load Ads.", wait);
			CloseNOADBox();
		}
		_loadedAds = true;

		yield return true;
	}

	public IEnumerator playInnerAdVideo()
	{
		//媒体文件播放
		CMPAdmobManager.Instance.ReportAdmobAd("InnerVideoAd", 0, 1, true, 0, false);

		DateTime t1 = DateTime.Now;

		// On handhelds Unity pauses while the full-screen movie plays, so the time measured across
		// this call shows how long the video was on screen.
		Handheld.PlayFullScreenMovie("t.mp4", Color.black, FullScreenMovieControlMode.Hidden, FullScreenMovieScalingMode.AspectFit);

		yield return new WaitForSeconds(1.0f);

		yield return new WaitForEndOfFrame();

		DateTime t2 = DateTime.Now;

		Debug.Log("t2=" + t2);
		Debug.Log("t1=" + t1);
		Debug.Log("" + (t2 - t1).TotalSeconds);

		// The yields add about one second, so a video closed after 3 seconds measures about 4,
		// which is under 5, and ADRESULT is zeroed.
		if ((t2 - t1).TotalSeconds < 5)
		{
			ADRESULT = 0;
		}
		CloseNOADBox();
		CMPAdmobManager.Instance.ReportAdmobAd("InnerVideoAd", 0, 4, true, 0, false);
	}

	public void onHandleInterstitialAdOpened(object sender, EventArgs args)
	{
		// Interstitials pay nothing, so the flow closes as soon as the ad opens; CloseNOADBox then
		// sets _showAds back to false.
		_showAds = true;
		CloseNOADBox();
	}

	public void onHandleInterstitialAdClosed(object sender, EventArgs args)
	{		
		// Loads the next interstitial after each one closes.
		tryRequestInterstitialAd();
	}

	public void onHandleInterstitialAdFailed(object sender, EventArgs args)
	{		
		_textLoadingAds.text = string.Format("Maybe network failure and Ads failed.");

		// Closes the flow only if no ad opened during it.
		if (!_showAds)
		{
			_showAds = false;
			CloseNOADBox();
		}
	}

	public void onHandleRewardBasedVideoAdOpened(object sender, EventArgs args)
	{
		// Counts every rewarded video shown and clears the reward flag for this viewing.
		Base.showADCount++;
		_showAds = true;
		ADREWARDED = false;
	}



	public void onHandleRewardBasedVideoAdClosed(object sender, EventArgs args)
	{		
		// The rewarded path runs open, reward, close. The reward handler calls CloseNOADBox, which
		// pays and clears _showAds, so this block is skipped. Without a reward, _showAds is still
		// true and ADRESULT is zeroed before closing, so nothing is paid.
		if (_showAds)
		{
			if (!ADREWARDED)
			{
				ADRESULT = 0;
			}
			CloseNOADBox();
			_showAds = false;
		}

		// Requests the next rewarded video after each one closes.
		tryRequestRewardedVideoAd();
	}

	public void onHandleRewardBasedVideoAdFailed(object sender, EventArgs args)
	{
		_textLoadingAds.text = string.Format("Maybe network failure and Ads failed.");

		// Only a rewarded ad flow in progress (ADTYPE 1 or 2) is closed; a background preload
		// failing leaves the open panels alone.
		if (!_showAds && ADTYPE > 0)
		{
			_showAds = false;
			ADRESULT = 0;
			ADREWARDED = false;
			CloseNOADBox();
		}
	}

	/// <summary>
	/// 激励视频奖励回调
	/// </summary>
	/// <param name="sender"></param>
	/// <param name="args"></param>
	public void onHandleRewardBasedVideoAdRewarded(object sender, EventArgs args)
	{
		// Pays right away through CloseNOADBox rather than waiting for the close event.
		ADREWARDED = true;
		CloseNOADBox();
	}

	public void onHandleBannerAdClosed(object sender, EventArgs args)
	{
		// Banners exist only on devices that are not low-performance, so only those hide one.
		if (!InternalUtil.GetInstance<AndroidUtil>().hasLowPerformanceDevice)
		{
			CMPAdmobManager.Instance.HiddenBannerView();
		}
	}

	private void tryRequestInterstitialAd()
	{
		bool bAllowAllAdsTmp = false;

		CMPAdmobManager.Instance.RequestInterstitialAd(bAllowAllAdsTmp);
	}

	private void tryRequestRewardedVideoAd()
	{
		bool bAllowAllAdsTmp = false;

		CMPAdmobManager.Instance.RequestRewardedVideoAd(bAllowAllAdsTmp);
	}

	/// <summary>
	/// 关闭广告页面并发放奖励
	/// </summary>
	public void CloseNOADBox()
	{
		// ADRESULT 1 adds the ADForSpirit config amount to spirit, and 2 adds ADForRevive to
		// revive money; each is saved through setPrefs.
		switch (ADRESULT)
		{
			case 1:
				Base.currentSpirit += Config.Instance.vardata.getInt(Config.ADForSpirit, "NULL");
				SingletonManager<mc>.Instance.setPrefs("spirit", Base.currentSpirit);
				break;
			case 2:
				Base.currentReverseMoney += Config.Instance.vardata.getInt(Config.ADForRevive, "NULL");
				SingletonManager<mc>.Instance.setPrefs("revivemoney", Base.currentReverseMoney);
				break;
			default:
				break;
		}

		ADTYPE = 0;
		ADRESULT = 0;
		CloseSecondBox();
		ADBox.SetActive(false);
		// CloseSecondBox brings back the main menu in MENU, and this line brings back the game
		// scene while PLAYING or DEAD.
		if (mc.stat == mc.userstat.PLAYING || mc.stat == mc.userstat.DEAD)
			gameScence.SetActive(true);
		_showAds = false;
	}

	/// <summary>
	/// 打开礼盒界面
	/// </summary>
	public void OpenGiftBox(int type = -1)
	{
		// The title is localized before the panels are switched; _giftShop.Add then receives the
		// requested type.
		shopTitle.GetComponent<Text>().text = UnityGlobalObject<LanguageLocalizationManager>.GetInstance().GetString("SHOP");
		OpenSecondBox();
		_giftShop.Add(type);

		click.Play();
	}
	/// <summary>
	/// 关闭礼盒界面
	/// </summary>
	public void CloseGiftBox(int type = -1)
	{
		if (mc.stat == mc.userstat.MENU)
		{
			mainScence.SetActive(true);
		}

		CloseSecondBox();

		// The gift shop is closed after the main menu is restored.
		_giftShop.Close();
		click.Play();
	}

	public void OpenADBox()
	{
		ADBox.SetActive(true);
	}

	public void CloseADBox()
	{
		ADBox.SetActive(false);
	}

	public void OpenResourceBox(int type)
	{
		OpenSecondBox();

		// Looks the shop up by name under Canvas on each call; ShowType is skipped when the
		// component is missing. Closing uses the _ResouceShop field instead.
		GameObject resourceShop = GameObject.Find("Canvas").transform.Find("ResourceShop").gameObject;
		if (resourceShop)
		{
			TiliAddChild resouceController = resourceShop.GetComponent<TiliAddChild>();
			if (resouceController)
			{
				resouceController.ShowType(type);
			}
		}

		click.Play();
	}

	public void CloseRsourceBox()
	{
		if (mc.stat == mc.userstat.MENU)
		{
			mainScence.SetActive(true);
		}

		CloseSecondBox();
		_ResouceShop.Close();
	}

	public void OpenSecondBox()
	{
		// Hides the main menu, the main scene and all panels; callers activate their own panel
		// afterwards.
		MM.SetActive(false);
		mainScence.SetActive(false);
		CloseSecondBoxChild();
		click.Play();
	}

	public void CloseSecondBox()
	{
		// Logs the declaring type and line of up to five stack frames, starting with this method;
		// lines read 0 without debug symbols.
		string txt = string.Empty;
		StackTrace st = new StackTrace(true);//创建“堆栈跟踪”
		StackFrame[] sf = st.GetFrames();//得到堆栈里的框架
		for (int i = 0; i < sf.Length; ++i)//打印前5帧的函数所属类型及行数
		{
			if (i >= 5)
				break;
			txt += "\r\n fullname=" + sf[i].GetMethod().DeclaringType.FullName + "," + sf[i].GetFileLineNumber();
		}
		Debug.Log(txt);

		CloseSecondBoxChild();
		if (mc.stat == mc.userstat.MENU)
		{
			mainScence.SetActive(true);
		}
	}

	public void CloseSecondBoxChild()
	{
		for (int i = 0; i < secondFuncBox.transform.childCount; i++)
		{
			secondFuncBox.transform.GetChild(i).gameObject.SetActive(false);
		}
	}

    //开始游戏
    public void GamePlay()
    {
        MM.SetActive(true);
        // CloseSecondBox must come before hiding mainScence, because in the MENU state it shows
        // mainScence again.
        CloseSecondBox();
        mainScence.SetActive(false);

        InfoBox.SetActive(true);
        MM.SetActive(false);

        // The started flag is set before Base.StartGame runs.
        SingletonManager<mc>.Instance.isGameStarted = true;

        SingletonManager<Base>.Instance.StartGame();
    }

    public void ChangeTestName()
	{
		// The first child input holding text other than empty or the fixed prompt string becomes
		// the current name; nothing is saved here.
		foreach (Transform child in SingletonManager<UI>.Instance.inputname.transform)
		{
			InputField field = child.gameObject.GetComponent<InputField>();
			if (field &&
				field.text != string.Empty &&
				field.text != "请输入测试名"
				)
			{
				Base.currentName = field.text;
				break;
			}
		}
	}

	public void SaveTestName()
	{
		foreach (Transform child in SingletonManager<UI>.Instance.inputname.transform)
		{
			InputField field = child.gameObject.GetComponent<InputField>();
			if (field &&
				field.text != string.Empty &&
				field.text != "请输入测试名"
				)
			{
				Base.currentName = field.text;
				// Unlike ChangeTestName, this saves the name and swaps the input for the start
				// text.
				PlayerPrefs.SetString("currentName", Base.currentName);
				inputname.SetActive(false);
				SingletonManager<UI>.Instance.startText.SetActive(true);
				break;
			}
		}
	}

	//Login BONUS
	public void OpenRewardBox()
	{
		// Each call while the panel is visible advances one step. While it is hidden the step is
		// not advanced, so a call opens it only if rewardBoxStat is already 0; at -1 it falls
		// through to the closing branch.
		if (loginReward.activeSelf)
		{
			rewardBoxStat++;
		}

		switch (rewardBoxStat)
		{
			case 0:				
				rewardBoxTimer = 2f;
				loginReward.SetActive(true);
				rewardBox.GetComponent<Animator>().Play("open");
				GameObject effect = Instantiate(rewardBoxOpenEffect, rewardBox.transform);
				effect.SetActive(true);
				break;
			case 1:
				rewardBoxTimer = 2f;

				// Pays only while rewardGot is 0; the closing branch sets it to 1, so the reward
				// is paid once.
				if (Base.rewardGot == 0)
				{
					//写入登录奖励
					if (Base.loginDays < 1)
						Base.loginDays = 1;
					// Days 1 to 7 read their own row and later days read row 8; for example, day
					// 10 uses row 8. Values below 1 are raised to 1 first.
					int howmuchspirit = Base.loginDays <= 7 ? Config.Instance.loginrewardsdata.getInt(Base.loginDays, "spirit") : Config.Instance.loginrewardsdata.getInt(8, "spirit");
					int howmuchrevive = Base.loginDays <= 7 ? Config.Instance.loginrewardsdata.getInt(Base.loginDays, "revive") : Config.Instance.loginrewardsdata.getInt(8, "revive");
					rewardSpiritText.transform.GetChild(0).gameObject.GetComponent<Text>().text = " x " + howmuchspirit;
					rewardReviveText.transform.GetChild(0).gameObject.GetComponent<Text>().text = " x " + howmuchrevive;
					rewardSpiritText.SetActive(true);
					rewardReviveText.SetActive(true);
					Base.currentReverseMoney += howmuchrevive;
                    PlayerPrefs.SetInt("revivemoney", Base.currentReverseMoney);
					Base.currentSpirit += howmuchspirit;
					// Spirit is capped at SpiritMax, while revive money is added without a cap.
					if (Base.currentSpirit > Config.Instance.vardata.getInt(Config.SpiritMax, "NULL"))
						Base.currentSpirit = Config.Instance.vardata.getInt(Config.SpiritMax, "NULL");
					PlayerPrefs.SetInt("currentSpirit", Base.currentSpirit);
					//更新登录时间
					Base.lastrewards = DateTime.Now.Year + "#" + DateTime.Now.Month + "#" + DateTime.Now.Day + "#" + DateTime.Now.Minute + "#" + DateTime.Now.Second;
					PlayerPrefs.SetString("lastrewards", Base.lastrewards);
					//更新显示
					UI.Instance.updateDataCurrency();
				}
				break;
			case 2:
				rewardBoxTimer = 1f;
				rewardBox.GetComponent<Animator>().Play("stand");
				rewardSpiritText.SetActive(false);
				rewardReviveText.SetActive(false);
				break;
			default:
                // Resets the sequence to idle, hides the panel and saves that the reward was
                // taken.
                rewardBoxStat = -1;
                rewardBoxTimer = 0;
				rewardSpiritText.SetActive(false);
				rewardReviveText.SetActive(false);
                loginReward.SetActive(false);
                Base.rewardGot = 1;
                PlayerPrefs.SetInt("rewardGot", Base.rewardGot);
                break;
		}
	}

    //显示主菜单
    public void showMainMenu()
    {
        // Hides the start button and shows the main scene.
        indexButton.SetActive(false);
        mainScence.SetActive(true);
    }
}
