using UnityEngine;

/// <summary>
/// Mirrors the on-screen keyboard into a TextMesh each frame, uppercased.
/// </summary>
public class TextFieldInput : MonoBehaviour {

	TouchScreenKeyboard keyboard;
	public TextMesh textField;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
		if(keyboard != null) {

			// Uppercased every frame, so the field always shows capitals whatever is typed.
			textField.text = keyboard.text.ToUpper();
		}

	}

	void OnMouseDown () {

		// Each tap opens a new keyboard and replaces the previous one.
		keyboard = TouchScreenKeyboard.Open ("", TouchScreenKeyboardType.Default, false, false, false);


	}
}
