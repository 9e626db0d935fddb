/*
 * Builds one card GameObject for each owned card in PlayerData, sorts them into five rarity lists
 * and lays the visible ones out in a grid under the object tagged CardHolder. Awake creates the
 * lists and finds the holder, then Start fills the lists through GetAllCards, so every display
 * method depends on that order. Each display pass first hides all listed cards with ReloadCard,
 * then activates and positions the ones the CardFilter value selects, and records the grid height
 * in maxHeight. Selecting or unselecting a card moves its GameObject between its rarity list and
 * currentCardsBeingSelected, then redraws the defense or trade layout.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class CardCollection : MonoBehaviour {

	/// <summary>
	/// Awake overwrites this field, so when several components exist, the last one to wake is the
	/// one other code reaches.
	/// </summary>
	public static CardCollection instance;
	/// <summary>
	/// Grid origin and cell spacing are set in GetAllCards from whichever manager singleton exists.
	/// When none exists they keep the float default of 0, and every card is stacked at the holder's
	/// origin.
	/// </summary>
	private float startX;
	private float topY;
	private float bottomY;
	
	private float scale;
	private float spaceX;
	private float spaceY;
	/// <summary>
	/// Height of the last grid laid out, computed as rows times row pitch. Each display method
	/// rewrites it.
	/// </summary>
	public float maxHeight;

	/// <summary>
	/// Only ShowCardCollection writes this text.
	/// </summary>
	public TextMesh cardCountText;
	/// <summary>
	/// Every card built here is a copy of this prefab and is set up through
	/// GetComponent&lt;Card&gt;(), so the prefab needs a Card component.
	/// </summary>
	public GameObject myCardPrefab;
	public bool viewing;
	public Camera camera;

	/// <summary>
	/// Parent of every card built here. ReloadCard moves it back to its local origin before each
	/// layout.
	/// </summary>
	internal GameObject cardHolder;
	internal ArrayList currentCards;
	/// <summary>
	/// Card GameObjects grouped by the rarity codes C, U, R, E and L. Within a list, cards keep the
	/// order of PlayerData.myCards, except unselected cards, which come back at the end.
	/// </summary>
	internal ArrayList commonCards;
	internal ArrayList uncommonCards;
	internal ArrayList rareCards;
	internal ArrayList exoticCards;
	internal ArrayList legendaryCards;
	/// <summary>
	/// Cards that CardSelectedForUse took out of their rarity list. While they are here, the layout
	/// methods neither position nor hide them.
	/// </summary>
	internal ArrayList currentCardsBeingSelected;

	/// <summary>
	/// Runs before Start, so the lists and cardHolder exist by the time GetAllCards fills them. If
	/// no object carries the CardHolder tag, cardHolder stays null and parenting the first card
	/// throws.
	/// </summary>
	private void Awake () {

		instance = this;
		viewing = false;
		currentCards = new ArrayList();
		commonCards = new ArrayList();
		uncommonCards = new ArrayList();
		rareCards = new ArrayList();
		exoticCards = new ArrayList();
		legendaryCards = new ArrayList();
		currentCardsBeingSelected = new ArrayList();
		cardHolder = GameObject.FindGameObjectWithTag("CardHolder");
	}

	private void Start () {

		this.GetAllCards();
	}

	/// <summary>
	/// Sets the layout constants, then makes five passes over PlayerData.myCards, one per rarity
	/// code, so each list holds only its own rarity and cards are grouped C, U, R, E, L. An entry
	/// whose rarity is none of those five codes produces no card. Every card is created inactive,
	/// and only a display method makes it visible.
	/// </summary>
	internal void GetAllCards() {

		// The three checks are independent, so when several managers exist the last matching block
		// wins: MyCardsManager's values override the other two.
		if(DefenseManager.instance != null) {

			startX = -4.5f;
			topY = 0.5f;
			spaceX = 1.35f;
			spaceY = -2f;
		}

		if(TradeCardManager.instance != null) {

            startX = -4.5f;
            topY = 0.5f;
            spaceX = 1.35f;
            spaceY = -2f;
		}

        if (MyCardsManager.instance != null) {

            startX = -4.3f;
            topY = 0.5f;
            spaceX = 1.45f;
            spaceY = -2f;
        }

		int row = 0;
		int col = 0;
		int count = 0;

        for (int i = 0; i < PlayerData.instance.myCards.Count; i++) {

         	// The cast to IDictionary throws InvalidCastException for an entry of any other type.
         	System.Collections.IDictionary info = (System.Collections.IDictionary)PlayerData.instance.myCards[i];

         	if(col == 5) {
         		row++;
         		col = 0;
         	}

         	// An entry matches only if its stored rarity equals "C". A null rarity makes this
         	// Equals call throw.
         	if(info["rarity"].Equals("C")) {

         		string name;
         		// The name is the only field with a null guard and becomes an empty string when
         		// missing. A null ability_desc or ability_name makes ToString throw instead.
         		if (info["name"] == null)
         			name = string.Empty;
         		else 
         			name = info["name"].ToString();

				GameObject myCard = Instantiate(myCardPrefab) as GameObject;
        		myCard.transform.localScale = new Vector3(0.27f, 0.27f, 1f);
				// Assigning transform.parent keeps the card's world position and scale, so the
				// scale set above is in world terms. The display methods later set positions as
				// local positions under the holder.
				myCard.transform.parent = cardHolder.transform;

				myCard.GetComponent<Card>().shouldShowSelectButton = true;
				myCard.GetComponent<Card>().cardAbilityDescription = info["ability_desc"].ToString();
				// Convert.ToInt16 turns a null stat into 0 but throws on non-numeric text or on a
				// value outside -32768 to 32767. The tenth argument is true here and false in
				// ShowCardViewPack.
				myCard.GetComponent<Card>().InitializeCardData(name, 
															   Convert.ToInt16(info["hp"]), 
															   Convert.ToInt16(info["def"]), 
															   Convert.ToInt16(info["atk"]), 
															   Convert.ToInt16(info["spd"]), 
															   info["rarity"].ToString(), 
															   Convert.ToInt16(info["player_number"]), 
															   Convert.ToInt16(info["team_id"]),
															   info["ability_name"].ToString(),
															   true,
															   Convert.ToInt16(info["id"]));
				col++; count++;
				// ReloadCard can only hide a card again if the card sits in a rarity list, so each
				// built card is added to one right after being deactivated.
				myCard.SetActive(false);
				commonCards.Add(myCard);
				
         	}
		}

		row = 0; col = 0; count = 0;
		// Each later pass re-reads the whole of myCards and repeats the same steps for one code.
		// Because the codes differ, every entry is built in at most one pass.
		for (int i = 0; i < PlayerData.instance.myCards.Count; i++) {

			 System.Collections.IDictionary info = (System.Collections.IDictionary)PlayerData.instance.myCards[i];
			
			if(col == 5) {
         		row++;
         		col = 0;
         	}

			if(info["rarity"].Equals("U")) {

				string name;
         		if (info["name"] == null)
         			name = string.Empty;
         		else 
         			name = info["name"].ToString();

				GameObject myCard = Instantiate(myCardPrefab) as GameObject;
				myCard.transform.localScale = new Vector3(0.27f, 0.27f, 1f);
				myCard.transform.parent = cardHolder.transform;

				myCard.GetComponent<Card>().shouldShowSelectButton = true;
				myCard.GetComponent<Card>().cardAbilityDescription = info["ability_desc"].ToString();
				myCard.GetComponent<Card>().InitializeCardData(name, 
															   Convert.ToInt16(info["hp"]), 
															   Convert.ToInt16(info["def"]), 
															   Convert.ToInt16(info["atk"]), 
															   Convert.ToInt16(info["spd"]), 
															   info["rarity"].ToString(), 
															   Convert.ToInt16(info["player_number"]), 
															   Convert.ToInt16(info["team_id"]),
															   info["ability_name"].ToString(),
															   true,
															   Convert.ToInt16(info["id"]));
				col++; 
				myCard.SetActive(false);
				uncommonCards.Add(myCard);
			}
		}

		row = 0; col = 0; count = 0;
		for (int i = 0; i < PlayerData.instance.myCards.Count; i++) {

			System.Collections.IDictionary info = (System.Collections.IDictionary)PlayerData.instance.myCards[i];
			
			if(col == 5) {
         		row++;
         		col = 0;
         	}

			if(info["rarity"].Equals("R")) {

				string name;
         		if (info["name"] == null)
         			name = string.Empty;
         		else 
         			name = info["name"].ToString();

				GameObject myCard = Instantiate(myCardPrefab) as GameObject;
				myCard.transform.localScale = new Vector3(0.27f, 0.27f, 1f);
				myCard.transform.parent = cardHolder.transform;

				myCard.GetComponent<Card>().shouldShowSelectButton = true;
				myCard.GetComponent<Card>().cardAbilityDescription = info["ability_desc"].ToString();
				myCard.GetComponent<Card>().InitializeCardData(name, 
															   Convert.ToInt16(info["hp"]), 
															   Convert.ToInt16(info["def"]), 
															   Convert.ToInt16(info["atk"]), 
															   Convert.ToInt16(info["spd"]), 
															   info["rarity"].ToString(), 
															   Convert.ToInt16(info["player_number"]), 
															   Convert.ToInt16(info["team_id"]),
															   info["ability_name"].ToString(),
															   true,
															   Convert.ToInt16(info["id"]));
				col++; count++;
				myCard.SetActive(false);
				rareCards.Add(myCard);
			}
		}

		row = 0; col = 0; count = 0;
		for (int i = 0; i < PlayerData.instance.myCards.Count; i++) {

			 System.Collections.IDictionary info = (System.Collections.IDictionary)PlayerData.instance.myCards[i];
			
			if(col == 5) {
         		row++;
         		col = 0;
         	}

			if(info["rarity"].Equals("E")) {

				string name;
         		if (info["name"] == null)
         			name = string.Empty;
         		else 
         			name = info["name"].ToString();

				GameObject myCard = Instantiate(myCardPrefab) as GameObject;
				myCard.transform.localScale = new Vector3(0.27f, 0.27f, 1f);
				myCard.transform.parent = cardHolder.transform;

				myCard.GetComponent<Card>().shouldShowSelectButton = true;
				myCard.GetComponent<Card>().cardAbilityDescription = info["ability_desc"].ToString();
				myCard.GetComponent<Card>().InitializeCardData(name, 
															   Convert.ToInt16(info["hp"]), 
															   Convert.ToInt16(info["def"]), 
															   Convert.ToInt16(info["atk"]), 
															   Convert.ToInt16(info["spd"]), 
															   info["rarity"].ToString(), 
															   Convert.ToInt16(info["player_number"]), 
															   Convert.ToInt16(info["team_id"]),
															   info["ability_name"].ToString(),
															   true,
															   Convert.ToInt16(info["id"]));
				col++; count++;
				myCard.SetActive(false);
				exoticCards.Add(myCard);
			}
		}

		row = 0; col = 0; count = 0;
		for (int i = 0; i < PlayerData.instance.myCards.Count; i++) {

			 System.Collections.IDictionary info = (System.Collections.IDictionary)PlayerData.instance.myCards[i];
			
			if(col == 5) {
         		row++;
         		col = 0;
         	}

			if(info["rarity"].Equals("L")) {

				string name;
         		if (info["name"] == null)
         			name = string.Empty;
         		else 
         			name = info["name"].ToString();

				GameObject myCard = Instantiate(myCardPrefab) as GameObject;
				myCard.transform.localScale = new Vector3(0.27f, 0.27f, 1f);
				myCard.transform.parent = cardHolder.transform;

				myCard.GetComponent<Card>().shouldShowSelectButton = true;
				myCard.GetComponent<Card>().cardAbilityDescription = info["ability_desc"].ToString();
				myCard.GetComponent<Card>().InitializeCardData(name, 
															   Convert.ToInt16(info["hp"]), 
															   Convert.ToInt16(info["def"]), 
															   Convert.ToInt16(info["atk"]), 
															   Convert.ToInt16(info["spd"]), 
															   info["rarity"].ToString(), 
															   Convert.ToInt16(info["player_number"]), 
															   Convert.ToInt16(info["team_id"]),
															   info["ability_name"].ToString(),
															   true,
															   Convert.ToInt16(info["id"]));
				col++; count++;
				myCard.SetActive(false);
				legendaryCards.Add(myCard);
			}
		}

        // In the trade scene the cards are laid out at once, which needs CardFilter.instance to
        // exist by Start. Other scenes wait for their own call to a display method.
        if (TradeCardManager.instance != null) {
            this.ShowCardsForTrade();
        }
	}

    /// <summary>
    /// Builds one card for each entry of PlayerData.newPack, five per row. These cards go into no
    /// rarity list, so ReloadCard never hides them, and each call adds another set on top of
    /// earlier ones.
    /// </summary>
    internal void ShowCardViewPack() {
        int row = 0;
        int col = 0;
        float scaleIndex = -20f;
        float wait = 0.1f;

        for (int i = 0; i < PlayerData.instance.newPack.Count; i++) {          
            
            // Starts a new row at indices 5, 10 and so on. Index 0 is excluded so the first card
            // stays in row 0.
            if (i % 5 == 0 && i != 0) {
	         		row++;
	         		col = 0;
                    scaleIndex = scaleIndex * -1;
                    wait = 0.1f;
         	}

            System.Collections.IDictionary info = (System.Collections.IDictionary)PlayerData.instance.newPack[i];

            GameObject newCard = Instantiate(myCardPrefab) as GameObject;
            // The position is set before the card has a parent, so it is a world position, and
            // parenting keeps it. The original position passed below uses a different grid: for
            // index 6 (row 1, column 1) the card sits at (-2.4, -2.0) while its original position
            // is (-2.5, -1.8).
            newCard.GetComponent<Card>().transform.localPosition = new Vector3(col * 2f + -4.4f, row * -2.8f + 0.8f, 0f);
            newCard.GetComponent<Card>().transform.localScale = new Vector3(0.35f, 0.35f, 1f);
            newCard.GetComponent<Card>().transform.parent = cardHolder.transform;
            newCard.GetComponent<Card>().SetOriginalPosition(new Vector3(col * 2.5f + -5f, row * -3.3f + 1.5f, 0f));

            string name;
            if (info["name"] == null)
                name = string.Empty;
            else
                name = info["name"].ToString();

            // Unlike GetAllCards, this does not set shouldShowSelectButton, and it passes false as
            // the tenth argument to InitializeCardData.
            newCard.GetComponent<Card>().cardAbilityDescription = info["ability_desc"].ToString();
            newCard.GetComponent<Card>().InitializeCardData(name,
                                                           Convert.ToInt16(info["hp"]),
                                                           Convert.ToInt16(info["def"]),
                                                           Convert.ToInt16(info["atk"]),
                                                           Convert.ToInt16(info["spd"]),
                                                           info["rarity"].ToString(),
                                                           Convert.ToInt16(info["player_number"]),
                                                           Convert.ToInt16(info["team_id"]),
                                                           info["ability_name"].ToString(),
                                                           false,
                                                           Convert.ToInt16(info["id"]));
           
            wait = wait + 0.3f;
            col++;
        }

        // For 7 cards, row ends at 1, giving 2 * 2.4 = 4.8. An empty pack still yields 2.4 because
        // row starts at 0.
        maxHeight = (row + 1) * 2.4f; 
    }

	/// <summary>
	/// Lays out the filtered cards seven per row, after ReloadCard has hidden every listed card and
	/// reset the holder.
	/// </summary>
	internal void ShowCardCollection() {

        this.ReloadCard();

        int row = 0;
        int col = 0;
        // The count is the size of myCards whatever the filter, and it includes selected cards and
        // entries of unknown rarity, so it can differ from the number of cards shown.
        cardCountText.text = string.Format("{0} CARDS", PlayerData.instance.myCards.Count);

        // Filter 1 shows every rarity as one continuous grid. Because col carries over from list
        // to list, uncommon cards continue on the row where common cards stopped: with 3 common
        // and 5 uncommon cards, the fifth uncommon card lands at row 1, column 0.
        if (CardFilter.instance.cardFilterInt == 1) {

            for (int i = 0; i < commonCards.Count; i++) {

                // The wrap test runs before a card is placed, so a full row only opens a new row
                // once another card follows it.
                if (col == 7) {
                    row++;
                    col = 0;
                }

                ((GameObject)commonCards[i]).SetActive(true);
                ((GameObject)commonCards[i]).transform.localPosition = new Vector3(col * spaceX + startX, row * spaceY + topY, 0f);

                col++;
            }

            for (int i = 0; i < uncommonCards.Count; i++) {

                if (col == 7) {
                    row++;
                    col = 0;
                }

                ((GameObject)uncommonCards[i]).SetActive(true);
                ((GameObject)uncommonCards[i]).transform.localPosition = new Vector3(col * spaceX + startX, row * spaceY + topY, 0f);

                col++;
            }

            for (int i = 0; i < rareCards.Count; i++) {

                if (col == 7) {
                    row++;
                    col = 0;
                }

                ((GameObject)rareCards[i]).SetActive(true);
                ((GameObject)rareCards[i]).transform.localPosition = new Vector3(col * spaceX + startX, row * spaceY + topY, 0f);

                col++;
            }

            for (int i = 0; i < exoticCards.Count; i++) {

                if (col == 7) {
                    row++;
                    col = 0;
                }

                ((GameObject)exoticCards[i]).SetActive(true);
                ((GameObject)exoticCards[i]).transform.localPosition = new Vector3(col * spaceX + startX, row * spaceY + topY, 0f);

                col++;
            }

            for (int i = 0; i < legendaryCards.Count; i++) {

                if (col == 7) {
                    row++;
                    col = 0;
                }

                ((GameObject)legendaryCards[i]).SetActive(true);
                ((GameObject)legendaryCards[i]).transform.localPosition = new Vector3(col * spaceX + startX, row * spaceY + topY, 0f);

                col++;
            }
        } else if (CardFilter.instance.cardFilterInt == 2) {

            // Filters 2 to 6 each show a single rarity. Any other filter value shows nothing and
            // leaves maxHeight at one row.
            for (int i = 0; i < commonCards.Count; i++) {

				// Wrapping by index gives the same grid as the col test in filter 1, because col
				// resets in step with i.
				if(i % 7 == 0 && i != 0) {
	         		row++;
	         		col = 0;
	         	}
				
				((GameObject)commonCards[i]).SetActive(true);
				((GameObject)commonCards[i]).transform.localPosition = new Vector3(col * spaceX + startX, row * spaceY + topY, 0f);

				col++;
            }
        } else if (CardFilter.instance.cardFilterInt == 3) {

            for (int i = 0; i < uncommonCards.Count; i++) {

				if(i % 7 == 0 && i != 0) {
	         		row++;
	         		col = 0;
	         	}
				
				((GameObject)uncommonCards[i]).SetActive(true);
				((GameObject)uncommonCards[i]).transform.localPosition = new Vector3(col * spaceX + startX, row * spaceY + topY, 0f);

				col++;
            }
        } else if (CardFilter.instance.cardFilterInt == 4) {

            for (int i = 0; i < rareCards.Count; i++) {

				if(i % 7 == 0 && i != 0) {
	         		row++;
	         		col = 0;
	         	}
				
				((GameObject)rareCards[i]).SetActive(true);
				((GameObject)rareCards[i]).transform.localPosition = new Vector3(col * spaceX + startX, row * spaceY + topY, 0f);

				col++;
            }

        } else if (CardFilter.instance.cardFilterInt == 5) {

            for (int i = 0; i < exoticCards.Count; i++) {

				if(i % 7 == 0 && i != 0) {
	         		row++;
	         		col = 0;
	         	}
				
				((GameObject)exoticCards[i]).SetActive(true);
				((GameObject)exoticCards[i]).transform.localPosition = new Vector3(col * spaceX + startX, row * spaceY + topY, 0f);

				col++;
            }
        } else if (CardFilter.instance.cardFilterInt == 6) {

            for (int i = 0; i < legendaryCards.Count; i++) {

				if(i % 7 == 0 && i != 0) {
	         		row++;
	         		col = 0;
	         	}
				
				((GameObject)legendaryCards[i]).SetActive(true);
				((GameObject)legendaryCards[i]).transform.localPosition = new Vector3(col * spaceX + startX, row * spaceY + topY, 0f);

				col++;
            }
        }

        // Under filter 1 with 15 cards, rows wrap at the 8th and 15th card, so row ends at 2 and
        // maxHeight is 3 * 2 = 6 when spaceY is -2.
        maxHeight = (row + 1) * Mathf.Abs(spaceY);
	}

	/// <summary>
	/// Same as ShowCardCollection, but five per row and without touching the count text.
	/// CardSelectedForUse and CardUnselected call it to redraw after moving a card.
	/// </summary>
	internal void ShowCardsForDefenseSetup() {

        this.ReloadCard();

		int row = 0;
		int col = 0;

        if (CardFilter.instance.cardFilterInt == 1) {

            for (int i = 0; i < commonCards.Count; i++) {

                // With the values set when only DefenseManager exists, the card at row 1, column 2
                // sits at (2 * 1.35 - 4.5, -2 + 0.5) = (-1.8, -1.5).
                if (col == 5) {
                    row++;
                    col = 0;
                }

                ((GameObject)commonCards[i]).SetActive(true);
                ((GameObject)commonCards[i]).transform.localPosition = new Vector3(col * spaceX + startX, row * spaceY + topY, 0f);

                col++;
            }

            for (int i = 0; i < uncommonCards.Count; i++) {

                if (col == 5) {
                    row++;
                    col = 0;
                }

                ((GameObject)uncommonCards[i]).SetActive(true);
                ((GameObject)uncommonCards[i]).transform.localPosition = new Vector3(col * spaceX + startX, row * spaceY + topY, 0f);

                col++;
            }

            for (int i = 0; i < rareCards.Count; i++) {

                if (col == 5) {
                    row++;
                    col = 0;
                }

                ((GameObject)rareCards[i]).SetActive(true);
                ((GameObject)rareCards[i]).transform.localPosition = new Vector3(col * spaceX + startX, row * spaceY + topY, 0f);

                col++;
            }

            for (int i = 0; i < exoticCards.Count; i++) {

                if (col == 5) {
                    row++;
                    col = 0;
                }

                ((GameObject)exoticCards[i]).SetActive(true);
                ((GameObject)exoticCards[i]).transform.localPosition = new Vector3(col * spaceX + startX, row * spaceY + topY, 0f);

                col++;
            }

            for (int i = 0; i < legendaryCards.Count; i++) {

                if (col == 5) {
                    row++;
                    col = 0;
                }

                ((GameObject)legendaryCards[i]).SetActive(true);
                ((GameObject)legendaryCards[i]).transform.localPosition = new Vector3(col * spaceX + startX, row * spaceY + topY, 0f);

                col++;
            }
        } else if (CardFilter.instance.cardFilterInt == 2) {

            for (int i = 0; i < commonCards.Count; i++) {

				// Wraps at indices 5, 10 and so on, so the sixth card of the rarity opens row 1.
				if(i % 5 == 0 && i != 0) {
	         		row++;
	         		col = 0;
	         	}
				
				((GameObject)commonCards[i]).SetActive(true);
				((GameObject)commonCards[i]).transform.localPosition = new Vector3(col * spaceX + startX, row * spaceY + topY, 0f);
				
				col++;
            }
        } else if (CardFilter.instance.cardFilterInt == 3) {

            for (int i = 0; i < uncommonCards.Count; i++) {

				if(i % 5 == 0 && i != 0) {
	         		row++;
	         		col = 0;
	         	}
				
				((GameObject)uncommonCards[i]).SetActive(true);
				((GameObject)uncommonCards[i]).transform.localPosition = new Vector3(col * spaceX + startX, row * spaceY + topY, 0f);

				col++;
            }
        } else if (CardFilter.instance.cardFilterInt == 4) {

            for (int i = 0; i < rareCards.Count; i++) {

				if(i % 5 == 0 && i != 0) {
	         		row++;
	         		col = 0;
	         	}
				
				((GameObject)rareCards[i]).SetActive(true);
				((GameObject)rareCards[i]).transform.localPosition = new Vector3(col * spaceX + startX, row * spaceY + topY, 0f);

				col++;
            }
        } else if (CardFilter.instance.cardFilterInt == 5) {

            for (int i = 0; i < exoticCards.Count; i++) {

				if(i % 5 == 0 && i != 0) {
	         		row++;
	         		col = 0;
	         	}
				
				((GameObject)exoticCards[i]).SetActive(true);
				((GameObject)exoticCards[i]).transform.localPosition = new Vector3(col * spaceX + startX, row * spaceY + topY, 0f);
				col++;
            }
        } else if (CardFilter.instance.cardFilterInt == 6) {

            for (int i = 0; i < legendaryCards.Count; i++) {

				if(i % 5 == 0 && i != 0) {
	         		row++;
	         		col = 0;
	         	}
				
				((GameObject)legendaryCards[i]).SetActive(true);
				((GameObject)legendaryCards[i]).transform.localPosition = new Vector3(col * spaceX + startX, row * spaceY + topY, 0f);
				col++;
            }

        }

        // Under a single-rarity filter, 11 cards end in row 2, giving maxHeight 6 when spaceY is
        // -2.
        maxHeight = (row + 1) * Mathf.Abs(spaceY);
	}

	/// <summary>
	/// Hides every card held in the five rarity lists and puts cardHolder back at its local origin,
	/// so each layout starts from an unshifted holder. Selected cards and pack cards from
	/// ShowCardViewPack are not in these lists and keep their active state.
	/// </summary>
	internal void ReloadCard() {

		cardHolder.gameObject.transform.localPosition = new Vector3(0, 0, 0);
		for(int i = 0; i < commonCards.Count; i++) {

			((GameObject)commonCards[i]).SetActive(false);
		}
		
		for(int i = 0; i < uncommonCards.Count; i++) {

			((GameObject)uncommonCards[i]).SetActive(false);
		}
		
		for(int i = 0; i < rareCards.Count; i++) {

			((GameObject)rareCards[i]).SetActive(false);
		}
		
		for(int i = 0; i < exoticCards.Count; i++) {

			((GameObject)exoticCards[i]).SetActive(false);
		}
		
		for(int i = 0; i < legendaryCards.Count; i++) {

			((GameObject)legendaryCards[i]).SetActive(false);
		}
	}

	/// <summary>
	/// Returns a selected card to the end of its rarity list, so it reappears after the
	/// never-selected cards of that rarity rather than in its old slot. A card that is not in
	/// currentCardsBeingSelected, or whose rarity is none of the five codes, stays where it is, but
	/// the layout is still redrawn.
	/// </summary>
	internal void CardUnselected(Card card) {

		if(card.cardRarity.Equals("C")) {

			// The Contains check stops a card from being added to its rarity list twice when it is
			// unselected more than once.
			if(currentCardsBeingSelected.Contains(card.gameObject)) {

				commonCards.Add(card.gameObject);
				currentCardsBeingSelected.Remove(card.gameObject);

			}
		}
		else if(card.cardRarity.Equals("U")) {

			if(currentCardsBeingSelected.Contains(card.gameObject)) {

				uncommonCards.Add(card.gameObject);
				currentCardsBeingSelected.Remove(card.gameObject);
			
			}
		}
		else if(card.cardRarity.Equals("R")) {

			if(currentCardsBeingSelected.Contains(card.gameObject)) {

				rareCards.Add(card.gameObject);
				currentCardsBeingSelected.Remove(card.gameObject);
			
			}
		}
		else if(card.cardRarity.Equals("E")) {

			if(currentCardsBeingSelected.Contains(card.gameObject)) {

				exoticCards.Add(card.gameObject);
				currentCardsBeingSelected.Remove(card.gameObject);
			}
		}
		else if(card.cardRarity.Equals("L")) {

			if(currentCardsBeingSelected.Contains(card.gameObject)) {

				legendaryCards.Add(card.gameObject);
				currentCardsBeingSelected.Remove(card.gameObject);
			
			}
		}

        // DefenseManager is checked first, so when both managers exist the defense layout is
        // drawn. With neither, nothing is redrawn.
        if (DefenseManager.instance != null) {
            this.ShowCardsForDefenseSetup();
        } else if (TradeCardManager.instance != null) {
            ShowCardsForTrade();
        }
	}

	/// <summary>
	/// Moves a card from its rarity list into currentCardsBeingSelected and redraws. Since the card
	/// has left the lists that ReloadCard walks, this method neither hides nor moves it, and it
	/// keeps its current active state and position.
	/// </summary>
	internal void CardSelectedForUse(Card card) {

		if(card.cardRarity.Equals("C")) {

			// After the first removal the list shrinks and Contains turns false, so the card is
			// moved at most once. A card already selected is not found and is not added twice.
			for(int i = 0; i < commonCards.Count; i++) {

				if(commonCards.Contains(card.gameObject)) {

					currentCardsBeingSelected.Add(card.gameObject);
					commonCards.Remove(card.gameObject);
				
				}
			}
		}
		else if(card.cardRarity.Equals("U")) {

			for(int i = 0; i < uncommonCards.Count; i++) {

				if(uncommonCards.Contains(card.gameObject)) {

					currentCardsBeingSelected.Add(card.gameObject);
					uncommonCards.Remove(card.gameObject);
				
				}
			}
		}
		else if(card.cardRarity.Equals("R")) {

			for(int i = 0; i < rareCards.Count; i++) {

				if(rareCards.Contains(card.gameObject)) {

					currentCardsBeingSelected.Add(card.gameObject);
					rareCards.Remove(card.gameObject);
				
				}
			}
		}
		else if(card.cardRarity.Equals("E")) {

			for(int i = 0; i < exoticCards.Count; i++) {

				if(exoticCards.Contains(card.gameObject)) {

					currentCardsBeingSelected.Add(card.gameObject);
					exoticCards.Remove(card.gameObject);
				
				}
			}
		}
		else if(card.cardRarity.Equals("L")) {

			for(int i = 0; i < legendaryCards.Count; i++) {

				if(legendaryCards.Contains(card.gameObject)) {

					currentCardsBeingSelected.Add(card.gameObject);
					legendaryCards.Remove(card.gameObject);
				
				}
			}
		}

        // Same order as in CardUnselected: the defense layout first, then the trade layout.
        if (DefenseManager.instance != null) {
            this.ShowCardsForDefenseSetup();
        } else if (TradeCardManager.instance != null) {
            ShowCardsForTrade();
        }
	}

	/// <summary>
	/// Lays out the filtered cards five per row for the trade screen. GetAllCards calls it once at
	/// start when TradeCardManager exists, and card selection calls it afterwards.
	/// </summary>
	internal void ShowCardsForTrade() {

        this.ReloadCard();

		int row = 0;
		int col = 0;

        if (CardFilter.instance.cardFilterInt == 1) {
            for (int i = 0; i < commonCards.Count; i++) {

                if (col == 5) {
                    row++;
                    col = 0;
                }

                ((GameObject)commonCards[i]).SetActive(true);
                ((GameObject)commonCards[i]).transform.localPosition = new Vector3(col * spaceX + startX, row * spaceY + topY, 0f);

                col++;
            }

            for (int i = 0; i < uncommonCards.Count; i++) {

                if (col == 5) {
                    row++;
                    col = 0;
                }

                ((GameObject)uncommonCards[i]).SetActive(true);
                ((GameObject)uncommonCards[i]).transform.localPosition = new Vector3(col * spaceX + startX, row * spaceY + topY, 0f);

                col++;
            }

            for (int i = 0; i < rareCards.Count; i++) {

                if (col == 5) {
                    row++;
                    col = 0;
                }

                ((GameObject)rareCards[i]).SetActive(true);
                ((GameObject)rareCards[i]).transform.localPosition = new Vector3(col * spaceX + startX, row * spaceY + topY, 0f);

                col++;
            }

            for (int i = 0; i < exoticCards.Count; i++) {

                if (col == 5) {
                    row++;
                    col = 0;
                }

                ((GameObject)exoticCards[i]).SetActive(true);
                ((GameObject)exoticCards[i]).transform.localPosition = new Vector3(col * spaceX + startX, row * spaceY + topY, 0f);

                col++;
            }

            for (int i = 0; i < legendaryCards.Count; i++) {

                if (col == 5) {
                    row++;
                    col = 0;
                }

                ((GameObject)legendaryCards[i]).SetActive(true);
                ((GameObject)legendaryCards[i]).transform.localPosition = new Vector3(col * spaceX + startX, row * spaceY + topY, 0f);

                col++;
            }
        } else if (CardFilter.instance.cardFilterInt == 2) {

            // Here every filter wraps on col, which gives the same grid as the index-based
            // wrapping of the other layouts, since a single-rarity walk starts at column 0.
            for (int i = 0; i < commonCards.Count; i++) {

                if (col == 5) {
                    row++;
                    col = 0;
                }

                ((GameObject)commonCards[i]).SetActive(true);
                ((GameObject)commonCards[i]).transform.localPosition = new Vector3(col * spaceX + startX, row * spaceY + topY, 0f);

                col++;
            }
        } else if (CardFilter.instance.cardFilterInt == 3) {

            for (int i = 0; i < uncommonCards.Count; i++) {

                if (col == 5) {
                    row++;
                    col = 0;
                }

                ((GameObject)uncommonCards[i]).SetActive(true);
                ((GameObject)uncommonCards[i]).transform.localPosition = new Vector3(col * spaceX + startX, row * spaceY + topY, 0f);

                col++;
            }
        } else if (CardFilter.instance.cardFilterInt == 4) {

            for (int i = 0; i < rareCards.Count; i++) {

                if (col == 5) {
                    row++;
                    col = 0;
                }

                ((GameObject)rareCards[i]).SetActive(true);
                ((GameObject)rareCards[i]).transform.localPosition = new Vector3(col * spaceX + startX, row * spaceY + topY, 0f);

                col++;
            }
        } else if (CardFilter.instance.cardFilterInt == 5) {

            for (int i = 0; i < exoticCards.Count; i++) {

                if (col == 5) {
                    row++;
                    col = 0;
                }

                ((GameObject)exoticCards[i]).SetActive(true);
                ((GameObject)exoticCards[i]).transform.localPosition = new Vector3(col * spaceX + startX, row * spaceY + topY, 0f);

                col++;
            }
        } else if (CardFilter.instance.cardFilterInt == 6) {

            for (int i = 0; i < legendaryCards.Count; i++) {

                if (col == 5) {
                    row++;
                    col = 0;
                }

                ((GameObject)legendaryCards[i]).SetActive(true);
                ((GameObject)legendaryCards[i]).transform.localPosition = new Vector3(col * spaceX + startX, row * spaceY + topY, 0f);

                col++;
            }
        }

        // maxHeight counts the row of the last placed card, so a full final row adds no extra row:
        // 10 cards give row 1 and maxHeight 4 when spaceY is -2.
        maxHeight = (row + 1) * Mathf.Abs(spaceY);
	}
}
