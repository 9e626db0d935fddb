/*
 * On Awake, fills the level-up texts with the player's level and the localized gold earned.
 */
using UnityEngine;

public class LevelUp : MonoBehaviour {

	public TextMesh level;
	public TextMesh reward;

	// Use this for initialization
	void Awake () {
		level.text = string.Format("LEVEL {0}", PlayerData.instance.level);
		reward.text = string.Format("{0} {1} GOLD", LocalizationText.GetText("EARNED"), PlayerData.instance.levelUpData["gold_credit"]);
	}
}
