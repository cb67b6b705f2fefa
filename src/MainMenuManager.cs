using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Main menu buttons and the team data shown on it. Each button sound plays only when sound is on
/// in the saved data.
/// </summary>
public class MainMenuManager : MonoBehaviour, ManagerInterface {
    /// <summary>
    /// Some identification data of the team.
    /// </summary>
    public Text teamName, medallas, dinero;

    /// <summary>
    /// All the buttons in the mainmenu.
    /// </summary>
    public Boton Play, Tournaments, Tienda, Logros, Leaderboards, Options, Stats;

    /// <summary>
    /// Prueba
    /// </summary>
    [Header ("")]
    public Boton atleta;
    public AudioClip atletaSound;

    /// <summary>
    /// The UI with all the elements.
    /// </summary>
    [Header ("")]
    public GameObject UI;

    /// <summary>
    /// Some info of the views of others uis. 
    /// I use this variables like cache, not as a local variable in the method because they are more fast than search with GameObject.find.
    /// </summary>
    private Manager manager;
    private GameObject gamesUI;
    private GameObject tournamentsUI;
    private GameObject optionsUI;
    private GameObject statsUI;

    private void Start () {
    }

    private void Update () {
    }

    public void StartAnim () {
        UI.GetComponent<Animator> ().enabled = true;
    }

    /// <summary>
    /// Sets up the interface with all the OnClickListeners, and call Setup of each one.
    /// </summary>
    /// <param name="manager"></param>
    public void setParams (Manager manager) {
        // The argument is replaced by the scene's Manager, which the click handlers below capture.
        manager = FindObjectOfType<Manager> ();
        teamName.text = manager.teamname;
        medallas.text = manager.medallas.ToString ();
        dinero.text = manager.dinero.ToString ();

        // Tags are searched only while the field is empty. They must be searched while the panels
        // are active, since inactive objects are not found by tag.
        if (gamesUI == null) {
            gamesUI = GameObject.FindGameObjectWithTag ("GamesUI");
        }
        if (tournamentsUI == null) {
            tournamentsUI = GameObject.FindGameObjectWithTag ("TournamentsUI");
        }
        if (statsUI == null) {
            statsUI = GameObject.FindGameObjectWithTag ("StatsUI");
        }
        if (optionsUI == null) {
            optionsUI = GameObject.FindGameObjectWithTag ("OptionsUI");
        }

        // Hidden after caching, so later clicks can show them without a search.
        gamesUI.SetActive (false);
        statsUI.SetActive (false);
        optionsUI.SetActive (false);

        atleta.onClick = delegate {
            atleta.GetComponent<Animator> ().SetBool ("touch", true);
            if (manager.dataSaved.sonido) {
                atleta.GetComponent<AudioSource> ().clip = atletaSound;
                atleta.GetComponent<AudioSource> ().Play ();
            }
        };

        Play.onClick = delegate {
            gamesUI.SetActive (true); //Opens the ui.
            gamesUI.GetComponent<Animator> ().SetBool ("play", true); //Starts the animation.
            if (manager.dataSaved.sonido) {
                Play.GetComponent<AudioSource> ().Play ();
            }
            // The current manager is switched so the back key goes to the open panel.
            manager.actualManager = FindObjectOfType<GamesManager> ();
        };

        Tournaments.onClick = delegate {
            if (manager.dataSaved.sonido) {
                Tournaments.GetComponent<AudioSource> ().Play ();
            }
        };

        Tienda.onClick = delegate {
            if (manager.dataSaved.sonido) {
                Tienda.GetComponent<AudioSource> ().Play ();
            }
        };

        Logros.onClick = delegate {
            if (manager.dataSaved.sonido) {
                Logros.GetComponent<AudioSource> ().Play ();
            }
            Social.ShowAchievementsUI ();
        };

        Leaderboards.onClick = delegate {
            if (manager.dataSaved.sonido) {
                Leaderboards.GetComponent<AudioSource> ().Play ();
            }
            Social.ShowLeaderboardUI ();
        };

        Options.onClick = delegate {
            if (manager.dataSaved.sonido) {
                Options.GetComponent<AudioSource> ().Play ();
            }
            optionsUI.SetActive (true);
            optionsUI.GetComponent<Animator> ().SetBool ("play", true);
            manager.actualManager = FindObjectOfType<OptionsManager> ();
        };

        Stats.onClick = delegate {
            if (manager.dataSaved.sonido) {
                Stats.GetComponent<AudioSource> ().Play ();
            }
            statsUI.SetActive (true);
            statsUI.GetComponent<Animator> ().SetBool ("play", true);
            // Stats are rebuilt each time the panel opens, so counts saved since then appear.
            manager.actualManager = FindObjectOfType<StatsManager> ();
            ((StatsManager)manager.actualManager).updateStats ();
        };
    }

    /// <summary>
    /// Back button action. Quits the game.
    /// </summary>
    public void onBackPress () {
        // Back from the main menu closes the app.
        Application.Quit (); //Closes the app
    }
}
