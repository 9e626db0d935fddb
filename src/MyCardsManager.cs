/*
 * Shows the card collection at start and again each time the card filter raises its change event,
 * listening only while enabled.
 */
using UnityEngine;

public class MyCardsManager : MonoBehaviour {
	#region Variables
	public static MyCardsManager instance;
	#endregion
	
	#region Defaults
	void Awake () {
		
		instance = this;
	}
	
	void Start () {
		
		CardCollection.instance.ShowCardCollection();
	}
	
	void Update () {
	
	}
	
	void OnEnable () {
		CardFilter.cardFilterChanged += CardFilterChanged;
	}
	
	void OnDisable () {
		CardFilter.cardFilterChanged -= CardFilterChanged;
	}
	#endregion
	
	#region Functions
	void CardFilterChanged () {
		
		CardCollection.instance.ShowCardCollection();
	}
	#endregion
}
