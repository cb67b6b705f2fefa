using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The manager of the GamesUI panel.
/// </summary>
public class GamesManager : MonoBehaviour, ManagerInterface {
    /// <summary>
    /// The gameUI transform.
    /// </summary>
    public Transform gamesUI;

    /// <summary>
    /// All the buttons of the panel.
    /// </summary>
    public Boton Back, CienMetros, Maraton, Vallas, Piragua;

    /// <summary>
    /// True while the panel is closing after the back button.
    /// </summary>
    private bool backing;

    /// <summary>
    /// Panel of the four game buttons; each counts the play, saves it and sends an analytics start
    /// event before loading the game.
    /// </summary>
    private void Start () {
    }

    private void Update () {
        if (backing) {
            // The panel is hidden only once its closing animation reports its end, so the
            // animation plays out.
            if (GameObject.FindGameObjectWithTag ("GamesUI").GetComponent<AnimEnd> ().end) {
                GameObject.FindGameObjectWithTag ("GamesUI").SetActive (false);
                backing = false;
            }
        }
    }

    /// <summary>
    /// Sets all the onClickListenters, sets the canvas as a child of the MainMenuCanvas, and
    /// sets the parameters of game.
    /// </summary>
    /// <param name="manager"></param>
    public void setParams (Manager manager) {
        CienMetros.onClick = delegate {
            GameObject.FindGameObjectWithTag ("GamesUI").GetComponent<Animator> ().SetBool ("play", false); //Starts the animation.
            // The play count is saved to disk before the load, so it stays counted even if the
            // game is left early.
            FindObjectOfType<Manager> ().dataSaved.gamesCienMetros++;
            FindObjectOfType<Manager> ().dataSaved.save ();
            // The saved count, after the increment, goes into the event.
            GameAnalyticsSDK.GameAnalytics.NewProgressionEvent (GameAnalyticsSDK.GAProgressionStatus.Start, "ClickCienMetros", FindObjectOfType<Manager> ().dataSaved.gamesCienMetros.ToString ());
            // The panel's closing animation and the scene load start on the same click.
            manager.loadGame ("100m"); //Load the game
        };

        Maraton.onClick = delegate {
            GameObject.FindGameObjectWithTag ("GamesUI").GetComponent<Animator> ().SetBool ("play", false); //Starts the animation.
            FindObjectOfType<Manager> ().dataSaved.gamesMaraton++;
            FindObjectOfType<Manager> ().dataSaved.save ();
            GameAnalyticsSDK.GameAnalytics.NewProgressionEvent (GameAnalyticsSDK.GAProgressionStatus.Start, "ClickMaraton", FindObjectOfType<Manager> ().dataSaved.gamesMaraton.ToString ());
            manager.loadGame ("Maraton"); //Load the game
        };

        Vallas.onClick = delegate {
            GameObject.FindGameObjectWithTag ("GamesUI").GetComponent<Animator> ().SetBool ("play", false); //Starts the animation.
            FindObjectOfType<Manager> ().dataSaved.gamesVallas++;
            FindObjectOfType<Manager> ().dataSaved.save ();
            GameAnalyticsSDK.GameAnalytics.NewProgressionEvent (GameAnalyticsSDK.GAProgressionStatus.Start, "ClicVallas", FindObjectOfType<Manager> ().dataSaved.gamesVallas.ToString ());
            manager.loadGame ("Vallas"); //Load the game
        };

        Piragua.onClick = delegate {
            GameObject.FindGameObjectWithTag ("GamesUI").GetComponent<Animator> ().SetBool ("play", false); //Starts the animation.
            FindObjectOfType<Manager> ().dataSaved.gamesPiragua++;
            FindObjectOfType<Manager> ().dataSaved.save ();
            GameAnalyticsSDK.GameAnalytics.NewProgressionEvent (GameAnalyticsSDK.GAProgressionStatus.Start, "ClicPiragua", FindObjectOfType<Manager> ().dataSaved.gamesPiragua.ToString ());
            manager.loadGame ("Piragua"); //Load the game
        };

        Back.onClick = delegate {
            onBackPress ();
        };

        // The panel is moved under the kept MainMenuUI and its own canvas is destroyed; a second
        // call would destroy the MainMenuUI's parent instead.
        GameObject gamesCanvas = gamesUI.transform.parent.gameObject;
        gamesUI.SetParent (GameObject.FindGameObjectWithTag ("MainMenuUI").transform);
        GameObject.Destroy (gamesCanvas);
    }

    /// <summary>
    /// Back button action.
    /// </summary>
    public void onBackPress () {
        backing = true;
        GameObject.FindGameObjectWithTag ("GamesUI").GetComponent<Animator> ().SetBool ("play", false);
        FindObjectOfType<Manager> ().actualManager = FindObjectOfType<MainMenuManager> ();
    }
}
