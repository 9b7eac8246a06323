using UnityEngine;

/// <summary>
/// Keeps the music at the volume the settings give it.
/// </summary>
[RequireComponent(typeof(AudioSource))]
public class MusicVolumeController : MonoBehaviour {
	public static MusicVolumeController Current {
		get; private set;
	}
	
	void Awake() {
		Current = this;
	}
	
	void OnDestroy() {
		Current = null;
	}
	
	void Update() {
		audio.volume = Game.Singleton.musicVolume;
	}
	
	public void Play() {
		audio.Play();
	}
	
	public void Pause() {
		audio.Pause();
	}
}
