using UnityEngine;

public class UseCardButton : MonoBehaviour
{
	public Card card;
	public GameObject parent;
	
	// Use this for initialization
	void Start() 
	{
	
	}
	
	// Update is called once per frame
	void Update()
	{
	
	}
	
	internal bool CheckIfButtonTouched()
	{
		Ray ray = CardCollection.instance.camera.ScreenPointToRay(Input.mousePosition);
		RaycastHit hit;
		// Tests only this button's collider, up to 2000 units along the camera ray.
		if (collider.Raycast(ray, out hit, 2000))
		{
			return true;
		}
		return false;
	}
	
	//For the collider of the device
	void OnMouseDown()
	{
		// Defense wins when both managers exist. The button's parent is destroyed after a single
		// use.
		if (DefenseManager.instance != null)
		{
			DefenseManager.instance.AddCardToDefense(CardView.instance.cardToUse);
			Destroy(parent);
		}
		else if (TradeCardManager.instance != null)
		{
			TradeCardManager.instance.AddCardToTrade(CardView.instance.cardToUse);
			Destroy(parent);
		}
	}
}
