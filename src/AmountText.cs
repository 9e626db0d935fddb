using UnityEngine;

public class AmountText : MonoBehaviour {

	public TextMesh amtText;

	// Use this for initialization
	void Start () {
		// The rise takes 2 s and the fade 2.8 s, so both finish before the object is destroyed at
		// 3 s.
		iTween.MoveBy(this.gameObject, new Vector3(0, 1f, 0), 2f);
		FadeText();
		Destroy(this.gameObject, 3f);
	}

	void SetAmountText (string text){
		amtText.text = text;
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void FadeText(){
		iTween.FadeTo(this.gameObject, 0f, 2.8f);
	}
}
