/*
 * Runs the options panel. setParams moves the panel under the MainMenuUI object, destroys its old
 * canvas and wires buttons that toggle and save the music and sound flags or open social pages.
 * Update redraws both toggle sprites from dataSaved each frame. After onBackPress starts the
 * closing animation, Update waits for AnimEnd.end before hiding the panel. setParams must run
 * before onBackPress and before Update's sprite step, since both rely on the stored manager.
 */
using UnityEngine;
using UnityEngine.UI;

public class OptionsManager : MonoBehaviour, ManagerInterface {
    public Boton back, twitter, facebook, instagram;
    public GameObject optionsUI;
    public bool backing;

    /// <summary>
    /// Este serán los data de los botones que sa verán.
    /// </summary>
    [Header ("")]
    public bool musica;
    /// <summary>
    /// Index 0 is shown while the flag is on and index 1 while it is off, so each sprite array
    /// needs at least two entries.
    /// </summary>
    public Sprite[] musicaSprites;
    public Boton musicaBoton;
    public bool sonido;
    public Sprite[] sonidoSprites;
    public Boton sonidoBoton;
    private Manager manager;

    public void onBackPress () {
        backing = true;
        optionsUI.GetComponent<Animator> ().SetBool ("play", false);
        manager.actualManager = FindObjectOfType<MainMenuManager> ();
    }

    public void setParams (Manager manager) {
        this.manager = manager;
        // The old parent canvas is captured before reparenting so it can be destroyed once the
        // panel lives under MainMenuUI.
        GameObject optionsCanvas = optionsUI.transform.parent.gameObject;
        optionsUI.transform.SetParent (GameObject.FindGameObjectWithTag ("MainMenuUI").transform);
        GameObject.Destroy (optionsCanvas);



        musicaBoton.onClick = delegate {
            // Each click flips the saved flag and writes the whole DataSaved file through save, so
            // the choice persists.
            manager.dataSaved.musica = !manager.dataSaved.musica;
            manager.dataSaved.save ();
        };

        sonidoBoton.onClick = delegate {
            manager.dataSaved.sonido = !manager.dataSaved.sonido;
            manager.dataSaved.save ();
        };

        twitter.onClick = delegate {
            Application.OpenURL ("https://twitter.com/examplestudio");
        };

        instagram.onClick = delegate {
            Application.OpenURL ("https://www.instagram.com/examplestudio/");
        };

        facebook.onClick = delegate {
            Application.OpenURL ("https://www.facebook.com/examplestudio/");
        };
    }

    private void Start() {
        back.onClick = delegate {
            onBackPress();
        };
    }

    private void Update () {
        if (manager != null) {
            musicaBoton.GetComponent<Image> ().sprite = manager.dataSaved.musica ? musicaSprites[0] : musicaSprites[1];
            sonidoBoton.GetComponent<Image> ().sprite = manager.dataSaved.sonido ? sonidoSprites[0] : sonidoSprites[1];
        }
        if (backing) {
            // AnimEnd.end is polled every frame; the panel stays active until the closing
            // animation reports it has finished.
            if (GameObject.FindGameObjectWithTag ("OptionsUI").GetComponent<AnimEnd> ().end) {
                GameObject.FindGameObjectWithTag ("OptionsUI").SetActive (false);
                optionsUI.gameObject.SetActive (false);
                backing = false;
            }
        }
    }
}
