/*
 * Builds the whole scene in code. Each root (Canvas, Effects, mc, Base) is created inactive.
 * Children and components are added under it, and the UI script's fields are filled as the
 * inspector would fill them. The roots are switched on only at the end, so scripts get Awake and
 * OnEnable with their references already set. Build then runs one frame through SceneHost, in
 * which active scripts get Start; Base.Start, for one, loads the saved prefs and may show the
 * login reward.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Does the engine's part of loading the game's scene: builds the objects that the scripts look up
/// and reference, inactive, sets the scripts' fields as the inspector would (missing art is a blank
/// sprite), then activates it and runs the first frame.
/// </summary>
public static class SceneBuilder
{
	public static void Build()
	{
		// Canvas starts inactive so that adding UI below sends it no Awake or OnEnable yet.
		// AddComponent sends those only when the object is already active in the hierarchy.
		GameObject canvas = Add(null, "Canvas", false);
		UI ui = canvas.AddComponent<UI>();
		CanvasScaler scaler = canvas.AddComponent<CanvasScaler>();
		scaler.referenceResolution = new Vector2(720, 1280);
		scaler.matchWidthOrHeight = 0.5f;
		ui.soundon = Blank("soundon");
		ui.soundoff = Blank("soundoff");
		ui.vibrateon = Blank("vibrateon");
		ui.vibrateoff = Blank("vibrateoff");
		ui.icons = new List<Sprite> { Blank("icon0"), Blank("icon1") };
		ui.colorStart = new Color(1f, 0f, 0f, 1f);
		ui.colorEnd = new Color(0f, 1f, 0f, 1f);
		ui.rewardBoxStat = -1;

		// Objects made with the default active flag are active themselves. They stay inactive in
		// the hierarchy until their root is switched on at the end of Build.
		ui.mainScence = Add(canvas, "MainScence");
		ui.MM = Add(ui.mainScence, "MM");
		ui.indexButton = Label(ui.MM, "indexButton", "TAP TO PLAY").gameObject;
		ui.soundButton = Add(ui.MM, "soundButton", false);
		ui.soundButton.AddComponent<Image>().sprite = ui.soundon;
		ui.noadsButton = Add(ui.MM, "noadsButton");
		ui.shopButton = Add(ui.MM, "shopButton");
		ui.storeButton = Add(ui.MM, "storeButton");
		ui.stageText = Label(ui.MM, "stageText", string.Empty).gameObject;
		LocalizedText stage = ui.stageText.AddComponent<LocalizedText>();
		// Set writes LocalizedText's private fields by name. If one of these fields is renamed,
		// GetField returns null and Build throws a NullReferenceException.
		Set(stage, "textID", "STAGE");
		Set(stage, "XXX", "1");
		Set(stage, "capitalized", true);
		ui.InfoBox = Add(canvas, "InfoBox", false);

		ui.gameScence = Add(canvas, "GameScence", false);
		Image progression = Add(ui.gameScence, "progress").AddComponent<Image>();
		ui.reviveBlock = Add(ui.gameScence, "restart", false);
		Label(Add(Add(ui.reviveBlock, "revive2"), "moneyCount"), "Text", string.Empty);
		ui.reviveGuid = Add(ui.gameScence, "reviveGuid", false);
		FirstReviveInit firstRevive = ui.reviveGuid.AddComponent<FirstReviveInit>();
		// FirstReviveInit.Init writes to these two labels, so without them it would throw.
		firstRevive.percentText = Label(ui.reviveGuid, "percent", string.Empty);
		firstRevive.costText = Label(ui.reviveGuid, "cost", string.Empty);

		GameObject currency = Add(canvas, "Currency");
		ui.spiritCount = Label(currency, "spiritCount", string.Empty).gameObject;
		ui.spiritRemainTime = Label(currency, "spiritRemainTime", string.Empty).gameObject;
		ui.coinCount = Label(currency, "coinCount", string.Empty).gameObject;
		ui.ReviveCount = Label(currency, "ReviveCount", string.Empty).gameObject;

		ui.secondFuncBox = Add(canvas, "secondFuncBox");
		ui.settingBox = Label(ui.secondFuncBox, "settingBox", string.Empty, false).gameObject;
		ui.settingTitle = ui.settingBox;
		ui.vibrateButton = Add(ui.settingBox, "vibrateButton");
		ui.vibrateButton.AddComponent<Image>().sprite = ui.vibrateon;
		ui.skinBox = ui.skinsTitle = Label(ui.secondFuncBox, "skinBox", string.Empty, false).gameObject;
		ui.shopTitle = Label(ui.secondFuncBox, "giftShop", string.Empty, false).gameObject;
		// The gift shop component sits on the giftShop panel itself, so shopTitle and _giftShop
		// share one object. Shop adds offers named "1" and "2", which addGiftItem.Add shows or
		// hides by name.
		ui._giftShop = Shop<addGiftItem>(ui, ui.shopTitle);
		ui._ResouceShop = Shop<TiliAddChild>(ui, Add(canvas, "ResourceShop", false));

		ui.ADBox = Add(canvas, "ADBox", false);
		GameObject adLoading = Add(ui.ADBox, "revive2");
		Label(adLoading, "ADLOAD", string.Empty);
		Add(adLoading, "CIRCLE").AddComponent<Image>();

		ui.messagebox = Add(canvas, "messagebox", false);
		ui.messageBG = Add(ui.messagebox, "messageBG");
		ui.messageICON = Add(ui.messagebox, "messageICON");
		ui.messageICON.AddComponent<Image>();
		ui.messageTitle = Label(ui.messagebox, "messageTitle", string.Empty, false).gameObject;
		ui.messageText = Label(ui.messagebox, "messageText", string.Empty).gameObject;
		ui.messageYes = Add(ui.messagebox, "messageYes");
		ui.messageYes.AddComponent<Button>();
		Label(ui.messageYes, "Text", string.Empty);
		ui.messageNo = Add(ui.messagebox, "messageNo");
		ui.messageNo.AddComponent<Button>();
		Label(ui.messageNo, "Text", string.Empty);
		ui.messageClose = Add(ui.messagebox, "messageClose");

		ui.inputname = Add(canvas, "inputname");
		Add(ui.inputname, "hint").AddComponent<InputField>().text = "请输入测试名";
		Add(ui.inputname, "empty").AddComponent<InputField>();
		Add(ui.inputname, "name").AddComponent<InputField>().text = "Tester";
		ui.startText = Label(canvas, "startText", "Tap to start", false).gameObject;

		ui.loginReward = Add(canvas, "loginReward", false);
		ui.rewardBox = Add(ui.loginReward, "rewardBox");
		ui.rewardBox.AddComponent<Animator>();
		ui.rewardSpiritText = Add(ui.loginReward, "rewardSpiritText", false);
		Label(ui.rewardSpiritText, "Text", string.Empty);
		ui.rewardReviveText = Add(ui.loginReward, "rewardReviveText", false);
		Label(ui.rewardReviveText, "Text", string.Empty);
		ui.rewardBoxOpenEffect = Add(ui.loginReward, "effect", false);

		GameObject activity = Add(canvas, "Activity");
		activity.AddComponent<M_7dayShowCheck>();
		GameObject cells = Add(Add(activity, "7day", false), "C");
		for (int day = 1; day <= 7; day++)
		{
			// Each cell must be named by its day number. Acitivity7DayInit.refreshUI parses
			// transform.parent.name and reads _7dayConfig[day - 1], so cell "3" shows index 2.
			Label(Add(cells, day.ToString()), "Content", string.Empty).gameObject.AddComponent<Acitivity7DayInit>();
		}
		// This is 7day/C/button, a path Program.Press can reach once the 7day panel is shown.
		GameObject claim = Add(cells, "button");
		claim.AddComponent<Button>();
		claim.AddComponent<Image>();

		ui.blimAnimator = Add(canvas, "blim").AddComponent<Animator>();
		ui.blimAnimator.enabled = false;
		ui.skinsComingSoon = Add(canvas, "skinsComingSoon").AddComponent<Animator>();
		GameObject effects = Add(null, "Effects", false);
		ui.psGrow = Add(effects, "psGrow").AddComponent<ParticleSystem>();
		ui.click = Add(effects, "click").AddComponent<AudioSource>();

		GameObject player = Add(null, "mc", false);
		ui._mc = player.AddComponent<mc>();
		ui._mc.progression = progression;
		GameObject level = Add(null, "Base", false);
		Base game = level.AddComponent<Base>();
		for (int i = 0; i <= 10; i++)
		{
			game.platforms.Add(Add(level, "platform" + i));
		}

		// Roots are activated in this order, and each SetActive sends Awake and OnEnable to the
		// scripts under that root. Until then, mc.Instance and Base.Instance find nothing, because
		// FindObjectOfType skips inactive objects.
		foreach (GameObject root in new[] { canvas, effects, player, level })
		{
			root.SetActive(true);
		}
		// Start runs here, not during activation.
		SceneHost.Frame();
	}

	static GameObject Add(GameObject parent, string name, bool active = true)
	{
		GameObject g = new GameObject(name);
		g.SetActive(active);
		// The active flag is set while the object still has no parent. Parenting afterwards sends
		// no messages.
		g.transform.SetParent(parent?.transform);
		return g;
	}

	static Text Label(GameObject parent, string name, string text, bool active = true)
	{
		Text label = Add(parent, name, active).AddComponent<Text>();
		label.text = text;
		return label;
	}

	static Sprite Blank(string name)
	{
		return new Sprite { name = name };
	}

	// A shop panel with an offer per reward type, whose button calls UI.OpenNOADBox(type).
	static T Shop<T>(UI ui, GameObject panel) where T : addGiftItem, new()
	{
		for (int type = 1; type <= 2; type++)
		{
			// Captures a copy of the loop variable. The loop's own variable is shared across
			// iterations and ends at 3, so listeners that captured it would all call
			// OpenNOADBox(3).
			int offer = type;
			Label(panel, type.ToString(), type == 1 ? "Watch an ad: spirit" : "Watch an ad: revive money")
				.gameObject.AddComponent<Button>().onClick.AddListener(() => ui.OpenNOADBox(offer));
		}
		// The component is added after the offers exist. On the inactive giftShop panel, its Awake
		// waits until the panel is shown.
		return panel.AddComponent<T>();
	}

	// A private [SerializeField] field, as the inspector sets it.
	static void Set(object script, string field, object value)
	{
		// GetField with NonPublic finds only private fields declared on the script's own type, not
		// those declared on its base classes.
		script.GetType().GetField(field, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).SetValue(script, value);
	}
}
