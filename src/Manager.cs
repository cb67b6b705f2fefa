using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Holds the loading screen, the saved data and the manager that gets the back key.
/// </summary>
[RequireComponent(typeof(LoadinScreen))]
public class Manager : MonoBehaviour {
    /// <summary>
    /// An inteface thats holds the actual manager of the game.
    /// for ex: This is maintain the actual manager for, like a cache, call setup of the actualManager for each new scene
    /// at the first frame.
    /// </summary>
    public ManagerInterface actualManager;

    /// <summary>
    /// El LoadingManager, accedido por caheo.
    /// </summary>
    private LoadinScreen loadingScreen;

    /// <summary>
    /// Datos del atleta.
    /// </summary>
    public string teamname;
    public int medallas;
    public int dinero;
    public string gid;

    /// <summary>
    /// Acceso a la base de datos.
    /// </summary>
    public MyPHP myPHP;

    /// <summary>
    /// La UI del MainMenu que se mantendrá para no tener que cargarlo siempre. Es la UI con:
    /// Perfil, personalidad, botones..
    /// </summary>
    public GameObject MainMenuUI;

    /// <summary>
    /// Object "actual" thats contains all my best scores.
    /// </summary>
    public DataSaved dataSaved;

    /// <summary>
    /// Final meta sound.
    /// </summary>
    public AudioClip meta;

    /// <summary>
    /// New record sound.
    /// </summary>
    public AudioClip record;

    /// <summary>
    /// Caches the database access component.
    /// </summary>
    private void Awake() {
        myPHP = GetComponent<MyPHP>();
    }

    /// <summary>
    /// Initializates the loading screen to have a fade to MainMenu transition.
    /// Also loads the "Best Scores" data.
    /// </summary>
    private void Start() {
        // Saved data is loaded before anything reads it; the music and menu code read it from this
        // Manager.
        dataSaved = new DataSaved();
        dataSaved.load(this); //Carga los datos guardados.

        FindObjectOfType<Splash>().StartSplash();

        loadingScreen = GetComponent<LoadinScreen>(); //Inicializa las variables del LoadingManager.

        // Starts with white fully shown and fades out, from splash to menu.
        loadingScreen.fadeTime = .35f;
        loadingScreen.color = Color.white;
        StartCoroutine(loadingScreen.FadeOutAsync());
    }

    /// <summary>
    /// Calls the wait for ease method of the LoadScreen to load the scene in an asynchronous way 
    /// and unload the actual scene.
    /// </summary>
    /// <param name="sceneName"> Scene that will be co loaded </param>
    public void loadGame(string sceneName) {
        loadingScreen.fadeTime = .35f;
        loadingScreen.color = Color.black;
        // Black fade for game changes.
        StartCoroutine(loadingScreen.LoadGameAsync(sceneName)); //Co lo escena.
    }

    /// <summary>
    /// Calls the wait for ease method of the LoadScreen to load the MainMenu in an asynchronous way 
    /// and unload the actual scene.
    /// </summary>
    public void returnMainMenu() {
        loadingScreen.fadeTime = .35f;
        loadingScreen.color = Color.black;
        StartCoroutine(loadingScreen.returnMainMenu(this)); //Co lo escena.
        // The menu UI is shown as soon as the return starts, under the covering fade.
        MainMenuUI.SetActive(true);
        MainMenuUI.GetComponent<GraphicRaycaster>().enabled = true;
        MainMenuUI.GetComponent<Animator>().SetBool("play", true);
        actualManager = FindObjectOfType<MainMenuManager>();
    }
    
    /// <summary>
    /// A general update and low performance expensive.
    /// </summary>
    private void Update() {
        // The back key goes to whichever manager is current, once setParams has set one.
        if (Input.GetKeyDown (KeyCode.Escape) && actualManager != null) {
            actualManager.onBackPress ();
        }
    }

    /// <summary>
    /// Array with al the interfaces, executes the actualManager.setParams(this) to prepare the scene.
    /// </summary>
    /// <param name="manager"></param>
    public void setParams(Manager manager) {
        actualManager = FindObjectOfType<MainMenuManager>();
        MainMenuUI = GameObject.FindGameObjectWithTag("MainMenuUI");
        // Every object tagged Manager that has a ManagerInterface gets set up once, with this
        // Manager.
        GameObject[] interfaces = GameObject.FindGameObjectsWithTag("Manager");
        foreach (GameObject _interface in interfaces) {
            if (_interface.GetComponent<ManagerInterface>() != null) {
                _interface.GetComponent<ManagerInterface>().setParams(this);
            }
        }
    }

    /// <summary>
    /// Gives 0 for any competition.
    /// </summary>
    public float getPersonalScore(int competicion) {
        switch (competicion) {
            case 0:
                break;
            case 1:
                break;
        }
        return 0;
    }

    /// <summary>
    /// Gives null for any competition.
    /// </summary>
    public System.Collections.Generic.List<float> getScores(int competicion) {
        switch (competicion) {
            case 0:
                break;
            case 1:
                break;
        }
        return null;
    }
}
