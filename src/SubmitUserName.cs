using UnityEngine;

public class SubmitUserName : MonoBehaviour {

	public TextMesh user_name;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	/// <summary>
	/// Empty names and names containing spaces are rejected with the same spaces message.
	/// </summary>
	void OnMouseDown () {



		if(!user_name.text.Equals(string.Empty) && !user_name.text.Contains(" ")) {

			ServerHelper.instance.CreateUserName(user_name.text);
		} else {

			EtceteraAndroid.showAlert("Error", "Username can not contain spaces", "Ok");
		}
		
		
	}
}
