using UnityEngine;

public class BGLocalizationToggle : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	   // Unity stops calling Update on an inactive object, so once hidden it will not show itself
	   // again.
	   if(Application.systemLanguage.ToString().Equals("Italian")){
	       this.gameObject.SetActive(true);
       }
       else{
           this.gameObject.SetActive(false);
       }
	}
}
