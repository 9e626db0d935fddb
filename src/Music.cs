/*
 * Keeps one music object alive across scene loads and plays or stops the looping lobby clip
 * through the static instance.
 */
using UnityEngine;

public class Music : MonoBehaviour {
	#region Variables
	public static Music instance;
	
	public AudioClip lobby_music;	
	#endregion

	#region Default Functions
	void Awake () {
		Music[] objs = FindObjectsOfType(typeof(Music)) as Music[];
		// The copy whose Awake finds another one destroys itself, so instance stays on the first.
		if(objs.Length > 1) {
			
			Destroy(this.gameObject);
		}
		else {
			
			instance = this;
			
			DontDestroyOnLoad(this.gameObject);
		}
	}
	
	void Start () {
	
	}
	
	void Update () {
	
	}
	#endregion

	#region Functions
	internal void PlayMusic() {
		
		if(!audio.isPlaying) {
			
			audio.clip = lobby_music;
			
			audio.loop = true;
			
			audio.Play();
		}
	}
	
	internal void StopMusic() {
		
		if(audio.isPlaying) {
			
			audio.Stop();
		}
	}
	#endregion
}
