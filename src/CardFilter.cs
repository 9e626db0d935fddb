/*
 * Holds a card filter as a number from 1 to 6, which left and right buttons change and report
 * through a static event, and each frame shows its localized, upper-case label.
 */
using UnityEngine;

public class CardFilter : MonoBehaviour {
	public static CardFilter instance;
	
	public delegate void CardFilterChanged();
	public static event CardFilterChanged cardFilterChanged;
	public TextMesh filterText;
	
	internal CardFilterType filterType;
	internal int cardFilterInt;

	void Awake () {
		// Lets other code reach this filter through the static field without holding a reference.
		instance = this;
		filterType = CardFilterType.ALL;
		cardFilterInt = 1;
    }

    // Use this for initialization
    void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		
		// While any object tagged TeamSetup exists, the label keeps its last text.
		GameObject go = GameObject.FindGameObjectWithTag ("TeamSetup");
		if(go!=null)
			return;
		// 1 means all cards; 2 to 6 pick the common through legendary labels.
		if(cardFilterInt == 1){
			filterText.text = LocalizationText.GetText("ALL_CARDS").ToUpper();
		}
		else if(cardFilterInt == 2){
			filterText.text = LocalizationText.GetText("LOCALIZE_COMMON").ToUpper();
		}
		else if(cardFilterInt == 3){
			filterText.text = LocalizationText.GetText("LOCALIZE_UNCOMMON").ToUpper();
		}
		else if(cardFilterInt == 4){
			filterText.text = LocalizationText.GetText("LOCALIZE_RARE").ToUpper();
		}
		else if(cardFilterInt == 5){
			filterText.text = LocalizationText.GetText("LOCALIZE_EXOTIC").ToUpper();
		}
		else if(cardFilterInt == 6){
			filterText.text = LocalizationText.GetText("LOCALIZE_LEGENDARY").ToUpper();
		}
	}
	#region Button Handler Methods
    
	internal void ChangeFilterLeft () {
		// Left at 1 stays at 1, but listeners are still notified.
		if(cardFilterInt > 1)
			cardFilterInt -= 1;
		cardFilterChanged();
    }
	internal void ChangeFilterRight () {
		// Right at 6 stays at 6, and the event still fires.
		if(cardFilterInt < 6)
			cardFilterInt += 1;
		cardFilterChanged();
    }
	#endregion
}
