/*
 * Shows one card's details in a text-mesh view. InitializeCard copies the stats, name, rarity,
 * ability, image and team into fields and then fills each label, most of them through
 * LocalizationText lookups. Each stat setter writes the same string to every child of its label
 * object. The speed, attack and defense setters also write a labelled line into a detail text
 * mesh. The most recently woken view is exposed through the static instance, and clicking the
 * view's collider destroys it.
 */
using UnityEngine;

public class CardView : MonoBehaviour {
	/// <summary>
	/// Overwritten by each Awake, so it points at the newest view that has woken.
	/// </summary>
	public static CardView instance;
	
	internal int defense;
	internal int attack;
	internal int speed;
	internal int cardID;
	internal int teamID;
	internal string cardName;
	internal string cardRarity;
	internal string cardAbility;
	internal string teamName;
	
	public GameObject nameTextObject;
	public GameObject abilityTextObject;
	public GameObject rareTextObject;
	public GameObject speedTextObject;
	public GameObject attackTextObject;
	public GameObject defenseTextObject;
	
	public TextMesh detailAbilityTextObject;
	public TextMesh detailSpeedTextObject;
	public TextMesh detailAttackTextObject;
	public TextMesh detailDefenseTextObject;
	public TextMesh detailTeamTextObject;
	public TextMesh cardTeamTextObject;
	
	public SpriteRenderer viewCardImage;
	
	public GameObject useButton;
	
	internal Card cardToUse;
	
	// Use this for initialization
	// Set the instance
	private void Awake(){
		instance = this;
		
		// The use button is hidden when neither DefenseManager nor TradeCardManager has set its
		// instance at the moment this view wakes. Nothing here shows the button again if one of
		// them appears later.
		if(DefenseManager.instance == null && TradeCardManager.instance == null){
			useButton.SetActive(false);	
		}
		
	}
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	/// <summary>
	/// Any click on this view's collider closes it by destroying the whole object.
	/// </summary>
	void OnMouseDown(){
		Destroy(gameObject);
	}
	
	/*
	 * Function to set the variables and call the function to manipulate the textmesh
	 */
	public void InitializeCard(string _name, int _def, int _atk, int _spd, string rarity, 
								int _cardID, int _teamID, string _ability, Sprite cardImage, Card _cardToUse){
			
		// The fields are set before the setters run because each setter reads the field, not the
		// argument. Only the team text is built straight from the _teamID argument.
		defense = _def;
		attack = _atk;
		speed = _spd;
		cardName = _name;
		cardAbility = _ability;
		cardID = _cardID;
		cardRarity = rarity;
		viewCardImage.sprite = cardImage;

		SetAbilityText();
		SetCardNameText();
		SetCardRarityText();
		SetCardSpeedText();
		SetCardAttackText();
		SetCardDefenseText();	
		
		SetCardTeamText(_cardID, _teamID);
		cardToUse = _cardToUse;
	}
	
	/*
	 * Function to set the card's name
	 */
	private void SetCardNameText(){
		// Every child of nameTextObject gets the same name, so each child must carry a TextMesh;
		// otherwise GetComponent returns null and the assignment throws.
		for(int i=0 ; i < nameTextObject.transform.childCount ; ++i){
			nameTextObject.transform.GetChild(i).GetComponent<TextMesh>().text = cardName;
		}
	}
	
	/*
	 * Function to set the card's ability
	 */
	private void SetAbilityText(){
		for(int i=0 ; i < abilityTextObject.transform.childCount ; ++i){
			// The detail text is written once per child of abilityTextObject, always with the same
			// value. With zero children it keeps whatever text it already had.
			detailAbilityTextObject.text = string.Format("{0}", LocalizationText.GetText(cardAbility));
		}
	}
	
	/*
	 * Function to set the card's rarity
	 */
	private void SetCardRarityText(){
		for(int i=0 ; i < rareTextObject.transform.childCount ; ++i){
			Debug.Log("RARE " + cardRarity);
			rareTextObject.transform.GetChild(i).GetComponent<TextMesh>().text = LocalizationText.GetText(cardRarity).ToUpper();
		}
	}
	
	/*
	 * Function to set the card's speed
	 */
	private void SetCardSpeedText(){
		for(int i=0 ; i < speedTextObject.transform.childCount ; ++i){
			speedTextObject.transform.GetChild(i).GetComponent<TextMesh>().text = speed.ToString();
			// The detail line pairs the LOCALIZE_DEPLOY label with the speed, so speed 4 gives
			// "<label> : 4". As in the other stat setters, it is written only when the label
			// object has children.
			detailSpeedTextObject.text = string.Format("{0} : {1}", LocalizationText.GetText("LOCALIZE_DEPLOY"), speed.ToString());
		}
	}
	
	/*
	 * Function to set the card's attack
	 */
	private void SetCardAttackText(){
		for(int i=0 ; i < attackTextObject.transform.childCount ; ++i){
			attackTextObject.transform.GetChild(i).GetComponent<TextMesh>().text = attack.ToString();
			detailAttackTextObject.text = string.Format("{0} : {1}", LocalizationText.GetText("LOCALIZE_ATTACK"), attack.ToString());
		}
	}
	
	/*
	 * Function to set the card's defense
	 */
	private void SetCardDefenseText(){
		for(int i=0 ; i < defenseTextObject.transform.childCount ; ++i){
			defenseTextObject.transform.GetChild(i).GetComponent<TextMesh>().text = defense.ToString();
			detailDefenseTextObject.text = string.Format("{0} : {1}", LocalizationText.GetText("LOCALIZE_DEFENSE"), defense.ToString());
		}
	}
	
	/*
	 * Function to set the card's team name
	 */
	private void SetCardTeamText(int _cardID, int _teamID){
		string pref = LocalizationText.GetText("LOCALIZE_TEAM_STR");
		// Team IDs 1 to 11 map to fixed team names, and only the prefix is localized. For example,
		// _teamID 2 gives "<prefix> : Vikings" in the detail text and "Vikings" on the card. Any
		// other ID matches no case and leaves both text meshes unchanged.
		switch(_teamID){
		case 1:
			detailTeamTextObject.text = string.Format("{0} : Flying Thai", pref);
			cardTeamTextObject.text = "Flying Thai";
		break;
		
		case 2:
			detailTeamTextObject.text = string.Format("{0} : Vikings", pref);
			cardTeamTextObject.text = "Vikings";
		break;
			
		case 3:
			detailTeamTextObject.text = string.Format("{0} : Punks", pref);
			cardTeamTextObject.text = "Punks";
		break;
		
		case 4:
			detailTeamTextObject.text = string.Format("{0} : Vampyres", pref);
			cardTeamTextObject.text = "Vampyres";
		break;
		
		case 5:
			detailTeamTextObject.text = string.Format("{0} : Pirates", pref);
			cardTeamTextObject.text = "Pirates";
		break;
		
		case 6:
			detailTeamTextObject.text = string.Format("{0} : Maori", pref);
			cardTeamTextObject.text = "Maori";
		break;
		
		case 7:
			detailTeamTextObject.text = string.Format("{0} : Dark Squad", pref);
			cardTeamTextObject.text = "Dark Squad";
		break;
		
		case 8:
			detailTeamTextObject.text = string.Format("{0} : Bronxbeat", pref);
			cardTeamTextObject.text = "Bronxbeat";
		break;
		
		case 9:
			detailTeamTextObject.text = string.Format("{0} : Cowboys", pref);
			cardTeamTextObject.text = "Cowboys";
		break;
		
		case 10:
			detailTeamTextObject.text = string.Format("{0} : Black Widows", pref);
			cardTeamTextObject.text = "Black Widows";
		break;
		
		case 11:
			detailTeamTextObject.text = string.Format("{0} : Kaos Team", pref);
			cardTeamTextObject.text = "Kaos Team";
		break;
		}
	}
}
