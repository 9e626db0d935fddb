/*
 * Draws a full-screen black texture with a changing alpha from OnGUI, on repaint events only.
 * Awake starts a fade-out from opaque to clear. StartFadeIn sets isBusy and waits 0.1 seconds,
 * then raises the alpha from zero. Once the alpha passes 1, it calls Video.instance.PlayerWin when
 * the stored scene is "Win" and PlayerLose otherwise, and clears isBusy.
 */
using UnityEngine;

public class FadeScene : MonoBehaviour {
	public static FadeScene instance;
	
	public Texture2D blackTexture;
	
	private float alphaFadeValue;
	
	private bool stopFade;
	private bool fadeIn;
	private bool fadeOut;
	
	private bool eventFired;
	
	internal bool isBusy;
	
	private string scene;
	
		// Use this for initialization
	void Awake()
	{
		instance = this;
		
		stopFade = true;
		fadeIn = false;
		fadeOut = false;
		eventFired = false;
		isBusy = false;
		
		StartFadeOut();
	}
	
	void OnGUI()
	{
		// Advances once per frame, on the repaint event.
		if(!stopFade && Event.current.type == EventType.Repaint)
		{
			if(fadeIn)
				FadeIn();
			
			if(fadeOut)
				FadeOut();
		}
	}
	
	public void StartFadeIn(string _scene)
	{
		isBusy = true;
		scene = _scene;
		Invoke("FadeDelay", 0.1f);
	}
	
	private void FadeDelay()
	{
		alphaFadeValue = 0.0f;
		
		fadeIn = true;
		fadeOut = false;
		stopFade = false;
		eventFired = false;	
	}
	
	private void FadeIn()
	{
		// Each repaint adds half of the frame time, so the fade-in takes about two seconds. The
		// black overlay keeps drawing after the callback until StopFade or StartFadeOut runs.
		alphaFadeValue += Mathf.Clamp01(Time.deltaTime * 0.5f);
		GUI.color = new Color(0,0,0,alphaFadeValue);
		GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), blackTexture);
		
		if(alphaFadeValue > 1.0f && !eventFired)
		{
			eventFired = true;
			isBusy = false;
			if(scene.Equals("Win"))
				Video.instance.PlayerWin();
			else
				Video.instance.PlayerLose();
		}
	}
	
	public void StartFadeOut()
	{
		alphaFadeValue = 1.0f;
		
		fadeOut = true;
		fadeIn = false;
		stopFade = false;
	}
	
	private void FadeOut()
	{
		// Each repaint removes a third of the frame time, so the fade-out lasts about three
		// seconds before StopFade runs.
		alphaFadeValue -= Mathf.Clamp01(Time.deltaTime / 3.0f);
		GUI.color = new Color(0,0,0,alphaFadeValue);
		GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), blackTexture);
		
		if(alphaFadeValue < 0.0f)
		{
			StopFade();	
		}
	}
	
	public void StopFade()
	{
		stopFade = true;
		fadeIn = false;
		fadeOut = false;
		eventFired = false;
	}
}
