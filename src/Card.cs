/*
 * Manages one card's display, its battle effects and its selection by touch in a Unity scene. A
 * card is set up through InitializeCard (battle, placed on a side and slot) or InitializeCardData
 * (collection, with a database id). Both load the card's sprite from a team-and-id resource path,
 * refresh the text meshes and schedule the health bar update. Attack and the status methods spawn
 * effect prefabs, then start coroutines that after half a second show the hit on the target and a
 * floating amount text. OnMouseDown and CheckIfCardTouched route the card to whichever defense,
 * trade or card-list manager singleton exists.
 */
using UnityEngine;
using System.Collections;

public class Card : MonoBehaviour {
	
	/// <summary>
	/// Index into BattleManager's playerOne or playerTwo slot position arrays, picked by
	/// isPlayerOne. Attack and TakeDirectDamage also use it to find the y of the same index in the
	/// opposite row.
	/// </summary>
	public int slot;					// battlefield where the card is placed
	internal int maxHealth;				// original health
	/// <summary>
	/// Written through SetCardHealth, which caps it at maxHealth; a value of 0 or less destroys the
	/// card when the delayed health update runs.
	/// </summary>
	internal int currentHealth;			// remaining health point
	internal int defense;				// defense power
	internal int attack;				// attack power
	internal int speed;					// speed indicator
	internal int cardID;				// card id of this card.
	/// <summary>
	/// GetCardName turns teams 1 to 11 into a sprite name prefix; team 12 always maps to one fixed
	/// sprite.
	/// </summary>
	internal int teamID;
	internal bool isPlayerOne;
	internal string cardName;			// name of card (not actual)
	/// <summary>
	/// SetCardRarityText reads this as a one-letter code: C, U, R, E or L.
	/// </summary>
	internal string cardRarity;			// legendary, exotic, ...
	/// <summary>
	/// Keeps its previous value, null on a fresh card, when cardRarity is not one of the five known
	/// letters.
	/// </summary>
	internal string cardRarityText;		// the localized text.
	internal string cardAbility;		// ability of this card (only for displaying)
	/// <summary>
	/// Only DestroyCard sets this to true.
	/// </summary>
	internal bool isDead = false;		// determines if the card is dead
	/// <summary>
	/// Only InitializeCardData sets this.
	/// </summary>
	internal int cardDBID;
	
	/// <summary>
	/// Neither initializer sets this; ViewCardSize passes it to the large card view.
	/// </summary>
	public string cardAbilityDescription;
	
	/// <summary>
	/// Hidden in Awake, shown by ShowEffectIcon and hidden again by its timer.
	/// </summary>
	public SpriteRenderer effect_icon;
	public SpriteRenderer spriteFrame;	// used for displaying the border (plastic, metal, ...)
	/// <summary>
	/// DelayHealthInformation sets its y scale to currentHealth/maxHealth.
	/// </summary>
	public SpriteRenderer spriteHp;		// this sprite scales down as the cards receives damage.
	
	/// <summary>
	/// One sprite per EffectIcon value; ShowEffectIcon maps each value to its field.
	/// </summary>
	public Sprite e_attack;
	public Sprite e_buff;
	public Sprite e_counter;
	public Sprite e_debuff;
	public Sprite e_dot;
	public Sprite e_heal;
	public Sprite e_immune;
	public Sprite e_revive;
	public Sprite e_speed;
	public Sprite e_stun;
	public Sprite e_taunt;
	
	public UseCardButton useCardButton;	// displays a use button when the card is touched
	
	// text prefabs
	public GameObject nameTextObject;
	/// <summary>
	/// Every child of these text objects must carry a TextMesh, because each setter writes the same
	/// string into all children.
	/// </summary>
	public GameObject abilityTextObject;
	public GameObject rareTextObject;
	public GameObject speedTextObject;
	public GameObject attackTextObject;
	public GameObject defenseTextObject;
	
	/// <summary>
	/// Attack turns this on and ShowAmountText turns it off, whatever the effect type.
	/// </summary>
	public GameObject glow;
	
	// card positions - not used now
	ArrayList cardPosition = new ArrayList ();
	
	// prefabs for effects
	public GameObject atkFirePrefab, atkLightningPrefab, atkIcePrefab, atkAirPrefab;
	public GameObject meditationPrefab, damagePrefab, iceDamagePrefab, fireDamagePrefab, lightningDamagePrefab, slashDamagePrefab, 
		healPrefab, stunPrefab, burnPrefab, inhibitPrefab, destroyedPrefab;
	
	/// <summary>
	/// ShowAmountText creates one instance of this for each effect.
	/// </summary>
	public TextMesh amountTextPrefab;
	
	// Used for determining the position of a card when it goes back to its original position.
	public Vector3 originaCardPosition;
	/// <summary>
	/// Captured in Start and restored by NormalCardSize.
	/// </summary>
	public Vector3 originaCardScale;
	
	internal bool isSelecting = false;
	/// <summary>
	/// Cleared by NormalSizeAnimationComplete and ViewingSizeAnimationComplete.
	/// </summary>
	internal bool busy = false;				// determines if the card is animating
	internal bool shouldShowSelectButton;
	
	private Vector3 initialTouchPos;
	
	// Card values - Name, HP, Def, Atk, Spd, Rarity, playerOne, BattlefieldSlot, cardID, teamID, Ability, use card enabled
	public void InitializeCard (string _name, int _hp, int _def, int _atk, int _spd, string rarity, bool _playerOne, int _slot, int _cardID, int _teamID, string _ability, bool isUseCardEnabled) {
		// Health starts full. _slot must be a valid index into BattleManager.instance's slot
		// arrays for the chosen side.
		maxHealth		= _hp;		// max health
		defense			= _def;		// max defense
		attack			= _atk;		// max attack
		speed			= _spd;		// max speed
		slot			= _slot;	// slot value, indicates the battlefield slot of this card.
		cardName		= _name;	// card name
		currentHealth	= maxHealth;	
		cardAbility		= _ability;
		cardID			= _cardID;
		teamID			= _teamID;
		
		shouldShowSelectButton = isUseCardEnabled;
		
		cardRarity		= rarity;	// common, uncommon, legendary, rare, epic etc.
		isPlayerOne		= _playerOne;
		
		// Example: team 2, id 5 loads "Cards/viking5". Resources.Load returns null for a missing
		// path, which leaves the renderer without a sprite.
		Sprite s = Resources.Load<Sprite>(GetCardName(_cardID, _teamID));
		GetComponent<SpriteRenderer>().sprite = s;
		
		// Position is set in world space, so the card sits exactly on its slot whatever its parent
		// is.
		if (_playerOne == true) {	// init position according to player
			gameObject.transform.position = BattleManager.instance.playerOneSlotPositions[_slot];
		} else {
			gameObject.transform.position = BattleManager.instance.playerTwoSlotPositions[_slot];
		}
		
		// The setters read the fields assigned above, so they must run after them. cardRarity must
		// be non-null, because Equals on a null string throws.
		SetAbilityText();
		SetCardNameText();
		SetCardRarityText ();
		SetCardSpeedText ();
		SetCardAttackText ();
		SetCardDefenseText ();
		// Health shows on the bar only after the 0.5 second delay. With 0 hp the card is destroyed
		// at that point.
		SetCardHealth (maxHealth);
	}
	
	void SetCardNameText () {
		for (var i = 0; i < nameTextObject.transform.childCount; i++) {
			var tMesh = nameTextObject.transform.GetChild (i).GetComponent<TextMesh> ();
			tMesh.text = cardName;
		}
	}
	
	void SetAbilityText () {
		for (var i = 0; i < abilityTextObject.transform.childCount; i++) {
			var tMesh = abilityTextObject.transform.GetChild (i).GetComponent<TextMesh> ();
			// cardAbility is stored as a localization key, and the display shows its translated
			// text.
			tMesh.text = LocalizationText.GetText(cardAbility);
		}
	}
	
	void SetCardRarityText () {
		// The letter codes map to localization keys; unknown letters leave cardRarityText
		// unchanged.
		if (cardRarity.Equals ("C")) {
			cardRarityText = LocalizationText.GetText ("LOCALIZE_COMMON");
		} else if (cardRarity.Equals ("U")) {
			cardRarityText = LocalizationText.GetText ("LOCALIZE_UNCOMMON");
		} else if (cardRarity.Equals ("R")) {
			cardRarityText = LocalizationText.GetText ("LOCALIZE_RARE");
		} else if (cardRarity.Equals ("E")) {
			cardRarityText = LocalizationText.GetText ("LOCALIZE_EXOTIC");
		} else if (cardRarity.Equals ("L")) {
			cardRarityText = LocalizationText.GetText ("LOCALIZE_LEGENDARY");
		}
		
		for (var i = 0; i < rareTextObject.transform.childCount; i++) {
			var tMesh = rareTextObject.transform.GetChild (i).GetComponent<TextMesh> ();
			tMesh.text = cardRarityText;
		}
	}
	
	void SetCardSpeedText () {
		for (var i = 0; i < speedTextObject.transform.childCount; i++) {
			var tMesh = speedTextObject.transform.GetChild (i).GetComponent<TextMesh> ();
			tMesh.text = speed.ToString ();
		}
	}
	
	void SetCardAttackText () {
		for (var i = 0; i < attackTextObject.transform.childCount; i++) {
			var tMesh = attackTextObject.transform.GetChild (i).GetComponent<TextMesh> ();
			tMesh.text = attack.ToString ();
		}
	}
	
	void SetCardDefenseText () {
		for (var i = 0; i < defenseTextObject.transform.childCount; i++) {
			var tMesh = defenseTextObject.transform.GetChild (i).GetComponent<TextMesh> ();
			tMesh.text = defense.ToString ();
		}
	}
	
	/// <summary>
	/// Only the upper bound is clamped. For example, 120 with maxHealth 100 stores 100, while
	/// negative values pass through unchanged.
	/// </summary>
	internal void SetCardHealth (int hp) {
		currentHealth = hp;
		
		if (currentHealth > maxHealth) {
			currentHealth = maxHealth;
		}
		
		// Invoked by method name, so renaming DelayHealthInformation silently stops the bar
		// update. Each call schedules its own update, and every update reads currentHealth at the
		// moment it fires.
		Invoke ("DelayHealthInformation", 0.5f);
	}
	
	internal void DelayHealthInformation () {
		// The float cast keeps the ratio from truncating to 0. For example, 30/120 gives a y scale
		// of 0.25. The x and z scales are kept.
		spriteHp.transform.localScale = new Vector3(spriteHp.transform.localScale.x, 
	                                            (float)currentHealth/maxHealth, 
	                                            spriteHp.transform.localScale.z);
		if (currentHealth <= 0) {
			SoundManager.instance.PlayDeathSound();
			DestroyCard ();
		}
	}
	
	public void UpdateCardSlot (int _slot) {
		// Only stores the index; MoveToNewBattleFieldSlot() performs the move.
		slot = _slot;
	}
	
	/// <summary>
	/// Spawns the meditation effect as a child, shifted 7 units down for player one and 1 unit down
	/// for player two, then shows the buff icon and an empty white amount text.
	/// </summary>
	internal void Meditation () {
		GameObject gObject = null;
		gObject = Instantiate (meditationPrefab, new Vector3(0,0,0), Quaternion.identity) as GameObject;
		gObject.transform.parent = gameObject.transform;
		if (isPlayerOne) {
			gObject.transform.localPosition = new Vector3(0, gObject.transform.localPosition.y-7.0f, 0);
		} else {
			gObject.transform.localPosition = new Vector3(0, gObject.transform.localPosition.y-1.0f, 0);
		}
		
		ShowEffectIcon(EffectIcon.e_buff);
		
		System.Collections.Hashtable hash = new System.Collections.Hashtable();
		// The string here is ignored; the Meditation branch of ShowAmountText sets empty text.
		hash.Add ("DamageAmount" , "Meditation");
		hash.Add ("DamageType", SkillType.Meditation);
		
		StartCoroutine ("ShowAmountText" , hash);
	}
	
	/// <summary>
	/// Shows only the burn effect, 4.5 units above the card's center, with no icon or amount text.
	/// </summary>
	internal void Burn () {
		GameObject gObject = null;
		gObject = Instantiate (burnPrefab, new Vector3(0,0,0), Quaternion.identity) as GameObject;
		gObject.transform.parent = gameObject.transform;
		gObject.transform.localPosition = new Vector3(0, gObject.transform.localPosition.y + 4.5f, 0);
	}

	/// <summary>
	/// Only SkillType.Heal gets a prefab here. ShowAmountText prints a Heal as a green "+amount" at
	/// the card's own height.
	/// </summary>
	internal void Boost (Card cardToBoost, SkillType boostType, int amount) {
		GameObject gObject = null;
		switch (boostType) {
		case SkillType.Heal:
			gObject = Instantiate (healPrefab, new Vector3(0,0,0), Quaternion.identity) as GameObject;
			break;
		}
		
		ShowEffectIcon(EffectIcon.e_heal);
		
		gObject.transform.parent = gameObject.transform;
		gObject.transform.localPosition = Vector3.zero;

		System.Collections.Hashtable hash = new System.Collections.Hashtable();
		hash.Add ("DamageAmount" , amount);
		hash.Add ("DamageType", boostType);

		StartCoroutine ("ShowAmountText" , hash);
	}

	/// <summary>
	/// Plays the stun effect on this card and shows the stun icon; the amount text is empty and
	/// red.
	/// </summary>
	internal void Stun () {
		GameObject gObject = Instantiate (stunPrefab, new Vector3(0,0,0), Quaternion.identity) as GameObject;
		ShowEffectIcon (EffectIcon.e_stun);
		gObject.transform.parent = gameObject.transform;
		gObject.transform.localPosition = Vector3.zero;
		
		System.Collections.Hashtable hash = new System.Collections.Hashtable();
		hash.Add ("DamageAmount" , "Stunned");
		hash.Add ("DamageType", SkillType.Stun);
		
		StartCoroutine ("ShowAmountText" , hash);
	}
	
	/// <summary>
	/// Same flow as Stun, using the inhibit prefab but the stun icon.
	/// </summary>
	internal void Inhibit () {
		GameObject gObject = Instantiate (inhibitPrefab, new Vector3(0,0,0), Quaternion.identity) as GameObject;
		ShowEffectIcon (EffectIcon.e_stun);
		gObject.transform.parent = gameObject.transform;
		gObject.transform.localPosition = Vector3.zero;
		
		System.Collections.Hashtable hash = new System.Collections.Hashtable();
		hash.Add ("DamageAmount" , "Inhibit");
		hash.Add ("DamageType", SkillType.Inhibit);
		
		StartCoroutine ("ShowAmountText" , hash);
	}
	
	/// <summary>
	/// Fire, Ice and Lightning spawn a projectile at this card and tween its y toward the target
	/// over 0.5 seconds. Slash and Air instead spawn their effect on this card 0.3 seconds later.
	/// </summary>
	internal void Attack (Card cardToAttack, SkillType skillType, int amount) {
		glow.SetActive(true);
		GameObject gObject = null;
		switch (skillType) {
		case SkillType.Fire:
			gObject = Instantiate (atkFirePrefab, new Vector3(0,0,0), Quaternion.identity) as GameObject;
			break;
		case SkillType.Ice:
			gObject = Instantiate (atkIcePrefab, new Vector3(0,0,0), Quaternion.identity) as GameObject;
			break;
		case SkillType.Lightning:
			gObject = Instantiate (atkLightningPrefab, new Vector3(0,0,0), Quaternion.identity) as GameObject;
			break;
		}
		
		if (skillType ==  SkillType.SlashAttack) {
			Invoke ("ShowSlashDamage", 0.3f);
		} else if (skillType ==  SkillType.AirAttack) {
			Invoke ("ShowAirAtkDamage", 0.3f);
		}
		else {
			gObject.transform.parent = gameObject.transform;
			gObject.transform.localPosition = Vector3.zero;
			
			// With no target, the projectile flies to the opposite row at this card's slot index.
			// For example, player one in slot 2 aims at playerTwoSlotPositions[2].y + 1.
			// DelayDamage then handles the hit through TakeDirectDamage.
			if (cardToAttack == null) {
				iTween.MoveTo (gObject, iTween.Hash ("y", ((isPlayerOne)?BattleManager.instance.playerTwoSlotPositions[slot].y + 1:BattleManager.instance.playerOneSlotPositions[slot].y + 1), 
				                                     "easetype", iTween.EaseType.easeInExpo, "time", 0.5f));
			} else {
				// With a target, player one aims at the target's local y + 1. Player two aims at
				// playerOneSlotPositions[slot].y + 1, using its own slot index.
				iTween.MoveTo (gObject, iTween.Hash ("y", ((isPlayerOne)?cardToAttack.transform.localPosition.y + 1:BattleManager.instance.playerOneSlotPositions[slot].y + 1), 
				                                     "easetype", iTween.EaseType.easeInExpo, "time", 0.5f));
			}
		}
		
		// One table is shared by both coroutines. DelayDamage reads DamagedCard and DamageType,
		// and ShowAmountText reads DamageType and DamageAmount.
		System.Collections.Hashtable hash = new System.Collections.Hashtable();
		hash.Add ("DamagedCard" , cardToAttack);
		hash.Add ("DamageType", skillType);
		hash.Add ("DamageAmount", amount);

		// Both coroutines wait 0.5 seconds, the same as the projectile tween. The hit effect and
		// the number therefore appear as it lands.
		StartCoroutine ("DelayDamage", hash);
		StartCoroutine ("ShowAmountText" , hash);
	}
	
	/// <summary>
	/// Plays a slash now, an air effect at 0.3 seconds and another slash at 0.6 seconds, then runs
	/// the same delayed damage and amount text as Attack.
	/// </summary>
	internal void ComboDeathAttack (Card cardToAttack, SkillType skillType , int amount) {
		ShowSlashDamage ();
		
		Invoke ("ShowAirAtkDamage", 0.3f);
		Invoke ("ShowSlashDamage", 0.6f);
		System.Collections.Hashtable hash = new System.Collections.Hashtable();
		hash.Add ("DamagedCard" , cardToAttack);
		hash.Add ("DamageType", skillType);
		hash.Add ("DamageAmount", amount);
		
		StartCoroutine ("DelayDamage", hash);
		StartCoroutine ("ShowAmountText" , hash);
	}
	
	/// <summary>
	/// The effect is parented at the card's center, then moved 7 units up for player one or 7 units
	/// down for player two.
	/// </summary>
	void ShowSlashDamage () {
		GameObject gObject = Instantiate (slashDamagePrefab, new Vector3(0,0,0), Quaternion.identity) as GameObject;
		gObject.transform.parent = gameObject.transform;
		gObject.transform.localPosition = Vector3.zero;
		if (isPlayerOne) {
			gObject.transform.localPosition = new Vector3(gObject.transform.localPosition.x, gObject.transform.localPosition.y+7.0f, gObject.transform.localPosition.z);
		} else {
			gObject.transform.localPosition = new Vector3(gObject.transform.localPosition.x, gObject.transform.localPosition.y-7.0f, gObject.transform.localPosition.z);
		}
	}
	
	void ShowAirAtkDamage () {
		GameObject gObject = Instantiate (atkAirPrefab, new Vector3(0,0,0), Quaternion.identity) as GameObject;
		gObject.transform.parent = gameObject.transform;
		gObject.transform.localPosition = Vector3.zero;
		if (isPlayerOne) {
			gObject.transform.localPosition = new Vector3(gObject.transform.localPosition.x, gObject.transform.localPosition.y+7.0f, gObject.transform.localPosition.z);
		} else {
			gObject.transform.localPosition = new Vector3(gObject.transform.localPosition.x, gObject.transform.localPosition.y-7.0f, gObject.transform.localPosition.z);
		}
	}
	
	/// <summary>
	/// Started by name from several methods, so the method name and parameter type must stay as
	/// they are. The text is created unparented in world space, with its x placed 0.3 left of the
	/// card.
	/// </summary>
	IEnumerator ShowAmountText (System.Collections.Hashtable hash) {
		yield return new WaitForSeconds(0.5f);
		glow.SetActive(false);
		TextMesh amtText = Instantiate (amountTextPrefab) as TextMesh;
		// Stun, Inhibit and Meditation show empty text. Their height comes from one pair of fixed
		// world y values, with the sides swapped relative to the damage branch.
		if ((SkillType)hash["DamageType"] == SkillType.Stun) {
			amtText.text = "";
			amtText.color = Color.red;
			if (isPlayerOne) {
				amtText.transform.position = new Vector3 (gameObject.transform.position.x - 0.3f, -1.85f, gameObject.transform.position.z);
			} else {
				amtText.transform.position = new Vector3 (gameObject.transform.position.x - 0.3f, 0.8769187f, gameObject.transform.position.z);
			}
		} else if ((SkillType)hash["DamageType"] == SkillType.Inhibit) {
			amtText.text = "";
			amtText.color = Color.red;
			if (isPlayerOne) {
				amtText.transform.position = new Vector3 (gameObject.transform.position.x - 0.3f, -1.85f, gameObject.transform.position.z);
			} else {
				amtText.transform.position = new Vector3 (gameObject.transform.position.x - 0.3f, 0.8769187f, gameObject.transform.position.z);
			}
		}  else if ((SkillType)hash["DamageType"] == SkillType.Meditation) {
			amtText.text = "";
			amtText.color = Color.white;
			if (isPlayerOne) {
				amtText.transform.position = new Vector3 (gameObject.transform.position.x - 0.3f, -1.85f, gameObject.transform.position.z);
			} else {
				amtText.transform.position = new Vector3 (gameObject.transform.position.x - 0.3f, 0.8769187f, gameObject.transform.position.z);
			}
		} else if ((SkillType)hash["DamageType"] != SkillType.Heal) {
			amtText.text = string.Format ("-{0}" , hash["DamageAmount"]);
			amtText.color = Color.red;
			if (isPlayerOne == true) {
				amtText.transform.position = new Vector3 (gameObject.transform.position.x - 0.3f, 0.8769187f, gameObject.transform.position.z);
			} else {
				amtText.transform.position = new Vector3 (gameObject.transform.position.x - 0.3f, -1.85f, gameObject.transform.position.z);
			}
		} else {
			// A heal shows, for example, a green "+35" at the card's own y.
			amtText.text = string.Format ("+{0}" , hash["DamageAmount"]);
			amtText.color = Color.green;
			amtText.transform.position = new Vector3 (gameObject.transform.position.x - 0.3f, gameObject.transform.position.y, gameObject.transform.position.z);
		}
	}
	
	/// <summary>
	/// With a target, that card plays its hit effect: an element prefab for Fire, Ice or Lightning,
	/// or only a shake for Slash and Air. Without a target, this card spawns the hit on the
	/// opposite row. Other skill types do nothing here.
	/// </summary>
	IEnumerator DelayDamage (System.Collections.Hashtable hash) {
		yield return new WaitForSeconds(0.5f);
		
		if (hash["DamagedCard"] != null) {					
			switch ((SkillType)hash["DamageType"]) {
			case SkillType.Fire:
				((Card)hash["DamagedCard"]).TakeDamage (fireDamagePrefab, hash);
				break;
			case SkillType.Ice:
				((Card)hash["DamagedCard"]).TakeDamage (iceDamagePrefab, hash);
				break;
			case SkillType.Lightning:
				((Card)hash["DamagedCard"]).TakeDamage (lightningDamagePrefab, hash);
				break;
			case SkillType.SlashAttack:
				((Card)hash["DamagedCard"]).TakeDamage (null, hash);
				break;
			case SkillType.AirAttack:
				((Card)hash["DamagedCard"]).TakeDamage (null, hash);
				break;
			}
		} else {
			switch ((SkillType)hash["DamageType"]) {
			case SkillType.Fire:
				TakeDirectDamage (fireDamagePrefab);
				break;
			case SkillType.Ice:
				TakeDirectDamage (iceDamagePrefab);
				break;
			case SkillType.Lightning:
				TakeDirectDamage (lightningDamagePrefab);
				break;
			}
		}
	}
	
	/// <summary>
	/// When a prefab is given, it spawns at the card's center; the card then shakes by 0.2 units
	/// per axis for 1 second.
	/// </summary>
	internal void TakeDamage (GameObject damageType, System.Collections.Hashtable hash) {	
		if (damageType != null) {
			GameObject gObject = Instantiate (damageType, new Vector3(0,0,0), Quaternion.identity) as GameObject;
			gObject.transform.parent = gameObject.transform;
			gObject.transform.localPosition = Vector3.zero;
		}
		
		iTween.ShakePosition (gameObject, new Vector3(0.2f, 0.2f, 0.2f), 1);
	}
	
	/// <summary>
	/// The effect is not parented, so localPosition here is a world position. It uses this card's x
	/// and z and the opposite row's y at the same slot index. The main camera shakes, not a card.
	/// </summary>
	internal void TakeDirectDamage (GameObject damageType) {
		GameObject gObject = Instantiate (damageType, new Vector3(0,0,0), Quaternion.identity) as GameObject;
		if (isPlayerOne) {
			gObject.transform.localPosition = new Vector3(gameObject.transform.position.x, BattleManager.instance.playerTwoSlotPositions[slot].y,
			                                              gameObject.transform.position.z);
		} else {
			gObject.transform.localPosition = new Vector3(gameObject.transform.position.x, BattleManager.instance.playerOneSlotPositions[slot].y,
			                                              gameObject.transform.position.z);
		}
		iTween.ShakePosition (Camera.main.gameObject, new Vector3(0.2f, 0.2f, 0.2f), 1);
	}
	
	/// <summary>
	/// Marks the card dead, shrinks it to zero over 0.5 seconds and spawns the destroyed effect at
	/// its x and y with z 0. The GameObject itself stays in the scene.
	/// </summary>
	internal void DestroyCard () {
		isDead = true;
		iTween.ScaleTo (gameObject, Vector3.zero, 0.5f);
		Instantiate (destroyedPrefab, new Vector3(gameObject.transform.position.x, gameObject.transform.position.y, 0), Quaternion.identity);
	}
	
	/// <summary>
	/// Restores the scale captured in Start. Position is restored only when neither the trade nor
	/// the card-list manager exists, and is offset by cardHolder's local y. Then the scroll and
	/// viewing flags are cleared, which needs CardCollection.instance and TouchScrolling.instance
	/// to exist.
	/// </summary>
	internal void NormalCardSize () {
		transform.localScale = new Vector3(originaCardScale.x, originaCardScale.y, transform.localScale.z);
		if ((TradeCardManager.instance == null) && (MyCardsManager.instance == null)) {
			transform.localPosition = new Vector3 (originaCardPosition.x, originaCardPosition.y+ cardHolder.transform.localPosition.y, 0);
		}
		NormalSizeAnimationComplete ();
	}
	
	/// <summary>
	/// Found by tag in Awake. Cards removed from a defense or trade selection are reparented back
	/// under it.
	/// </summary>
	public GameObject cardHolder = null;
	/// <summary>
	/// False marks the card as selected into a defense or trade list. CheckIfCardTouched uses it to
	/// choose between removing and viewing.
	/// </summary>
	internal bool canCardMove = false;
	/// <summary>
	/// Shrinks the card to a fixed 0.16 scale at pos and marks it selected.
	/// </summary>
	internal void CardSelectedForDefenseUse(Vector3 pos) {
		canCardMove = false;
		
		transform.localScale = new Vector3(0.16f, 0.16f, transform.localScale.z);
		transform.localPosition = new Vector3(pos.x, pos.y, 0);
		
		NormalSizeAnimationComplete ();
	}
	
	/// <summary>
	/// Stores the count passed by CardSelectedForTrading.
	/// </summary>
	internal int tradingTmpCount = 0;
	internal void CardSelectedForTrading(Vector3 pos, int count) {
		tradingTmpCount = count;
		
		transform.localScale = new Vector3(0.16f, 0.16f, transform.localScale.z);
		transform.localPosition = new Vector3(pos.x, pos.y, 0);
		canCardMove = false;
		
		NormalSizeAnimationComplete ();
	}
	
	public GameObject viewCardPrefab;
	
	/// <summary>
	/// Only one large view can exist, detected by the "LargeCardView" tag. Later calls return while
	/// one is open.
	/// </summary>
	internal void ViewCardSize () {
		GameObject viewCard = GameObject.FindGameObjectWithTag("LargeCardView");
		if (viewCard != null) {
			return;
		}
		
		GameObject obj = Instantiate(viewCardPrefab) as GameObject;
		obj.GetComponent<CardView>().InitializeCard(cardName,
													defense,
													attack,
													speed,
													cardRarityText,
													cardID,
													teamID,
													cardAbilityDescription,
													gameObject.GetComponent<SpriteRenderer>().sprite,
													this);
	}
	
	/// <summary>
	/// Unlike NormalSizeAnimationComplete, this leaves CardCollection.instance.viewing untouched.
	/// </summary>
	void ViewingSizeAnimationComplete () {
		TouchScrolling.instance.isBusy = false;
		busy = false;
	}
	
	void NormalSizeAnimationComplete () {
		CardCollection.instance.viewing = false;
		TouchScrolling.instance.isBusy = false;
		busy = false;
	}
	
	/// <summary>
	/// Tweens to the stored slot's position on this card's side over 0.3 seconds.
	/// </summary>
	internal void MoveToNewBattleFieldSlot () {
		if (isPlayerOne) {
			iTween.MoveTo (gameObject, BattleManager.instance.playerOneSlotPositions[slot], 0.3f);
		} else {
			iTween.MoveTo (gameObject, BattleManager.instance.playerTwoSlotPositions[slot], 0.3f);
		}
	}
	
	/// <summary>
	/// The parameter hides the slot field, so the card moves without changing its stored slot.
	/// </summary>
	internal void MoveToNewBattleFieldSlot (int slot) {
		if (isPlayerOne) {
			iTween.MoveTo (gameObject, BattleManager.instance.playerOneSlotPositions[slot], 0.3f);
		} else {
			iTween.MoveTo (gameObject, BattleManager.instance.playerTwoSlotPositions[slot], 0.3f);
		}
	}

    /// <summary>
    /// Replaces the position that Start captured for NormalCardSize to restore.
    /// </summary>
    internal void SetOriginalPosition(Vector3 _pos)
    {
        originaCardPosition = _pos;
    }

	/// <summary>
	/// Runs on instantiation, before any initializer, so the flags, icon and glow are reset first.
	/// </summary>
	void Awake () {
		canCardMove = true;
		isDead = false;
		busy = false;
		shouldShowSelectButton = false;
		cardHolder = GameObject.FindGameObjectWithTag("CardHolder");
		
		effect_icon.gameObject.SetActive(false);
		glow.SetActive(false);
	}
	
	// Use this for initialization
	void Start () {
		// If an initializer runs in the same frame as Instantiate, Start comes after it, so the
		// captured position includes the slot it set.
		originaCardPosition = gameObject.transform.localPosition;
		originaCardScale = gameObject.transform.localScale;
	}
	
	// Update is called once per frame
	void Update () {
	}
	
	/// <summary>
	/// Same as InitializeCard, except that it sets no side or slot and does not move the card; it
	/// also stores cardDBID. isPlayerOne and slot keep their previous values.
	/// </summary>
	public void InitializeCardData (string _name, int _hp, int _def, int _atk, int _spd, string rarity, int _cardID,
	                                int _teamID, string _ability, bool isUseCardEnabled, int _cardDBID) {
		maxHealth		= _hp;		// max health
		defense			= _def;		// max defense
		attack			= _atk;		// max attack
		speed			= _spd;		// max speed
		cardName		= _name;	// card name
		currentHealth	= maxHealth;	
		cardAbility		= _ability;
		cardID			= _cardID;
		teamID			= _teamID;
		
		shouldShowSelectButton = isUseCardEnabled;
		cardDBID = _cardDBID;
		
		Sprite s = Resources.Load<Sprite>(GetCardName(_cardID, _teamID));
		this.gameObject.GetComponent<SpriteRenderer>().sprite = s;
		
		cardRarity		= rarity;	// common, uncommon, legendary, rare, epic etc.
		
		SetAbilityText();
		SetCardNameText();
		SetCardRarityText ();
		SetCardSpeedText ();
		SetCardAttackText ();
		SetCardDefenseText ();
		SetCardHealth (maxHealth);
	}
	
	/// <summary>
	/// Team 12 returns "Cards/goleador" regardless of id. An unmapped team leaves name empty, so
	/// team 0 with id 7 gives "Cards/7".
	/// </summary>
	private string GetCardName (int _cardID, int _teamID) {
		string name = string.Empty;
		
		switch (_teamID) {
		case 1: name= "monk"; break;
		case 2: name = "viking"; break;
		case 3: name = "punk"; break;
		case 4: name = "vampire"; break;
		case 5: name = "pirate"; break;
		case 6: name = "maori"; break;
		case 7: name = "assassin"; break;
		case 8: name = "bronxbeat"; break;
		case 9: name = "cowboy"; break;
		case 10: name = "widow"; break;
		case 11: name = "troll"; break;
			default: break;                     
		}
		
		if (_teamID == 12) {
			return ("Cards/goleador");
		}
		return ("Cards/" + name+_cardID.ToString());
		
	}
	
	/// <summary>
	/// Unity calls this when the card's collider is clicked. It does nothing while a BattleManager
	/// exists.
	/// </summary>
	void OnMouseDown ()
	{
        if (BattleManager.instance != null)
            return;

		// Called when a card is clicked.
		NormalCardSize();
		if (DefenseManager.instance != null)
		{
			if (DefenseManager.instance.selectedCards.Contains (this))
			{
				transform.parent = cardHolder.transform;
				DefenseManager.instance.RemoveCardFromDefenseList (this);
			}
		}
		else if (TradeCardManager.instance != null)
		{
			if (TradeCardManager.instance.selectedCards.Contains (this))
			{
				TradeCardManager.instance.RemoveCardFromTradeList (this);
				transform.parent = cardHolder.transform;
			}
		}
		else if (MyCardsManager.instance != null)
		{
			ViewCardSize ();
		}
	}
	
	// Checks whether the pointer hits this card.
	// A selected card is removed from the defense or trade list, otherwise the card is viewed.
	internal void CheckIfCardTouched () {
		// Casts from the collection camera up to 2000 units against this card's own collider. On a
		// hit, a selected card leaves whichever list manager exists, goes back under cardHolder
		// and returns to normal size. An unselected card opens the large view unless the touch
		// ended a scroll.
		Ray ray = CardCollection.instance.camera.ScreenPointToRay (Input.mousePosition );
		RaycastHit hit;
		if (collider.Raycast (ray, out hit, 2000f)) {
			if (!canCardMove) {
				if (DefenseManager.instance != null) {
					DefenseManager.instance.RemoveCardFromDefenseList (this);
					transform.parent = cardHolder.transform;
					NormalCardSize ();
				} else if (TradeCardManager.instance != null) {
					TradeCardManager.instance.RemoveCardFromTradeList (this);
					transform.parent = cardHolder.transform;
					NormalCardSize ();
				}
			} else if (!TouchScrolling.instance.wasScrolling) {
				ViewCardSize ();
			}
		}
	}
	
	public void ShowEffectIcon (EffectIcon eIcon) {
		// An EffectIcon value with no case leaves the previous sprite on the shown icon.
		effect_icon.gameObject.SetActive(true);
		switch (eIcon) {
		case EffectIcon.e_attack:
			effect_icon.sprite = e_attack;
			break;
		case EffectIcon.e_buff:
			effect_icon.sprite = e_buff;
			break;
		case EffectIcon.e_counter:
			effect_icon.sprite = e_counter;
			break;
		case EffectIcon.e_debuff:
			effect_icon.sprite = e_debuff;
	        break;
		case EffectIcon.e_dot:
			effect_icon.sprite = e_dot;
			break;
		case EffectIcon.e_heal:
			effect_icon.sprite = e_heal;
			break;
		case EffectIcon.e_immune:
			effect_icon.sprite = e_immune;
			break;
		case EffectIcon.e_revive:
			effect_icon.sprite = e_revive;
			break;
		case EffectIcon.e_speed:
			effect_icon.sprite = e_speed;
			break;
		case EffectIcon.e_stun:
			effect_icon.sprite = e_stun;
			break;
		case EffectIcon.e_taunt:
			effect_icon.sprite = e_taunt;
			break;
		}
		// The icon hides 2.5 seconds after the last effect; an earlier call's hide is dropped.
		CancelInvoke ("HideEffectIcon");
		Invoke ("HideEffectIcon", 2.5f);
	}
	
	/// <summary>
	/// Invoked by name from ShowEffectIcon, so renaming it stops the icon from hiding.
	/// </summary>
	void HideEffectIcon () {
		effect_icon.gameObject.SetActive(false);
	}
}
