using UnityEngine;

/// <summary>
/// The Store scene shows either its card shop panel or its faction panel.
/// </summary>
public class ShopManager : MonoBehaviour {
	public static ShopManager instance;

	public GameObject cardShopPanel;
	public GameObject factionPanel;

	void Awake () {
		instance = this;
	}

	internal void ShowCardShop () {
		cardShopPanel.SetActive(true);
		factionPanel.SetActive(false);
	}

	internal void ShowFaction () {
		cardShopPanel.SetActive(false);
		factionPanel.SetActive(true);
	}
}
