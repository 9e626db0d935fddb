/*
 * Registers and builds the card screens, the store and the friends screen. MyCards, Trade,
 * ViewPack and both team setup scenes start from CardScreen, which makes the card holder, camera,
 * collection, scroller and lobby button, and then add their own manager and buttons. DefenseSetup
 * and OffenseSetup run the same TeamSetup, which differs only in its save button. Every builder
 * calls Common, and TeamSetup adds its formation dialog after it.
 */
using System.Linq;
using UnityEngine;

// The card screens (my cards, defense and offense setup, trade, a new pack), the store and friends.
public static partial class Scenes
{
	static void RegisterCards()
	{
		Engine.Scenes["MyCards"] = () =>
		{
			CardScreen();
			Make<MyCardsManager>("MyCardsManager");
			Common();
		};
		// Both keys build the same screen; only the save button, SET_DEFENSE_BUTTON or
		// SET_OFFENSE_BUTTON, differs.
		Engine.Scenes["DefenseSetup"] = () => TeamSetup(ButtonType.SET_DEFENSE_BUTTON);
		Engine.Scenes["OffenseSetup"] = () => TeamSetup(ButtonType.SET_OFFENSE_BUTTON);
		Engine.Scenes["Trade"] = () =>
		{
			CardScreen();
			TradeCardManager trade = Make<TradeCardManager>("TradeCardManager");
			// Ten trade slots 1.2 apart along y 3: i 0 gives x -5.4 and i 9 gives 5.4, centred on
			// the screen.
			trade.Positions = Enumerable.Range(0, 10).Select(i => new Vector3(-5.4f + 1.2f * i, 3, 0)).ToArray();
			Button(ButtonType.SUBMIT_TRADE, 6, -4);
			Common();
		};
		Engine.Scenes["ViewPack"] = () =>
		{
			// A new pack is shown without the filter or its arrow buttons.
			CardScreen(false);
			Make<ViewPackManager>("ViewPackManager");
			Common();
		};
		Engine.Scenes["Store"] = Store;
		Engine.Scenes["Friends"] = Friends;
	}

	// What every card screen has: the holder the cards scroll in, their camera, the collection,
	// the filter and the scroller behind the cards.
	static void CardScreen(bool filter = true)
	{
		// The holder goes into no script field; it carries only the CardHolder tag.
		Make("CardHolder").tag = "CardHolder";
		CardCollection collection = Make<CardCollection>("CardCollection");
		// The same camera object goes to both the collection and CardViewScale.
		collection.camera = Make<Camera>("CardCamera");
		Make<CardViewScale>("CardViewScale").cardViewCamera = collection.camera;
		collection.cardCountText = Text("CardCount", 5, 4.5f);
		// Each card screen builds its own card prefab, with its large view, through CardPrefab.
		collection.myCardPrefab = CardPrefab();
		// The scroller sits below the screen at y -8 and has a collider, like the tappable objects
		// here.
		Make<TouchScrolling>("TouchScrolling", 0, -8).gameObject.AddComponent<Collider>();
		Button(ButtonType.LOBBY_BUTTON, -6, 4.5f);
		if (filter)
		{
			// With filter false, no CardFilter and no arrow buttons exist in the scene.
			Make<CardFilter>("CardFilter").filterText = Text("FilterText", 0, 4.5f);
			Button(ButtonType.FILTER_LEFT, -2, 4.5f);
			Button(ButtonType.FILTER_RIGHT, 2, 4.5f);
		}
	}

	static void TeamSetup(ButtonType save)
	{
		CardScreen();
		DefenseManager defense = Make<DefenseManager>("DefenseManager");
		// Eleven positions 1.2 apart along y 3, from x -6 to 6 (i 10 gives -6 + 12). positionText
		// holds ten labels at y 3.8, from x -6 to 4.8, so the position at x 6 has no label.
		defense.DefensePositions = Enumerable.Range(0, 11).Select(i => new Vector3(-6 + 1.2f * i, 3, 0)).ToArray();
		defense.textCount = Text("CardCounter", 6, 4.5f);
		defense.positionText = Enumerable.Range(0, 10).Select(i => Text("Position" + (i + 1), -6 + 1.2f * i, 3.8f)).ToArray();
		Button(save, 6, -4);
		Common();
		// After Common, so its buttons are the dialog buttons that block the scene's until it closes.
		GameObject formations = Make("FormationDialog");
		formations.tag = "TeamSetup";
		DialogButton(ButtonType.SET_TEAM_433, formations.transform, -2, 0);
		DialogButton(ButtonType.SET_TEAM_343, formations.transform, 0, 0);
		DialogButton(ButtonType.SET_TEAM_334, formations.transform, 2, 0);
	}

	static void Store()
	{
		ShopManager shop = Make<ShopManager>("ShopManager");
		// The card shop panel starts active and holds the three pack buttons, at x -3, 0 and 3,
		// and the preview.
		shop.cardShopPanel = Make("CardShopPanel");
		Button(ButtonType.PACKTYPE_SILVER, -3, 0, shop.cardShopPanel.transform);
		Button(ButtonType.PACKTYPE_GOLD, 0, 0, shop.cardShopPanel.transform);
		Button(ButtonType.PACKTYPE_IRONCLAD, 3, 0, shop.cardShopPanel.transform);
		PackStoreButton preview = Make<PackStoreButton>("PackPreview", 0, 2, shop.cardShopPanel.transform);
		preview.buttonOn = Click();
		shop.factionPanel = Make("FactionPanel");
		// The faction panel starts hidden.
		shop.factionPanel.SetActive(false);
		FactionDescription factions = Make<FactionDescription>("FactionDescription", 0, 0, shop.factionPanel.transform);
		// Eleven faction texts stack 0.5 apart, from y 3 down to -2, as children of
		// FactionDescription.
		factions.DARK_SQUAD_DESCRIPTION = Text("DarkSquad", 0, 3, factions.transform);
		factions.BRONXBEAT_DESCRIPTION = Text("Bronxbeat", 0, 2.5f, factions.transform);
		factions.PIRATES_DESCRIPTION = Text("Pirates", 0, 2, factions.transform);
		factions.COWBOYS_DESCRIPTION = Text("Cowboys", 0, 1.5f, factions.transform);
		factions.MAORI_DESCRIPTION = Text("Maori", 0, 1, factions.transform);
		factions.FLYING_THAI_DESCRIPTION = Text("FlyingThai", 0, 0.5f, factions.transform);
		factions.PUNKS_DESCRIPTION = Text("Punks", 0, 0, factions.transform);
		factions.BLACK_WIDOWS_DESCRIPTION = Text("BlackWidows", 0, -0.5f, factions.transform);
		factions.KAOS_TEAM_DESCRIPTION = Text("KaosTeam", 0, -1, factions.transform);
		factions.VIKINGS_DESCRIPTION = Text("Vikings", 0, -1.5f, factions.transform);
		factions.VAMPYRES_DESCRIPTION = Text("Vampyres", 0, -2, factions.transform);
		// The two tab buttons sit at the top, at x -2 and 2, beside the lobby button.
		Button(ButtonType.CARD_SHOP_BUTTON, -2, 4.5f);
		Button(ButtonType.FACTION_BUTTON, 2, 4.5f);
		Button(ButtonType.LOBBY_BUTTON, -6, 4.5f);
		UserInfo();
		// The store's camera scale has five layer cameras plus a dialog and an effect camera.
		OtherCameraScale scale = Make<OtherCameraScale>("StoreCameraScale");
		scale.dialogCam = Make<Camera>("StoreDialogCamera");
		scale.layerCam1 = Make<Camera>("StoreLayer1");
		scale.layerCam2 = Make<Camera>("StoreLayer2");
		scale.layerCam3 = Make<Camera>("StoreLayer3");
		scale.layerCam4 = Make<Camera>("StoreLayer4");
		scale.layerCam5 = Make<Camera>("StoreLayer5");
		scale.effectCam = Make<Camera>("StoreEffectCamera");
		Common();
	}

	static void Friends()
	{
		GameObject holder = Make("FriendsHolder");
		// The manager sits off screen at y -8 with a collider and shares the holder object made
		// above.
		FriendsManager friends = Make<FriendsManager>("FriendsManager", 0, -8);
		friends.gameObject.AddComponent<Collider>();
		friends.friendsHolder = holder;
		// friendsProfile has to be assigned before the icon prefab is built, because Prefab runs
		// the icon's fill at once and it copies friends.friendsProfile. Swapping the two would
		// give every icon null.
		friends.friendsProfile = Prefab("FriendView", root =>
		{
			root.tag = "LargeCardView";
			root.AddComponent<Collider>();
			FriendView view = root.AddComponent<FriendView>();
			view.profileImage = Make<SpriteRenderer>("ProfileImage", -3, 0, root.transform);
			view.nameText = Text("FriendName", 0, 2, root.transform);
			view.levelText = Text("FriendLevel", 0, 1, root.transform);
			view.noOfCardText = Text("FriendCards", 0, 0, root.transform);
			view.Shadow = Prefab("Shadow", shadow => { });
			// A Dialog with no extra ids, so it holds only its OK_BUTTON.
			view.noDataPrefab = Dialog("NoFriendData");
			Make<ChallengeFriendButton>("ChallengeFriendButton", 0, -2, root.transform).gameObject.AddComponent<Collider>();
		});
		friends.friendIcon = Prefab("FriendIcon", root =>
		{
			root.AddComponent<SpriteRenderer>();
			root.AddComponent<Collider>();
			FriendsButton button = root.AddComponent<FriendsButton>();
			button.friendsName = Text("FriendIconName", 0, 0, root.transform);
			button.friendsProfile = friends.friendsProfile;
		});
		Button(ButtonType.LOBBY_BUTTON, -6, 4.5f);
		Common();
	}
}
