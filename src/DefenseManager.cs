/*
 * Collects up to eleven Card objects into a defense line-up and lays them out at DefensePositions
 * in selection order. Once the line-up is full, it yields the URL-escaped JSON list of their
 * database IDs. ShowCards must run first, because it sets isReady; until then Update refreshes
 * neither the count label nor the position labels. Adding and removing cards both notify
 * CardCollection, and a card-filter change re-shows the collection while this component is
 * enabled.
 */
using UnityEngine;
using System.Collections;

public class DefenseManager : MonoBehaviour {
	
	private const int maxCardsAllowed = 11;
	public static DefenseManager instance;
	
	internal ArrayList selectedCards;
	public Vector3[] DefensePositions;
	
	public TextMesh textCount;
	public TextMesh[] positionText;
	
	private bool isReady;
	
	// Use this for initialization
	void Awake(){
		instance = this;		
		selectedCards = new ArrayList();
		isReady = false;
	}
	
	void Start () {
		
	}
	
	internal void ShowCards()
	{
		isReady = true;
		CardCollection.instance.ShowCardsForDefenseSetup();
	}
	
	// Update is called once per frame
	void Update () {
			if(!isReady)
				return;
			
			// Shows the count against the fixed total, so seven picked cards read "7/11".
			textCount.text = string.Format("{0}/11", selectedCards.Count);
			
			// The stored Team value picks how position labels 0 to 9 split into defense, midfield
			// and attack. 343 gives 3, 4 and 3; 334 gives 3, 3 and 4; 433 gives 4, 3 and 3. Any
			// other value leaves the labels untouched. These lookups repeat every frame.
			if(PlayerPrefs.GetInt("Team") == 343){
				positionText[0].text = LocalizationText.GetText("LOCALIZE_DEF_STR");
				positionText[1].text = LocalizationText.GetText("LOCALIZE_DEF_STR");
				positionText[2].text = LocalizationText.GetText("LOCALIZE_DEF_STR");
				
				positionText[3].text = LocalizationText.GetText("LOCALIZE_MIDFIELD_STR");
				positionText[4].text = LocalizationText.GetText("LOCALIZE_MIDFIELD_STR");
				positionText[5].text = LocalizationText.GetText("LOCALIZE_MIDFIELD_STR");
				positionText[6].text = LocalizationText.GetText("LOCALIZE_MIDFIELD_STR");
				
				positionText[7].text = LocalizationText.GetText("LOCALIZE_ATK_STR");
				positionText[8].text = LocalizationText.GetText("LOCALIZE_ATK_STR");
				positionText[9].text = LocalizationText.GetText("LOCALIZE_ATK_STR");
			}
			else if(PlayerPrefs.GetInt("Team") == 334){
				positionText[0].text = LocalizationText.GetText("LOCALIZE_DEF_STR");
				positionText[1].text = LocalizationText.GetText("LOCALIZE_DEF_STR");
				positionText[2].text = LocalizationText.GetText("LOCALIZE_DEF_STR");
				
				positionText[3].text = LocalizationText.GetText("LOCALIZE_MIDFIELD_STR");
				positionText[4].text = LocalizationText.GetText("LOCALIZE_MIDFIELD_STR");
				positionText[5].text = LocalizationText.GetText("LOCALIZE_MIDFIELD_STR");
				
				positionText[6].text = LocalizationText.GetText("LOCALIZE_ATK_STR");
				positionText[7].text = LocalizationText.GetText("LOCALIZE_ATK_STR");
				positionText[8].text = LocalizationText.GetText("LOCALIZE_ATK_STR");
				positionText[9].text = LocalizationText.GetText("LOCALIZE_ATK_STR");
			}
			else if(PlayerPrefs.GetInt("Team") == 433){
				positionText[0].text = LocalizationText.GetText("LOCALIZE_DEF_STR");
				positionText[1].text = LocalizationText.GetText("LOCALIZE_DEF_STR");
				positionText[2].text = LocalizationText.GetText("LOCALIZE_DEF_STR");
				positionText[3].text = LocalizationText.GetText("LOCALIZE_DEF_STR");
				
				positionText[4].text = LocalizationText.GetText("LOCALIZE_MIDFIELD_STR");
				positionText[5].text = LocalizationText.GetText("LOCALIZE_MIDFIELD_STR");
				positionText[6].text = LocalizationText.GetText("LOCALIZE_MIDFIELD_STR");
				
				positionText[7].text = LocalizationText.GetText("LOCALIZE_ATK_STR");
				positionText[8].text = LocalizationText.GetText("LOCALIZE_ATK_STR");
				positionText[9].text = LocalizationText.GetText("LOCALIZE_ATK_STR");
			}
	}
	
	internal void AddCardToDefense(Card card)
	{
		// Adds beyond the eleventh card are ignored, so a twelfth pick changes nothing and
		// CardCollection is not told.
		if(selectedCards.Count < maxCardsAllowed)
        {
			selectedCards.Add(card);
            card.transform.parent = null;

			UpdateSelectedCardView();
			CardCollection.instance.CardSelectedForUse(card);
        }
	}
	
	internal void UpdateSelectedCardView() {
		// Re-places every selected card at the slot matching its list index. DefensePositions
		// therefore needs at least as many entries as there are selected cards, up to eleven.
		for(int i = 0; i < selectedCards.Count; ++i) {
			(selectedCards[i] as Card).CardSelectedForDefenseUse(DefensePositions[i]);
		}
	}
	
	internal void RemoveCardFromDefenseList(Card card)
	{
		// Removing shifts the later cards down one index, and the re-layout closes the gap. For
		// example, with five cards, removing the one in slot 1 moves the cards in slots 2 to 4
		// into slots 1 to 3.
		selectedCards.Remove(card);
		
		UpdateSelectedCardView();
		
		card.canCardMove = true;
		
		CardCollection.instance.CardUnselected(card);
	}
	
	internal string GetDefenseList()
	{
		// Only a full line-up is encoded, so ten or fewer cards give an empty string. With eleven
		// cards, the result is the JSON array of cardDBID strings in slot order, escaped for use
		// in a URL.
		if(selectedCards.Count == maxCardsAllowed)	{
			string[] cardIds = {
                (selectedCards[0] as Card).cardDBID.ToString(),
								(selectedCards[1] as Card).cardDBID.ToString(),
								(selectedCards[2] as Card).cardDBID.ToString(),
								(selectedCards[3] as Card).cardDBID.ToString(),
								(selectedCards[4] as Card).cardDBID.ToString(),
								(selectedCards[5] as Card).cardDBID.ToString(),
								(selectedCards[6] as Card).cardDBID.ToString(),
								(selectedCards[7] as Card).cardDBID.ToString(),
								(selectedCards[8] as Card).cardDBID.ToString(),
								(selectedCards[9] as Card).cardDBID.ToString(),
								(selectedCards[10] as Card).cardDBID.ToString()
									};
				
			return WWW.EscapeURL(Prime31.Json.encode(cardIds));
		}
		else
			return string.Empty;
	}
	
	#region EVENTS
	/// <summary>
	/// Subscribing here and unsubscribing in OnDisable keeps the static event from calling this
	/// manager while it is disabled.
	/// </summary>
	private void OnEnable(){
		CardFilter.cardFilterChanged += CardFilterChanged;
	}
	
	private void OnDisable(){
		CardFilter.cardFilterChanged -= CardFilterChanged;
	}
	
	private void CardFilterChanged(){
		CardCollection.instance.ShowCardsForDefenseSetup();
	}
	#endregion
}
