/*
 * Loops one of three music tracks, chosen at random, on this object's AudioSource. Short effects
 * go through a child "short" source, so they can overlap without stopping the music.
 */
using UnityEngine;

public class SoundManager : MonoBehaviour {
	public AudioSource shortSounds;
	public AudioClip main1;
	public AudioClip main2;
	public AudioClip main3;
	public AudioClip showStar;
	public AudioClip clickButton;
	public AudioClip clickTile;
	public AudioClip afterStars;
	
	void Start () {
		shortSounds = transform.Find("short").audio;
		
		// Integer Random.Range excludes its upper bound, so this yields 0, 1 or 2.
		int musicClip = Random.Range(0,3);
		if (musicClip==0) { audio.clip=main1; }
		if (musicClip==1) { audio.clip=main2; }
		if (musicClip==2) { audio.clip=main3; }
		audio.loop=true;
		audio.Play();
	}
	
	public void playButton() {
		shortSounds.PlayOneShot(clickButton);
	}
	
	public void playTile() {
		shortSounds.PlayOneShot(clickTile);
	}

	public void playStar() {
		shortSounds.PlayOneShot(showStar);
	}

	public void playAfterStars() {
		shortSounds.PlayOneShot(afterStars);
	}
}
