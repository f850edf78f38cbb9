using UnityEngine;

public class SoundManager : MonoBehaviour {

	[SerializeField]
	private AudioSource musicSource;

	[SerializeField]
	private AudioSource effectsSource;

	[SerializeField]
	private AudioClip[] clips;

	private static SoundManager instance;
	public static SoundManager Instance { get { return instance; } }

	private void Awake() {
		instance = this;
	}

	public void ChangeMusicTo(string clipName) {
		if ( musicSource.clip == null || musicSource.clip.name != clipName )
			play(musicSource, clipName);
	}

	public void Play(string clipName) {
		play(effectsSource, clipName);
	}

	private void play(AudioSource source, string clipName) {
		source.clip = System.Array.Find(clips, clip => clip.name == clipName);
		source.Play();
	}
}
