/*
 * Switches the AudioSource between the menu and battle clips and fades the volume with iTween.
 */
using UnityEngine;

public class MusicController : MonoBehaviour {

	public static MusicController Instance;

	public AudioSource Source;

	public AudioClip MenuSound;
	public AudioClip BattleSound;

	// Use this for initialization
	void Awake () {
		Instance = this;
	}

	public void StartMenuSound()
	{
		// Returns early so repeated calls do not restart the menu track.
		if(Source.clip == MenuSound)
			return;

		Source.clip = MenuSound;

		Source.Play();
		
		iTween.AudioTo(gameObject, iTween.Hash("volume", 1f, "time", .5f));
	}

	public void FaddingSound()
	{
		// Fades to silence without stopping playback.
		iTween.AudioTo(gameObject, iTween.Hash("volume", 0f, "time", .5f));
	}

	public void StartBattleSound()
	{
		Source.clip = BattleSound;

		Source.Play();
		
		iTween.AudioTo(gameObject, iTween.Hash("volume", 1f, "time", .5f));
	}
}
