/*
 * Writes the player's experience, level and coins from PlayerData into text meshes and scales the
 * experience bar. Start fills them once, and other code can call UpdateUIInformation again through
 * the static instance.
 */
using UnityEngine;

public class UserTextInformation : MonoBehaviour
{
	public static UserTextInformation instance;
	public SpriteRenderer expBar;
	public TextMesh experienceText;
	public TextMesh levelText;
	public TextMesh silverCoinText;
	public TextMesh goldCoinText;
	
	void Awake()
	{
		instance = this;
	}
	
	// Use this for initialization
	void Start() 
	{
		UpdateUIInformation();
	}
	
	// Update is called once per frame
	void Update()
	{
	}
	
	internal void UpdateUIInformation()
	{
		// Outside a battle the current values are shown; when a BattleManager exists the pre_
		// values are shown instead.
		if (BattleManager.instance == null)
		{
			// Progress is the truncated share of the current level span: prev 100, next 200 and
			// experience 150 give 50, the text "150 (50%)" and a bar width of 1.67 × 0.5 = 0.835.
			int calculatedProgress = (int)(((float)PlayerData.instance.experience - PlayerData.instance.prev_experience) / ((float)PlayerData.instance.next_experience - PlayerData.instance.prev_experience) * 100);
			experienceText.text = string.Format("{0} ({1}%)", PlayerData.instance.experience, calculatedProgress);
			levelText.text = string.Format("{0}", PlayerData.instance.level);
			silverCoinText.text = string.Format("{0}", PlayerData.instance.silverCoins);
			goldCoinText.text = string.Format("{0}", PlayerData.instance.goldCoins);
			expBar.transform.localScale = new Vector3(1.67f* (calculatedProgress / 100f), 1f,1f);
		}
		else
		{
			int calculatedProgress = (int)(((float)PlayerData.instance.pre_experience - PlayerData.instance.pre_prev_experience) / ((float)PlayerData.instance.pre_next_experience - PlayerData.instance.pre_prev_experience) * 100);
			experienceText.text = string.Format("{0} ({1}%)", PlayerData.instance.pre_experience, calculatedProgress);
			levelText.text = string.Format("{0}", PlayerData.instance.pre_level);
			silverCoinText.text = string.Format("{0}", PlayerData.instance.pre_silverCoins);
			goldCoinText.text = string.Format("{0}", PlayerData.instance.pre_goldCoins);
			expBar.transform.localScale = new Vector3(1.67f * (calculatedProgress / 100f) ,1f,1f);
		}
	}
}
