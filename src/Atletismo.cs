/*
 * Runs the tapping sprint. After a touch starts the countdown, each alternating "i"/"d" input adds
 * speed from aceleracionCurve, while speed decays at 5 units per second toward a floor and Update
 * moves the player down the track every frame. Start registers this object with the Manager,
 * GameOverManager and PauseManager, wires their buttons and spawns four Fantasma ghosts that
 * replay their stored times against this object's deltaTime clock. The run ends once the player
 * passes ten track-unit lengths; then the score is reported, a record is saved and a sound plays.
 * onBackPress toggles the playing flag, which stops both the player and the clock.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

[Serializable]
public class Atletismo : MonoBehaviour, Juego,ManagerInterface
{
    /// <summary>
    /// Holds the clock value recorded at each of the first ten track-unit boundaries, while
    /// lastIndex is the unit the player was last counted in.
    /// </summary>
    public float[] times;
    private int lastIndex;
    public Boton pauseBoton;

    [Header ("Players")]
    public GameObject fantasma;

    public Transform player;
    public Transform target;

    [Header("Parametros")]
    public float velocidadMinima;

    public float velocidadMaxima;
    public float velocidad;
    public float aceleracion;

    /// <summary>
    /// Maps the normalized current speed to the bonus that one accepted input adds; OnClick shows
    /// the range of its input.
    /// </summary>
    public AnimationCurve aceleracionCurve;

    [Header("Pista")]
    public GameObject AtletismoParent;

    public GameObject pistaUnidad;
    public GameObject pistaEnd;
    public GameObject pista50m;

    [Header("Puntuacion")]
    public float score;
    public float bestScore;
    public Text scoreInt;
    public Text scoreDec;

    [Header("Otros")]
    public GameObject startAnim;
    public GameObject tuto;

    private bool playing;
    private float velocityTarget;
    /// <summary>
    /// Height of one pistaUnidad sprite, set in Start. The race is ten of these, so every distance
    /// and speed below scales with it.
    /// </summary>
    private float tenMeterSize;

    /// <summary>
    /// Last accepted input character. It starts as 'n', so the first "i" or "d" is always accepted.
    /// </summary>
    private char lastChar;

    private GameObject gameOver;
    private GameObject pause;

    private Manager manager;

    float Juego.score { get { return score; } set { } }
    float Juego.bestScore { get { return bestScore; } }

    /// <summary>
    /// Race clock in seconds, exposed through deltaTime so each Fantasma can place itself by it. It
    /// advances only while playing and before the finish line.
    /// </summary>
    private float deltaTimeInterno;

    public float deltaTime
    {
        get { return deltaTimeInterno; }
        set { deltaTimeInterno = value; }
    }

    public bool newRecord
    {
        // -1 stands for "no best time yet", so any first finish is a record. Lower times are
        // better; an equal one is the best that the finish has just saved.
        get { return bestScore == -1 ? true : score <= bestScore; }
    }

    public void Start()
    {
        lastChar = 'n';
        score = 0;
        scoreInt.text = "0,";
        scoreDec.text = "00";
        times = new float[10];
        lastIndex = 0;
        tenMeterSize = pistaUnidad.GetComponent<SpriteRenderer>().bounds.size.y;
        // With h as the sprite height, the minimum speed covers the ten-unit race in 30 s and the
        // maximum covers it in 6 s. The displayed time also caps at 30.
        velocidadMinima = 10 * tenMeterSize / 30f;
        velocidadMaxima = 10 * tenMeterSize / 6f;
        // Places pista50m half its own height below the five-unit mark.
        pista50m.transform.position = new Vector3(0, 5 * -tenMeterSize - pista50m.GetComponent<SpriteRenderer>().bounds.size.y / 2, 0);
        bestScore = FindObjectOfType<Manager>().dataSaved.cienMetros;
        manager = FindObjectOfType<Manager>();
        FindObjectOfType<Manager>().actualManager = this;
        FindObjectOfType<GameOverManager>().actualManager = this;
        FindObjectOfType<PauseManager>().actualManager = this;
        // FindGameObjectWithTag only finds active objects, so both panels are looked up before
        // they are deactivated just below. A lookup after that point would not find them.
        gameOver = GameObject.FindGameObjectWithTag("GameOverUI");
        pause = GameObject.FindGameObjectWithTag("PauseUI");
        gameOver.SetActive(false);
        pause.SetActive(false);

        // Leaving for the main menu first removes any children of the main camera named "timer",
        // then saves the data before the menu loads.
        FindObjectOfType<GameOverManager>().back.onClick = () =>
        {
            foreach (Transform t in Camera.main.transform)
            {
                if (t.name.Equals("timer"))
                {
                    Destroy(t.gameObject);
                }
            }
            manager.dataSaved.save();
            FindObjectOfType<Manager>().returnMainMenu();
        };

        // Restart closes the game over animation and reloads the game by the "100m" name.
        FindObjectOfType<GameOverManager>().restart.onClick = () =>
        {
            gameOver.GetComponent<Animator>().SetBool("play", false);
            FindObjectOfType<Manager>().loadGame("100m");
        };

        FindObjectOfType<PauseManager>().back.onClick = () =>
        {
            foreach (Transform t in Camera.main.transform)
            {
                if (t.name.Equals("timer"))
                {
                    Destroy(t.gameObject);
                }
            }
            manager.dataSaved.save();
            FindObjectOfType<Manager>().returnMainMenu();
        };

        FindObjectOfType<PauseManager>().restart.onClick = () =>
        {
            pause.GetComponent<Animator>().SetBool("play", false);
            FindObjectOfType<Manager>().loadGame("100m");
        };

        // The pause menu's play button and the in-game pause button both go through onBackPress,
        // so they toggle pause the same way.
        FindObjectOfType<PauseManager>().play.onClick = () =>
        {
            onBackPress();
        };

        pauseBoton.onClick = () =>
        {
            onBackPress();
        };

        instantiateGhosts();

    }

    /// <summary>
    /// Each ghost gets this object as its clock before setParams. setParams splits the
    /// comma-separated times, takes the last one as the ghost's total time and builds its position
    /// curve. The four ghosts are placed at x = -6, -3, 3 and 6.
    /// </summary>
    public void instantiateGhosts()
    {
        GameObject fantasmaInst = (GameObject)Instantiate(fantasma, new Vector3(-3, 0, 0), Quaternion.identity);
        fantasmaInst.GetComponent<Fantasma>().juegoManager = this;
        fantasmaInst.GetComponent<Fantasma>().setParams("2.044421,3.486031,4.697029,5.828244,6.900027,7.909258,8.896078,9.848048,10.78434,11.69827");

        GameObject fantasmaInst2 = (GameObject)Instantiate(fantasma, new Vector3(3, 0, 0), Quaternion.identity);
        fantasmaInst2.GetComponent<Fantasma>().juegoManager = this;
        fantasmaInst2.GetComponent<Fantasma>().setParams("1.968192,3.710012,5.144601,6.483617,7.697236,8.990519,10.29232,11.55081,12.96095,14.36946");

        GameObject fantasmaInst3 = (GameObject)Instantiate(fantasma, new Vector3(-6, 0, 0), Quaternion.identity);
        fantasmaInst3.GetComponent<Fantasma>().juegoManager = this;
        fantasmaInst3.GetComponent<Fantasma>().setParams("1.987906,3.50765,4.88337,6.053587,7.127563,8.14584,9.109832,10.04716,10.97197,11.86089");

        GameObject fantasmaInst4 = (GameObject)Instantiate(fantasma, new Vector3(6, 0, 0), Quaternion.identity);
        fantasmaInst4.GetComponent<Fantasma>().juegoManager = this;
        fantasmaInst4.GetComponent<Fantasma>().setParams("1.886243,3.343752,4.588718,5.77607,7.338062,8.923981,10.11448,11.18297,12.16323,13.16823");
    }

    public void Update()
    {
        if (playing)
        {
            // The saved total play time grows only while playing, so the countdown and paused time
            // are not counted.
            manager.dataSaved.time += Time.deltaTime;
            Vector3 playerPos = player.position;
            // The track runs toward negative y, so moving forward subtracts.
            playerPos.y -= velocidad * Time.deltaTime;
            player.position = playerPos;
            // Speed decays by 5 units per second and is held at the floor, so once running the
            // player never stops.
            velocidad -= 5 * Time.deltaTime;
            if (velocidad <= velocidadMinima)
            {
                velocidad = velocidadMinima;
            }

            // Crossing into a new track unit stores the clock at the previous unit's index, then
            // sets lastIndex to the current unit. A frame that skips a unit leaves that entry at
            // 0. Once lastIndex reaches 10, the times are written to the log instead.
            if ((int)(-player.position.y / tenMeterSize) > lastIndex)
            {
                if (lastIndex < times.Length)
                {
                    times[lastIndex] = deltaTime;
                    lastIndex = (int)(-player.position.y / tenMeterSize);
                }
                else
                {
                    string s = string.Empty;
                    foreach (float f in times)
                    {
                        s += f.ToString() + ",";
                    }
                    Debug.Log(s);
                }
            }

            // The clock does not count the frame that crosses the line, so the score is the time
            // of the last frame before the finish.
            if (player.position.y > -(tenMeterSize * 10))
            {
                deltaTime += Time.deltaTime;
            }

            score = deltaTime;
            // The time shows as whole seconds and truncated hundredths: 12.347 s shows "12," and
            // "34". From 30 s on it shows "30," and "00".
            scoreInt.text = (score >= 30 ? 30 : (int)score).ToString() + ",";
            scoreDec.text = score >= 30 ? "00" : ((int)((score - (int)score) * 100)).ToString("00");

            //Comprueba final de partida
            if (player.position.y <= -(tenMeterSize * 10))
            {
                gameOver.SetActive(true);
                gameOver.GetComponent<Animator>().SetBool("play", true);
                // The leaderboard gets hundredths as an int, so 12.347 s reports 1234. The two
                // achievement checks are independent, so a 9.8 s run reports both.
                Social.ReportScore((int)(score * 100), "LEADERBOARD_100M_ID", delegate(bool success)
                {
                });
                if (score <= 15)
                {
                    Social.ReportProgress("ACHIEVEMENT_100M_15S_ID", 100.0f, delegate(bool success)
                    {
                    });
                }
                if (score <= 10)
                {
                    Social.ReportProgress("ACHIEVEMENT_100M_10S_ID", 100.0f, delegate(bool success)
                    {
                    });
                }

                // A record overwrites the saved best, saves it at once and picks the record clip
                // instead of the finish clip.
                if (newRecord)
                {
                    bestScore = score;
                    FindObjectOfType<Manager>().dataSaved.cienMetros = bestScore;
                    FindObjectOfType<Manager>().dataSaved.save();
                    GetComponent<AudioSource>().clip = manager.record;
                }
                else
                {
                    GetComponent<AudioSource>().clip = manager.meta;
                }
                GetComponent<AudioSource>().Play();
                // Clearing playing also freezes the clock, so any ghost still running stops where
                // it is.
                player.GetComponent<Animator>().enabled = false;
                playing = false;
            }
        }
        else
        {
            // startAnim is destroyed when the countdown ends, so this branch only acts before the
            // race starts. After a pause or a finish it does nothing.
            if (startAnim != null)
            {
                //Cuenta atras
                if (Input.touchCount > 0)
                {
                    startAnim.GetComponent<Animator>().enabled = true;
                    Destroy(tuto);
                }
                // When AnimEnd reports that the countdown is over, the pause panel is enabled,
                // which onBackPress needs in order to resume later, and running starts.
                if (startAnim.GetComponent<AnimEnd>().end)
                {
                    Destroy(startAnim);
                    pause.SetActive(true);
                    player.GetComponent<Animator>().enabled = true;
                    playing = true;
                }
            }
        }
        //Controles test
        if (Input.GetKey(KeyCode.LeftArrow))
        {
            OnClick("i");
            Debug.Log("i");
        }
        if (Input.GetKey(KeyCode.RightArrow))
        {
            OnClick("d");
            Debug.Log("d");
        }
    }

    public void restartGame()
    {
    }

    /// <summary>
    /// Only an input that differs from the last accepted one adds speed: "i","d","i" adds three
    /// times, while "i","i" adds once. Inputs while not playing are ignored and leave lastChar
    /// unchanged. The curve input is (velocidad - min) / max; since min is a fifth of max, it runs
    /// from 0 at the floor to 0.8 at maximum speed.
    /// </summary>
    public void OnClick(string s)
    {
        //Controles
        char myChar = s[0];
        if (myChar != lastChar)
        {
            if (playing)
            {
                Debug.Log((velocidad - velocidadMinima) / velocidadMaxima);
                float extraVelocidad = aceleracionCurve.Evaluate((velocidad - velocidadMinima) / velocidadMaxima);
                velocidad += extraVelocidad;
                lastChar = myChar;
            }
        }
    }

    public void setParams(Manager manager)
    {
    }

    /**
     * Accion al pulsar el boton de pausa de android
     */

    public void onBackPress()
    {
        // Pausing clears playing, which stops the player and the clock, and shows the pause panel
        // through its animator.
        if (playing)
        {
            playing = false;
            pause.GetComponent<Animator>().SetBool("play", true);
        }
        else
        {
            // Resumes only when the pause panel is active and the game over panel is not, which
            // keeps a back press during the countdown or after the finish from starting play.
            if (pause.activeInHierarchy && !gameOver.activeInHierarchy)
            {
                playing = true;
                pause.GetComponent<Animator>().SetBool("play", false);
            }
        }
    }
}
