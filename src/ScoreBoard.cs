/*
 * Fills a battle result board at start from the battle manager's score cards and the battle
 * information texts. Awake first blanks every name and score slot, so slots with no scorer stay
 * empty.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ScoreBoard : MonoBehaviour {
	#region Variables
	public TextMesh[] p1ScorerNames;
	public TextMesh[] p1ScorerScores;
	public TextMesh[] p2ScorerNames;
	public TextMesh[] p2ScorerScores;
	public TextMesh p1Winner;
	public TextMesh p1WinnerName;
	public TextMesh p2Winner;
	public TextMesh p2WinnerName;
	public TextMesh p1Score;
	public TextMesh p2Score;
	
	public TextMesh earnedText;
	#endregion 

	#region Default Functions
	void Awake () {
		
		// The length of p1ScorerNames bounds all four arrays, so each must have at least that many
		// entries.
		for(int i = 0; i < p1ScorerNames.Length; i++) {

			p1ScorerNames[i].text 	= string.Empty;
			p1ScorerScores[i].text 	= string.Empty;
			p2ScorerNames[i].text 	= string.Empty;
			p2ScorerScores[i].text 	= string.Empty;
		}
	}
	
	void Start () {
	
		for(int i = 0; i < BattleManager.instance.playerOneScoreCard.Count; i++) {

			IDictionary playerData = (IDictionary)BattleManager.instance.playerOneScoreCard[i];

			// Only the first five scorers are shown. With seven entries, items 5 and 6 are cast
			// but not displayed.
			if(i < 5) {
			
				p1ScorerNames[i].text	= playerData["name"].ToString();
				p1ScorerScores[i].text	= playerData["score"].ToString();
			}
		}

		for(int i = 0; i < BattleManager.instance.playerTwoScoreCard.Count; i++) {

			IDictionary playerData = (IDictionary)BattleManager.instance.playerTwoScoreCard[i];

			if(i < 5) {

				p2ScorerNames[i].text	= playerData["name"].ToString();
				p2ScorerScores[i].text	= playerData["score"].ToString();
			}
		}

		// On a loss p2Winner keeps its scene text, since only the win branch clears it.
		if(BattleManager.instance.playerOneDidWin) {
		
			p1Winner.text	= LocalizationText.GetText("YOU_WON");
			p2Winner.text	= string.Empty;
		}
		
		else {

			p1Winner.text	= LocalizationText.GetText("YOU_LOST");
		}

		// The final scores are the HP texts copied from the battle information display.
		p1Score.text		= BattleInformation.instance.playerOneHPText.text;
		p2Score.text		= BattleInformation.instance.playerTwoHPText.text;
		p1WinnerName.text	= BattleInformation.instance.playerOneNameText.text.ToUpper();
		p2WinnerName.text	= BattleInformation.instance.playerTwoNameText.text.ToUpper();

		earnedText.text		= BattleManager.instance.battleRewardStr;
	}
	
	void Update () {
	
	}
	#endregion
}
