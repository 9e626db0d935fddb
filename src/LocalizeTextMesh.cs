/*
 * On Start, replaces the attached TextMesh text with the localized string for the key set in the
 * Inspector, after logging the key and the lookup several times.
 */
using UnityEngine;

public class LocalizeTextMesh : MonoBehaviour {

	public string localize_string = "";

	// Use this for initialization
	void Start () {
		Debug.Log("IM HERE " + localize_string);
		Debug.Log("IM HERE " + localize_string);
		Debug.Log("IM HERE " + localize_string);
		Debug.Log("IM HERE " + localize_string);
		Debug.Log("IM HERE " + localize_string);
		Debug.Log("IM HERE " + localize_string);
		Debug.Log("IM HERE " + localize_string);
		Debug.Log ("IM HERE " + LocalizationText.GetText (localize_string));
		Debug.Log ("IM HERE " + LocalizationText.GetText (localize_string));
		Debug.Log ("IM HERE " + LocalizationText.GetText (localize_string));
		Debug.Log ("IM HERE " + LocalizationText.GetText (localize_string));
		Debug.Log ("IM HERE " + LocalizationText.GetText (localize_string));
		// A TextMesh must be on the same GameObject, and the text is looked up once more here
		// rather than reusing a logged value.
		gameObject.GetComponent<TextMesh>().text = LocalizationText.GetText(localize_string);
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
