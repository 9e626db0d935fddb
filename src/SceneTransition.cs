/*
 * Draws a full-screen black texture to fade between scenes. Awake starts a fade from black to
 * clear. StartFadeIn waits a tenth of a second, fades to black, and then loads the named scene.
 */
using UnityEngine;

public class SceneTransition : MonoBehaviour {
	#region Variables
	public static	SceneTransition		instance;
	
	public delegate void				FadeInComplete ();
	
	public static 	event 				FadeInComplete fadeInComplete;
	
	internal bool						isBusy;

    public Texture2D 					blackTexture; 

	float 								alphaFadeValue 		= 0.0f;
	
	bool								stopFade;
	bool 								fadeIn 				= false;
	bool								fadeOut 			= false;
	bool								eventFired			= false;
	
	string								scene;
	#endregion

			
	#region Defaults
	void Awake () {

		instance = this;

		stopFade = true;
		fadeIn = false;
		fadeOut = false;
		eventFired = false;
		
		isBusy = false;
		
		StartFadeOut();
	}

	/// <summary>
	/// The fade is drawn in OnGUI and advances on its repaint event alone, once per frame.
	/// </summary>
	void OnGUI () {

		if(!stopFade && Event.current.type == EventType.Repaint) {

			if(fadeIn)
				FadeIn();
			
			if(fadeOut)
				FadeOut();
		}
	}
	#endregion
	
	#region Functions
	public void StartFadeIn (string _scene) {
		
		EtceteraAndroid.hideProgressDialog();
		
		isBusy		= true;
		
		scene		= _scene;

		// Invoke runs FadeDelay 0.1 seconds later. isBusy is true from this call until the scene
		// load is requested.
		Invoke("FadeDelay", .1f);
	}
	
	void FadeDelay () {
		
		alphaFadeValue 	= 0f;

		fadeIn 			= true;
		fadeOut 		= false;
		
		stopFade 		= false;
		
		eventFired 		= false;
	}
	
	void FadeIn () {

	    // Adding half of deltaTime each frame, alpha passes 1 after about two seconds. eventFired
	    // keeps the load from being requested again on frames drawn before the new scene replaces
	    // this one.
	    alphaFadeValue 			+= Mathf.Clamp01(Time.deltaTime * .5f); 
	    
	    GUI.color 				= new Color(0,0,0,alphaFadeValue);  
	    
	    GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), blackTexture);
	    
	    if(alphaFadeValue > 1f && !eventFired) {

			eventFired			= true;
			isBusy				= false;
			
			Application.LoadLevel(scene);
		}
	}
	
	public void StartFadeOut () {

		alphaFadeValue 				= 1f;
		fadeOut 					= true;
		fadeIn 						= false;
		stopFade 					= false;
	}
	
	void FadeOut () {
		
	    // Losing a third of deltaTime per frame, alpha goes from 1 to below 0 in about three
	    // seconds, and then StopFade ends the drawing.
	    alphaFadeValue 				-= Mathf.Clamp01(Time.deltaTime / 3); 
	   
	    GUI.color 					= new Color(0,0,0,alphaFadeValue);  
	   
	    GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), blackTexture);
	    
	    if(alphaFadeValue < 0f) {

			StopFade();
		}
	}
	
	public void StopFade () {

		stopFade 		= true;
		fadeIn 			= false;
		fadeOut 		= false;
		eventFired 		= false;
	}

	#endregion
}
