using UnityEngine;
using System.Collections;

public class NoDataConnection : MonoBehaviour {
	#region Variables
	public static 	NoDataConnection	instance;
	
	private 		WWW					www;
	
	private 		bool				isTesting;
	#endregion 
	
	#region Defaults
	void Awake () {
		
		// A copy loaded with a later scene leaves instance on the one that lives on.
		if(instance == null)
			instance = this;
		
		isTesting = false;
		
		NoDataConnection[] objs	= FindObjectsOfType(typeof(NoDataConnection)) as NoDataConnection[];
		
		if(objs.Length > 1) {
										
			Destroy(this.gameObject);
		}
		else  {
			
			ToggleDataConnectionDialog(false);
			
			instance = this;
			
			DontDestroyOnLoad(this.gameObject);
			
			TestForDataConnection();
		}
	}
	
	void Start () {
		
	}
	
	void Update () {
		
		// Shown or hidden, a new test starts once the last one is done.
		if(!isTesting)
			TestForDataConnection();
	}
	#endregion
	
	#region Functions
	internal void TestForDataConnection () {
		
		isTesting = true;
		
		www		= new WWW(ServerHelper.serverUrl);
		
		StartCoroutine("CheckConnection");
	}
	
	IEnumerator CheckConnection( ) {
		
		// Waits for the request to finish; any error, of any kind, shows the dialog.
		yield return www;
		
		if(www.error != null ) {
			
			ToggleDataConnectionDialog(true);
		}
		
		else {
			
			ToggleDataConnectionDialog(false);
		}

		// Cleared last so Update cannot start a second test while this one is pending.
		isTesting = false;
	}
	
	public void ToggleDataConnectionDialog (bool toggle) {
		
		// Shown and hidden by moving the object, not by enabling it, so Update keeps running.
		if(toggle)
			gameObject.transform.localPosition	= new Vector3(0, 0 , 0);
		else
			gameObject.transform.localPosition	= new Vector3(0, 0 , -100);
	}
	#endregion
}
