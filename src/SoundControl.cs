using UnityEngine;

/// <summary>
/// Game sounds, played through the AudioSource on the same object while enableSounds is on.
/// </summary>
public class SoundControl : MonoBehaviour {
	public static SoundControl instance;
	public bool enableSounds = true;
	public AudioClip expSound;
	public AudioClip coinSound;
	
	void Awake(){
		instance = this;
	}
	
	public void PlaySound(AudioClip clip){
		if(enableSounds && clip != null){
			audio.clip = clip;
			audio.Play();
		}
	}
}
