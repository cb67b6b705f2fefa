using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class LoadinScreen : MonoBehaviour {
	public float fadeTime; //Time of the fade out progression.
	public Color color; //Color that fades.
	public SpriteRenderer sp; //The SpriteRenderer attached to the gameobject.

	private float deltaTime;
	private float invTime;
	private bool fadeIn;

	/// <summary>
	/// Loads the new scene in an asynchronous form.
	/// </summary>
	/// <returns>The scene async binary data.</returns>
	/// <param name="sceneName">Scene name.</param>
	public IEnumerator LoadSceneAsync (string sceneName, string music) {
		// The screen is fully covered before the load starts, so the new scene never shows half
		// built.
		yield return StartCoroutine (FadeInAsync ());
		// Additive mode keeps the current scenes loaded; only the game path below unloads
		// anything.
		yield return SceneManager.LoadSceneAsync (sceneName, LoadSceneMode.Additive);
		yield return StartCoroutine (FadeOutAsync ());
		yield return null;
	}

	/// <summary>
	/// Loads the new scene in an asynchronous form.
	/// /// It's different than the normal LoadSceneAsync because the normal one loads additively the scene 
	/// but, in this one, first unload the actual scene and then the game scene, all need load further scenes.
	/// /// That prevents more memory usage.
	/// </summary>
	/// <returns>The game async binary data.</returns>
	/// <param name="sceneName">Scene name.</param>
	public IEnumerator LoadGameAsync (string sceneName) {
		yield return StartCoroutine (FadeInAsync ());
		// Music fades out while the screen is covered, so the fade and the scene swap never
		// overlap the old track.
		yield return FindObjectOfType<SoundMusicManager> ().fadeOutMusic ();
		// Active scene equal to the requested one means a restart: the game and its GameOver and
		// Pause scenes are dropped first so no second copy is loaded.
		if (SceneManager.GetActiveScene ().name.Equals (sceneName)) {
			yield return SceneManager.UnloadScene (sceneName);
			yield return SceneManager.UnloadScene ("GameOver");
			yield return SceneManager.UnloadScene ("Pause");
		} else {
			// Coming from the menu, its scene stays loaded and only its UI is hidden; both tags
			// must exist or this throws.
			GameObject.FindGameObjectWithTag ("GamesUI").SetActive (false);
			GameObject.FindGameObjectWithTag ("MainMenuUI").SetActive (false);
		}

		// GameOver and Pause load before the game scene, so they exist when the game scene starts.
		yield return SceneManager.LoadSceneAsync ("GameOver", LoadSceneMode.Additive);
		yield return SceneManager.LoadSceneAsync ("Pause", LoadSceneMode.Additive);
		yield return SceneManager.LoadSceneAsync (sceneName, LoadSceneMode.Additive);

		// Additive loads do not change the active scene; the game scene is made active so the next
		// restart test and the menu return can find it.
		for (int i = 0; i < SceneManager.sceneCount; i++) {
			if (SceneManager.GetSceneAt (i).name.Equals (sceneName)) {
				SceneManager.SetActiveScene (SceneManager.GetSceneAt (i));
			}
		}
		// Runs after the game scene is loaded, so the camera can find the new player.
		Camera.main.GetComponent<CamaraFollow>().SetPlayer();
        FindObjectOfType<SoundMusicManager> ().loadMusicGame ();
		yield return StartCoroutine (FadeOutAsync ());
		yield return null;
	}

	/// <summary>
	/// Returns to the main menu.
	/// </summary>
	/// <returns>The scene async binary data.</returns>
	/// <param name="manager">Manager.</param>
	public IEnumerator returnMainMenu (Manager manager) {
		yield return StartCoroutine (FadeInAsync ());
		yield return FindObjectOfType<SoundMusicManager> ().fadeOutMusic ();
		// Unloads whichever scene is active, which must be the game scene made active by
		// LoadGameAsync.
		yield return SceneManager.UnloadScene (SceneManager.GetActiveScene ());
		yield return SceneManager.UnloadScene ("GameOver");
		yield return SceneManager.UnloadScene ("Pause");

		// No MainMenu scene loaded leaves the active scene as the unloading picks it.
		for (int i = 0; i < SceneManager.sceneCount; i++) {
			if (SceneManager.GetSceneAt (i).name.Equals ("MainMenu")) {
				SceneManager.SetActiveScene (SceneManager.GetSceneAt (i));
			}
		}

        FindObjectOfType<SoundMusicManager> ().loadMusicMainMenu ();
        
        yield return StartCoroutine (FadeOutAsync ());
		yield return null;
	}

	/// <summary>
	/// Progresion of the fade out.
	/// </summary>
	/// <returns>Binary data.</returns>
	public IEnumerator FadeOutAsync () {
		fadeIn = false;
		deltaTime = 0.0f;
		// A zero fadeTime would divide by zero; WaitForEase then jumps straight to the end.
		invTime = fadeTime != 0 ? 1 / fadeTime : 0;
		return WaitForEase (deltaTime);
	}

	/// <summary>
	/// Progresion of the fade in.
	/// </summary>
	/// <returns>Binary data.</returns>
	public IEnumerator FadeInAsync () {
		fadeIn = true;
		deltaTime = 0.0f;
		invTime = fadeTime != 0 ? 1 / fadeTime : 0;
		// Both fades share these fields, so starting one while the other runs changes its
		// direction and restarts its progress.
		return WaitForEase (deltaTime);
	}

	/// <summary>
	/// Progresion of the fade.
	/// </summary>
	/// <param name="deltaTime">Delta time.</param>
	/// <returns>Binary data.</returns>
	private IEnumerator WaitForEase (float deltaTime) {
		do {
			if (fadeTime != 0) {
				deltaTime += (Time.deltaTime * invTime);

				float amount = ease (deltaTime);

				if (fadeIn)
					color.a = amount;
				else
					color.a = 1 - amount;

				sp.color = color;
				// The sprite is hidden once nearly transparent so it stops covering the scene.
				sp.gameObject.SetActive (color.a > 0.001f);
			} else
				deltaTime = 1;
			yield return null;
		} while (ease (deltaTime) < 1);
	}
    
    /// <summary>
    /// Returns the ease that has the "instance" part.
    /// I use this to give better feel to the fade.
    /// </summary>
    /// <param name="t">Time</param>
    /// <returns>the ease</returns>
	public float ease (float t) {
		float s;
		s = t * 2.0f;
		if (t < 0.5f) {
			return 0.5f * s * s * s * s * s;
		}

		s = (t - 0.5f) * 2.0f - 1;
		return 0.5f * s * s * s * s * s + 1;
	}
}
