/*
 * Plays background music on an AudioSource. loadMusicMainMenu or loadMusicGame picks a clip,
 * starts it and ramps the volume up, and fadeOutMusic ramps it down; the loaders do nothing when
 * the saved music flag is off. Update also forces the volume to 0 or 1 from that flag every frame,
 * and restarts the menu theme whenever nothing is playing.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SoundMusicManager : MonoBehaviour {
	public AudioClip mainMenuTheme;
	public AudioClip[] gameThemes;
	AudioSource audioSource;
	public float volume;
	AudioClip musicaLoad;

	// Use this for initialization
	void Start () {
		audioSource = FindObjectOfType<AudioSource> ();
	}
	
	// Update is called once per frame
	void Update () {
		if (!FindObjectOfType<Manager> ().dataSaved.musica) {
			audioSource.volume = 0;
		} else {
			audioSource.volume = 1;	
		}
		if (!audioSource.isPlaying&&FindObjectOfType<Manager>().dataSaved.musica) {
			loadMusicMainMenu ();
		}
	}

	public void loadMusicMainMenu() {
		if(FindObjectOfType<Manager>().dataSaved.musica){
			audioSource = GetComponent<AudioSource> ();
			musicaLoad = mainMenuTheme;
			StartCoroutine (loadMusic ());
		}
	}

	public void loadMusicGame(){
		if(FindObjectOfType<Manager>().dataSaved.musica){
			audioSource = GetComponent<AudioSource> ();
			// Random.Range with ints excludes the upper bound, so any index from 0 to Length-1 can
			// be picked.
			musicaLoad = gameThemes[Random.Range(0, gameThemes.Length)];
			StartCoroutine (loadMusic ());
		}
	}

	public IEnumerator fadeOutMusic() {
		audioSource = GetComponent<AudioSource> ();
		yield return StartCoroutine (fadeOut());
	}

	IEnumerator loadMusic() {
		audioSource.clip = musicaLoad;
		audioSource.Play ();
		yield return StartCoroutine (fadeIn ());
	}

	IEnumerator fadeIn() {
		// Volume rises by about 1 per second from whatever value it last held, so a fade from 0
		// takes about one second.
		while (volume < 1) {
			volume += 1f * Time.deltaTime;
			audioSource.volume = volume;
			yield return null;
		}
	}

	IEnumerator fadeOut() {
		// The fade out stops once volume reaches 0.1 or below rather than at 0.
		while (volume > .1f) {
			volume -= 1f * Time.deltaTime;
			audioSource.volume = volume;
			yield return null;
		}
	}
}
