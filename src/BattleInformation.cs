/*
 * Keeps the most recently awakened battle display in a static field so it can be reached without a
 * scene lookup. Name setters write to their text meshes at once. HP setters pack the player number
 * and value into a Hashtable and start a coroutine that writes both HP texts half a second later.
 */
using UnityEngine;
using System.Collections;

public class BattleInformation : MonoBehaviour {

    public static BattleInformation instance;
    public TextMesh playerOneNameText;
    public TextMesh playerOneHPText;
    public TextMesh playerTwoNameText;
    public TextMesh playerTwoHPText;
    public TextMesh playerOneHPLeftText;
    public TextMesh playerTwoHPLeftText;
    public SpriteRenderer playerOnePicture;
    public SpriteRenderer playerTwoPicture;

	// Use this for initialization
	void Awake () {
	   instance = this;
	}

    void Start(){}
	
	// Update is called once per frame
	void Update () {
	   
	}

    internal void SetPlayerOneName(string msg) {
        // Names of eight or more characters are cut to their first seven plus an ellipsis, so
        // "Alexander" shows "Alexand...". The localized campaign label is never cut.
        if (msg.Length >= 8 && !msg.Equals(LocalizationText.GetText("CAMPAIGN_STR"))) {
            playerOneNameText.text = string.Format("{0}...", msg.Substring(0, 7));
        } else {
            playerOneNameText.text = msg;
        }
    }

    internal void SetPlayerOneHP(string msg) {
        Hashtable ht = new Hashtable();
        ht.Add("player","1");
        ht.Add("msg",msg);
        // The coroutine is started by name, so this string must match DelayHPInformationText
        // exactly.
        StartCoroutine("DelayHPInformationText", ht);
    }

    internal void SetPlayerTwoName(string msg) {
        if (msg.Length >= 8 && !msg.Equals(LocalizationText.GetText("CAMPAIGN_STR"))) {
            playerTwoNameText.text = string.Format("{0}...", msg.Substring(0, 7));
        } else {
            playerTwoNameText.text = msg;
        }
    }

    internal void SetPlayerTwoHP(string msg) {
        Hashtable ht = new Hashtable();
        ht.Add("player","2");
        ht.Add("msg",msg);
        StartCoroutine("DelayHPInformationText", ht);
    }

    IEnumerator DelayHPInformationText(Hashtable hash){
        yield return new WaitForSeconds(.5f);
        if(hash["player"].Equals("1")){
            playerOneHPText.text = hash["msg"].ToString();
            // The remaining count is 20 minus the value, so "5" gives "15 LEFT". The msg value
            // must parse as an integer.
            playerOneHPLeftText.text = string.Format("{0} LEFT",(20 - System.Convert.ToInt32(hash["msg"])));
        }
        else{
            playerTwoHPText.text = hash["msg"].ToString();
            playerTwoHPLeftText.text = string.Format("{0} LEFT",(20 - System.Convert.ToInt32(hash["msg"])));
        }

    }


}
