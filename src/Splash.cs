using System.Collections;
using UnityEngine;

/// <summary>
/// Shows the splash, then hands on to the main menu.
/// </summary>
public class Splash : MonoBehaviour {
    /// <summary>
    /// The splash image and the seconds it is shown.
    /// </summary>
    public GameObject splash;
    public float time;

    public void StartSplash () {
        StartCoroutine (showSplash ());
    }

    private IEnumerator showSplash () {
        splash.SetActive (true);
        yield return new WaitForSeconds (time);
        splash.SetActive (false);

        Manager manager = FindObjectOfType<Manager> ();
        manager.setParams (manager);
        FindObjectOfType<MainMenuManager> ().StartAnim ();
    }
}
