using UnityEngine;

public class MatchResultText : MonoBehaviour {

	public static MatchResultText instance;
	public TextMesh resultText;
	public TextMesh rewardText;

	void Awake()
	{
		// The last instance to wake replaces any earlier one, so only one result display should
		// exist at a time.
		instance = this;
	}

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	internal void SetResultText(string msg, string rewardMsg)
	{
		resultText.text = msg;
		rewardText.text = rewardMsg;
	}
}
