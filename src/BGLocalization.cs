using UnityEngine;

public class BGLocalization : MonoBehaviour {

    public Sprite it_sprite;

	// Use this for initialization
	void Start () {
	   // Matches the enum name, so only an Italian system language swaps the sprite, once at
	   // start.
	   if(Application.systemLanguage.ToString().Equals("Italian")){
	       this.gameObject.GetComponent<SpriteRenderer>().sprite = it_sprite;
       }
	}
	
	// Update is called once per frame
	void Update () {
	   
	}
}
