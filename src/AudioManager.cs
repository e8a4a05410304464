using UnityEngine;

public class AudioManager {
	
	//Music
	[System.NonSerialized]
	public static int MENU_MUSIC = 0;
	[System.NonSerialized]
	public static int INGAME_MUSIC = 1;
	
	// The engine's audio source that plays the music; the clips are blank placeholders.
	public static AudioSource musicSource = new AudioSource();
	public static AudioClip[] musicClips = { new AudioClip { name = "menu music" }, new AudioClip { name = "in-game music" } };
	
	public static void PlayMusic(int music) {
		musicSource.clip = musicClips[music];
		musicSource.Play();
	}
	
	public static void PauseMusic() {
		musicSource.Pause();
	}
}
