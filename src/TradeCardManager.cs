/*
 * Collects up to ten cards of one rarity for a trade and lays them out at fixed positions.
 * AddCardToTrade accepts a card when there is room and its rarity matches the first card, detaches
 * it from its parent and tells CardCollection. RemoveCardFromTradeList reverses those steps.
 * GetCardList encodes a full list, and a filter change returns every selected card to the holder.
 */
using UnityEngine;
using System.Collections;

public class TradeCardManager : MonoBehaviour
{
    public static TradeCardManager instance;
    internal ArrayList selectedCards;
    public Vector3[] Positions;
    private int maxCardsAllowed;
    /// <summary>
    /// The first card added to an empty list sets this rarity, so an emptied list accepts any
    /// rarity again.
    /// </summary>
    private string cardRarityToTrade;
    public GameObject cardHolder;

    private void Awake()
    {
        instance = this;
        selectedCards = new ArrayList();
        maxCardsAllowed = 10;
        cardHolder = GameObject.FindGameObjectWithTag("CardHolder");
    }

	// Use this for initialization
	void Start ()
    {
        
	}

	// Update is called once per frame
	void Update ()
    {
	}

    internal void AddCardToTrade(Card card)
    {
		if (selectedCards.Count == 0)
		{
			cardRarityToTrade = card.cardRarity;
		}
		
		// Example: after a first card of rarity R, another R card is added, a card of different
		// rarity gets the mismatch alert, and an eleventh R card gets the limit alert.
		if (selectedCards.Count < maxCardsAllowed && cardRarityToTrade.Equals(card.cardRarity)) 
		{
			selectedCards.Add(card);
			card.transform.parent = null;
			UpdateSelectedCardView();
			CardCollection.instance.CardSelectedForUse(card);
		}
		else if (selectedCards.Count == maxCardsAllowed)
		{
			EtceteraAndroid.showAlert("Error", "You can trade 10 cards at most.", "Ok");
		}
		else
		{
			EtceteraAndroid.showAlert("Rarity Mismatched", "You can only trade cards of the same rarity.", "Ok");
		}
    }

    /// <summary>
    /// Card i goes to Positions[i], so Positions needs at least maxCardsAllowed entries; running
    /// this again after a removal closes the gap.
    /// </summary>
    internal void UpdateSelectedCardView()
    {
        for (int i = 0; i < selectedCards.Count; i++ )
        {
			((Card)selectedCards[i]).CardSelectedForTrading(Positions[i], i);
        }
    }

    internal void RemoveCardFromTradeList(Card card)
    {
        selectedCards.Remove(card);
        UpdateSelectedCardView();
		card.canCardMove = true;
        CardCollection.instance.CardUnselected(card);
    }

    internal string GetCardList()
    {
        // Only a list of exactly ten cards is encoded, as URL-escaped JSON of their database ids;
        // any other count returns an empty string.
        if (selectedCards.Count == maxCardsAllowed)
        {
            string[] cardList = { ((Card)selectedCards[0]).cardDBID.ToString(), 
                                  ((Card)selectedCards[1]).cardDBID.ToString(), 
                                  ((Card)selectedCards[2]).cardDBID.ToString(), 
                                  ((Card)selectedCards[3]).cardDBID.ToString(),
                                  ((Card)selectedCards[4]).cardDBID.ToString(),
                                  ((Card)selectedCards[5]).cardDBID.ToString(),
		                          ((Card)selectedCards[6]).cardDBID.ToString(),
		                          ((Card)selectedCards[7]).cardDBID.ToString(),
		                          ((Card)selectedCards[8]).cardDBID.ToString(),
		                          ((Card)selectedCards[9]).cardDBID.ToString()};

            return WWW.EscapeURL(Prime31.Json.encode(cardList));
        }
        return string.Empty;
    }
	
	void OnEnable()
	{
		CardFilter.cardFilterChanged += CardFilterChanged;
	}
	
	void OnDisable()
	{
		CardFilter.cardFilterChanged -= CardFilterChanged;
	}
	
    /// <summary>
    /// Subscribed only while the component is enabled.
    /// </summary>
    private void CardFilterChanged()
    {
		for (int i = 0; i < selectedCards.Count; i++)
		{
		    Card card = (Card)selectedCards[i];
			card.NormalCardSize();				
			card.canCardMove = true;
			card.gameObject.transform.parent = cardHolder.transform;
            CardCollection.instance.CardUnselected(card);
		}
        selectedCards.Clear();
        CardCollection.instance.ShowCardsForTrade();
    }
}
