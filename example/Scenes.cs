/*
 * Builds every scene of the game in code. Register maps each scene name to a builder in
 * Engine.Scenes, and Host.Start calls it before it loads "Start". Builders make objects with Make,
 * Text, Button, DialogButton and Prefab, then set the fields the game's scripts read; a prefab is
 * filled under its root before Engine.Prefab receives it. Start builds the objects that live on
 * across scenes, and every scene builder calls Common for the camera, transition, button handlers
 * and music. All buttons share one click effect object, cached in click.
 */
using UnityEngine;

/// <summary>
/// Each scene the game loads, with only the objects and fields its scripts use. Objects are named
/// after what a player taps or reads: a button by its ButtonType, a text by what it shows.
/// </summary>
public static partial class Scenes
{
	/// <summary>
	/// Created by Click on first use and then handed to every button and prefab that asks for one.
	/// </summary>
	static GameObject click;

	public static void Register()
	{
		Engine.Scenes["Start"] = Start;
		string[] tutorials = { "0_tutorial_1", "0_tutorial_2", "0_tutorial_3", "0_tutorial_4", "0_tutorial_5" };
		string[] italian = { "0_tutorial_1_it.png", "0_tutorial_2_it.png", "0_tutorial_3_it.jpg", "0_tutorial_4_it.jpg", "0_tutorial_5_ITA.jpg" };
		string[] english = { "0_tutorial_1.png", "0_tutorial_2.png", "0_tutorial_3.png", "0_tutorial_4.png", "0_tutorial_5.jpg" };
		// english, italian and next line up by index; the last page gets ENDTUT_BUTTON instead of
		// a next button.
		ButtonType[] next = { ButtonType.NEXT_TUT1, ButtonType.NEXT_TUT2, ButtonType.NEXT_TUT3, ButtonType.NEXT_TUT4, ButtonType.ENDTUT_BUTTON };
		for (int i = 0; i < tutorials.Length; i++)
		{
			// Each lambda gets its own copy of i. The for variable is one shared variable, so
			// capturing it would make every page run with i = 5 and index past the arrays.
			int page = i;
			// Keys are one-based: page 0 becomes Tut1 and page 4 becomes Tut5.
			Engine.Scenes["Tut" + (i + 1)] = () => Tutorial(english[page], italian[page], next[page]);
		}
		Engine.Scenes["Home"] = Home;
		Engine.Scenes["SignIn"] = SignIn;
		Engine.Scenes["Lobby"] = Lobby;
		RegisterBattle();
		RegisterCards();
	}

	// The first scene: the intro, the art download and the objects that live on.
	static void Start()
	{
		Make<VideoIntro>("VideoIntro");
		// The loading text is placed low at y -3 and handed to DownloadManager.
		Make<DownloadManager>("DownloadManager").loadingText = Text("LoadingText", 0, -3);
		PlayerData data = Make<PlayerData>("PlayerData");
		data.levelUpPrefab = Prefab("LevelUpDialog", root =>
		{
			LevelUp levelUp = root.AddComponent<LevelUp>();
			levelUp.level = Text("LevelText", 0, 1, root.transform);
			levelUp.reward = Text("RewardText", 0, 0, root.transform);
			// The level up dialog closes through its OK dialog button.
			DialogButton(ButtonType.OK_BUTTON, root.transform, 0, -1);
		});
		SoundManager sound = Make<SoundManager>("SoundManager");
		// The AudioSource goes beside SoundManager; each clip is a bare AudioClip made by Clip and
		// carries only its name.
		sound.gameObject.AddComponent<AudioSource>();
		sound.buttonClick = Clip("button_click");
		sound.lightning = Clip("lightning");
		sound.death = Clip("card_destroyed");
		sound.directDamage = Clip("direct_damage");
		sound.fire = Clip("fire");
		sound.ice = Clip("ice");
		sound.heal = Clip("heal");
		sound.inhibit = Clip("inhibit");
		sound.meditation = Clip("meditation");
		sound.redSlash = Clip("red_slash");
		sound.slash = Clip("slash");
		sound.stun = Clip("stun");
		sound.gameMusic = Clip("game_music");
		// ServerHelper's Awake keeps the first instance across scene loads and destroys any later
		// copy.
		Make<ServerHelper>("ServerHelper");
		Make<DontDestroyButtons>("PersistentButtons");
		Common();
	}

	static void Tutorial(string english, string italian, ButtonType next)
	{
		// One background object holds both file names, English and Italian; its sprite renderer
		// starts without a sprite.
		TutorialBgLoad background = Make<TutorialBgLoad>("Background");
		background.gameObject.AddComponent<SpriteRenderer>();
		background.tutFileNameEN = english;
		background.tutFileNameIT = italian;
		Button(next, 4, -3);
		// Only the third page, whose button is NEXT_TUT3, gets the sample card: a ViewCard with a
		// frame, an HP bar and five stat groups, with no ability group.
		if (next == ButtonType.NEXT_TUT3)
		{
			ViewCard card = Make<ViewCard>("SampleCard", -3, 1);
			card.gameObject.AddComponent<Collider>();
			card.spriteFrame = Make<SpriteRenderer>("SampleFrame", 0, 0, card.transform);
			card.spriteHp = Make<SpriteRenderer>("SampleHp", 0, -1, card.transform);
			card.nameTextObject = TextGroup("SampleName", card.transform);
			card.rareTextObject = TextGroup("SampleRarity", card.transform);
			card.speedTextObject = TextGroup("SampleSpeed", card.transform);
			card.attackTextObject = TextGroup("SampleAttack", card.transform);
			card.defenseTextObject = TextGroup("SampleDefense", card.transform);
		}
		Common();
	}

	static void Home()
	{
		StartButton start = Make<StartButton>("StartButton", 0, -1);
		start.buttonOn = Click();
		start.gameObject.AddComponent<Collider>();
		Button(ButtonType.BUTTON_PLAY, -3, -3);
		Button(ButtonType.FB_LOGIN_BUTTON, 3, -3);
		// SceneScale goes on the title camera's own object, with two more cameras for the title
		// texts.
		SceneScale scale = Make<Camera>("TitleCamera").gameObject.AddComponent<SceneScale>();
		scale.camText1 = Make<Camera>("TitleTextCamera1");
		scale.camText2 = Make<Camera>("TitleTextCamera2");
		Common();
	}

	static void SignIn()
	{
		// The same TextMesh is the input's textField and the submit's user_name.
		TextMesh name = Text("UserName", 0, 1);
		Make<TextFieldInput>("TextField", 0, 1).textField = name;
		SubmitUserName submit = Make<SubmitUserName>("SubmitUserName", 0, -1);
		submit.user_name = name;
		// StartGameButton sits on the submit object and carries the shared click effect.
		submit.gameObject.AddComponent<StartGameButton>().buttonOn = Click();
		Common();
	}

	static void Lobby()
	{
		UserInfo();
		Make<LobbyManager>("LobbyManager");
		ButtonType[] buttons = {
			ButtonType.CAMPAIGN_BUTTON, ButtonType.DUEL_BUTTON, ButtonType.MANAGE_BUTTON, ButtonType.DEFENSE_BUTTON,
			ButtonType.TRADE_BUTTON, ButtonType.PACK_STORE_BUTTON, ButtonType.FRIEND_BUTTON, ButtonType.SETTINGS_BUTTON,
			ButtonType.GPGS_BUTTON, ButtonType.STARTTUT_BUTTON, ButtonType.REDEEM_CODE
		};
		// Five buttons to a row: x = -4 + 2(i % 5), y = -1 - 1.5(i / 5) with integer division. i 7
		// gives (0, -2.5), and i 10, REDEEM_CODE, is alone on the third row at (-4, -4).
		for (int i = 0; i < buttons.Length; i++)
			Button(buttons[i], -4 + 2 * (i % 5), -1 - 1.5f * (i / 5));
		TextMesh code = Text("RedeemCode", 2, -4);
		// The code text is tagged RedeemCode and sits at (2, -4), the same spot as its input
		// field.
		code.tag = "RedeemCode";
		Make<TextFieldInput>("RedeemCodeField", 2, -4).textField = code;
		SpriteRenderer background = Make<SpriteRenderer>("LobbyBackground", 0, 0);
		background.sprite = Resources.Load<Sprite>("lobby_new");
		// The English background is set on the renderer directly; the Italian sprite is only
		// handed to BGLocalization.
		background.gameObject.AddComponent<BGLocalization>().it_sprite = Resources.Load<Sprite>("lobby_new_it");
		background.gameObject.AddComponent<SetRenderQueue>();
		Text("ItalianBadge", 6, 3).gameObject.AddComponent<BGLocalizationToggle>();
		Text("LevelLabel", -5, 4.5f).gameObject.AddComponent<LocalizeTextMesh>().localize_string = "Localize_Level";
		Make<SingleCameraScale>("LobbyCameraScale").cam = Make<Camera>("LobbyCamera");
		Common();
	}

	// What every scene with buttons has: the camera, the fade, the button handlers and a copy of
	// each object that lives on, which removes itself when the first one is there.
	static void Common()
	{
		// Each scene gets its own camera tagged MainCamera.
		Make<Camera>("Main Camera").tag = "MainCamera";
		Make<SceneTransition>("SceneTransition");
		ButtonManager buttons = Make<ButtonManager>("ButtonManager");
		buttons.settingsDialogPrefab = Prefab("SettingsDialog", root =>
		{
			SettingsManager settings = root.AddComponent<SettingsManager>();
			// Each on/off pair shares one position: the tunes pair at (-1, 1) and the sfx pair at
			// (1, 1). SettingsManager holds all four objects.
			settings.tunesOnButton = DialogButton(ButtonType.TUNES_ON, root.transform, -1, 1).gameObject;
			settings.tunesOffButton = DialogButton(ButtonType.TUNES_OFF, root.transform, -1, 1).gameObject;
			settings.sfxOnButton = DialogButton(ButtonType.SFX_ON, root.transform, 1, 1).gameObject;
			settings.sfxOffButton = DialogButton(ButtonType.SFX_OFF, root.transform, 1, 1).gameObject;
			DialogButton(ButtonType.LEARN_MORE, root.transform, -2, 0);
			DialogButton(ButtonType.GIS_BUTTON, root.transform, 2, 0);
			DialogButton(ButtonType.UPDATE_BUTTON, root.transform, 0, 0);
			DialogButton(ButtonType.OK_BUTTON, root.transform, 0, -1);
		});
		// The defense-required dialog has one SET_DEFENSE_BUTTON plus the OK that Dialog adds.
		buttons.defReqDialogPrefab = Dialog("DefReqDialog", ButtonType.SET_DEFENSE_BUTTON);
		buttons.storePrefab = Prefab("GoldStore", root =>
		{
			root.AddComponent<Store>();
			// Five gold buttons, 2 apart from x -4 to 4 on row y 1, with OK below.
			ButtonType[] gold = { ButtonType.GOLD_STORE_4, ButtonType.GOLD_STORE_9, ButtonType.GOLD_STORE_19, ButtonType.GOLD_STORE_49, ButtonType.GOLD_STORE_99 };
			for (int i = 0; i < gold.Length; i++)
				DialogButton(gold[i], root.transform, -4 + 2 * i, 1);
			DialogButton(ButtonType.OK_BUTTON, root.transform, 0, -1);
		});
		buttons.notEnoughSilverDialogPrefab = Dialog("NotEnoughSilverDialog");
		buttons.shareDialogPrefab = Dialog("ShareDialog", ButtonType.SHARE_ON_FACEBOOK_LOGIN_BUTTON, ButtonType.SHARE_ON_TWITTER_LOGIN_BUTTON,
			ButtonType.SHARE_ON_EMAIL_LOGIN_BUTTON, ButtonType.SHARE_ON_SMS_LOGIN_BUTTON, ButtonType.DSHARE_ON_FACEBOOK_LOGIN_BUTTON,
			ButtonType.DSHARE_ON_EMAIL_LOGIN_BUTTON, ButtonType.DSHARE_ON_SMS_LOGIN_BUTTON, ButtonType.ENTER_LOBBY_BUTTON);
		NoDataConnection connection = Make<NoDataConnection>("NoDataConnection");
		// Its text is set here directly, and its OK_CONNECT_BUTTON is a child below it.
		connection.gameObject.AddComponent<TextMesh>().text = "Please make sure you have data connection";
		DialogButton(ButtonType.OK_CONNECT_BUTTON, connection.transform, 0, -1);
		Make<DialogButtonManager>("DialogButtonManager");
		// The two masks sit at the top and bottom edges, at y 5 and -5.
		Make<TopBottomMasking>("TopMask", 0, 5);
		Make<TopBottomMasking>("BottomMask", 0, -5);
		Music music = Make<Music>("Music");
		music.gameObject.AddComponent<AudioSource>();
		music.lobby_music = Clip("lobby_music");
	}

	static void UserInfo()
	{
		UserTextInformation info = Make<UserTextInformation>("UserTextInformation", 0, 4);
		info.expBar = Make<SpriteRenderer>("ExpBar", -3, 4);
		info.experienceText = Text("Experience", -3, 3.5f);
		info.levelText = Text("Level", -5, 4);
		info.silverCoinText = Text("Silver", 3, 4);
		info.goldCoinText = Text("Gold", 5, 4);
	}

	// A dialog prefab: the given buttons and an OK_BUTTON that closes it.
	static GameObject Dialog(string name, params ButtonType[] ids)
	{
		return Prefab(name, root =>
		{
			for (int i = 0; i < ids.Length; i++)
				DialogButton(ids[i], root.transform, -4 + 2 * (i % 5), 1 - (i / 5));
			DialogButton(ButtonType.OK_BUTTON, root.transform, 0, -2);
		});
	}

	static GameObject Prefab(string name, System.Action<GameObject> fill)
	{
		GameObject root = new GameObject(name);
		// fill runs before Engine.Prefab, so every child it makes is already under root when the
		// prefab is taken.
		fill(root);
		return Engine.Prefab(root);
	}

	static GameObject Click()
	{
		// Made only once, on the first call, and returned from then on.
		if (click == null)
			click = Engine.Prefab(new GameObject("ClickEffect"));
		return click;
	}

	static AudioClip Clip(string name) { return new AudioClip { name = name }; }

	static GameObject Make(string name, float x = 0, float y = 0, Transform parent = null)
	{
		GameObject go = new GameObject(name);
		// The parent is set first so x and y become the position relative to it; with a null
		// parent they are the world position.
		go.transform.parent = parent;
		go.transform.localPosition = new Vector3(x, y, 0);
		return go;
	}

	static T Make<T>(string name, float x = 0, float y = 0, Transform parent = null) where T : Component, new()
	{
		return Make(name, x, y, parent).AddComponent<T>();
	}

	static TextMesh Text(string name, float x, float y, Transform parent = null) { return Make<TextMesh>(name, x, y, parent); }

	static Button Button(ButtonType id, float x, float y, Transform parent = null)
	{
		// The object is named after its ButtonType, e.g. LOBBY_BUTTON, and gets the shared click
		// effect and a collider.
		Button button = Make<Button>(id.ToString(), x, y, parent);
		button.buttonID = id;
		button.buttonOn = Click();
		button.gameObject.AddComponent<Collider>();
		return button;
	}

	static DialogButton DialogButton(ButtonType id, Transform parent, float x, float y)
	{
		// Same as Button, but the parent comes before the coordinates and the click goes into
		// buttonEffect.
		DialogButton button = Make<DialogButton>(id.ToString(), x, y, parent);
		button.buttonID = id;
		button.buttonEffect = Click();
		button.gameObject.AddComponent<Collider>();
		return button;
	}
}
