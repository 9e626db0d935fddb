using UnityEngine;

/// <summary>
/// One persistent player for the effects and the battle music. Effects play only while the SFX
/// setting is 1, the same convention as MUSIC.
/// </summary>
public class SoundManager : MonoBehaviour {
	#region Variables
	public static SoundManager instance;

	public AudioClip buttonClick;
	public AudioClip lightning;
	public AudioClip death;
	public AudioClip directDamage;
	public AudioClip fire;
	public AudioClip ice;
	public AudioClip heal;
	public AudioClip inhibit;
	public AudioClip meditation;
	public AudioClip redSlash;
	public AudioClip slash;
	public AudioClip stun;
	public AudioClip gameMusic;
	#endregion

	#region Default Functions
	void Awake () {
		SoundManager[] objs = FindObjectsOfType(typeof(SoundManager)) as SoundManager[];

		if(objs.Length > 1) {

			Destroy(this.gameObject);
		}
		else {

			instance = this;

			DontDestroyOnLoad(this.gameObject);
		}
	}
	#endregion

	#region Functions
	internal void PlayButtonClick () { PlayEffect(buttonClick); }
	internal void PlayLightningSound () { PlayEffect(lightning); }
	internal void PlayDeathSound () { PlayEffect(death); }
	internal void PlayDirectDamageSound () { PlayEffect(directDamage); }
	internal void PlayFireSound () { PlayEffect(fire); }
	internal void PlayIceSound () { PlayEffect(ice); }
	internal void PlayHealSound () { PlayEffect(heal); }
	internal void PlayInhibitSound () { PlayEffect(inhibit); }
	internal void PlayMeditationSound () { PlayEffect(meditation); }
	internal void PlayRedSlashSound () { PlayEffect(redSlash); }
	internal void PlaySlashSound () { PlayEffect(slash); }
	internal void PlayStunSound () { PlayEffect(stun); }

	/// <summary>
	/// Called every frame by the battle, so a track already playing is left alone.
	/// </summary>
	internal void PlayGameMusic () {

		if(!audio.isPlaying) {

			audio.clip = gameMusic;

			audio.loop = true;

			audio.Play();
		}
	}

	internal void StopGameMusic () {

		if(audio.isPlaying) {

			audio.Stop();
		}
	}

	void PlayEffect (AudioClip clip) {

		if(PlayerPrefs.GetInt("SFX") == 1) {

			audio.PlayOneShot(clip);
		}
	}
	#endregion
}
