/*
 * Runs the long-distance tapping race with the same alternating-input speed model, countdown,
 * pause and finish flow as the sprint. The course is a fixed 304-unit track piece laid 329 times,
 * and the speed limits are set so the whole course takes 14400 s at minimum speed and 1800 s at
 * maximum. Start reports a start achievement, builds the track, registers this object with the
 * three managers, wires their buttons and spawns four Fantasma ghosts that follow this object's
 * deltaTime clock. Update moves the player, runs the clock and handles the finish, which reports
 * the score and an end achievement and saves any record.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

[Serializable]
public class Maraton : MonoBehaviour,Juego,ManagerInterface
{
    /// <summary>
    /// Holds the clock value at each of the first ten 304-unit piece boundaries, while lastIndex is
    /// the piece the player was last counted in.
    /// </summary>
    public float[] times;
    private int lastIndex;
    public Boton pauseBoton;

    [Header("Players")]
    public GameObject fantasma;

    public Transform player;
    public Transform target;

    [Header("Parametros")]
    public float velocidadMinima;

    public float velocidadMaxima;
    public float velocidad;
    public float aceleracion;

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
    /// Fixed length of one track piece. Start lays 329 pieces end to end, so the finish is at y =
    /// -329 * 304 = -100016.
    /// </summary>
    private float cienMeterSize;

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
    /// Race clock in seconds, read by each Fantasma through deltaTime. It advances only while
    /// playing and before the finish line.
    /// </summary>
    private float deltaTimeInterno;

    public float deltaTime
    {
        get { return deltaTimeInterno; }
        set { deltaTimeInterno = value; }
    }

    public bool newRecord
    {
        // -1 stands for "no best time yet"; lower times are better, and an equal one is the best
        // that the finish has just saved.
        get { return bestScore == -1 ? true : score <= bestScore; }
    }

    public void Start()
    {
        lastChar = 'n';
        score = 0;
        scoreInt.text = "0,";
        scoreDec.text = "00";
        // The start achievement is reported as soon as this scene starts, before any input.
        Social.ReportProgress("ACHIEVEMENT_MARATON_START_ID", 100.0f, delegate (bool success)
        {
        });
        times = new float[10];
        lastIndex = 0;
        cienMeterSize = 304;
        // The minimum speed crosses the 100016 units in 14400 s (about 6.95 units per second) and
        // the maximum in 1800 s (about 55.56). At the 5 units per second decay, falling from
        // maximum to minimum takes about 9.7 s.
        velocidadMinima = 329 * cienMeterSize / 14400f;
        velocidadMaxima = 329 * cienMeterSize / 1800f;
        bestScore =  FindObjectOfType<Manager>().dataSaved.maraton;
        // Places pista50m half its own height below the 200-piece mark.
        pista50m.transform.position = new Vector3(0, 200 * -cienMeterSize - pista50m.GetComponent<SpriteRenderer>().bounds.size.y / 2, 0);
        // Lays pieces at y = 0, -304 and so on down to -99712, all parented under AtletismoParent.
        for (int i = 0; i < 329; i++)
        {
            GameObject pistaObj = (GameObject)Instantiate(pistaUnidad, new Vector3(0, -i * 304, 0), Quaternion.identity);
            pistaObj.transform.parent = AtletismoParent.transform;
        }
        manager = FindObjectOfType<Manager>();
        FindObjectOfType<Manager>().actualManager = this;
        FindObjectOfType<GameOverManager>().actualManager = this;
        FindObjectOfType<PauseManager>().actualManager = this;
        // FindGameObjectWithTag only finds active objects, so both panels are looked up before
        // they are deactivated below.
        gameOver = GameObject.FindGameObjectWithTag("GameOverUI");
        pause = GameObject.FindGameObjectWithTag("PauseUI");
        gameOver.SetActive(false);
        pause.SetActive(false);

        // Leaving for the main menu removes any children of the main camera named "timer", then
        // saves the data before the menu loads.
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

        // Restart closes the game over animation and reloads the game by the "Maraton" name.
        FindObjectOfType<GameOverManager>().restart.onClick = () =>
        {
            gameOver.GetComponent<Animator>().SetBool("play", false);
            FindObjectOfType< Manager >().loadGame("Maraton");
            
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
            FindObjectOfType<Manager>().loadGame("Maraton");

        };

        // The pause menu's play button and the in-game pause button both toggle through
        // onBackPress.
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
    /// Each ghost gets this object as its clock before setParams, which parses the comma-separated
    /// times and takes the last one as the ghost's total time. The ghosts are placed at x = -6, -3,
    /// 3 and 6.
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
            // Speed decays by 5 units per second and is held at the floor, so a running player
            // never stops.
            velocidad -= 5 * Time.deltaTime;
            if (velocidad <= velocidadMinima)
            {
                velocidad = velocidadMinima;
            }

            // Crossing into a new piece stores the clock at the previous piece's index and sets
            // lastIndex to the current piece. A skipped piece leaves its entry at 0, and from
            // lastIndex 10 on the times go to the log.
            if ((int)(-player.position.y / cienMeterSize) > lastIndex)
            {
                if (lastIndex < times.Length)
                {
                    times[lastIndex] = deltaTime;
                    lastIndex = (int)(-player.position.y / cienMeterSize);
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

            // The clock does not count the frame that crosses the finish, so the score is the time
            // of the last frame before it.
            if (player.position.y > -(cienMeterSize * 329))
            {
                deltaTime += Time.deltaTime;
            }

            score = deltaTime;
            // Seconds are not folded into minutes: 3725.5 s shows "3725," and "50". The 3000000
            // cap only bounds the text.
            scoreInt.text = (score >= 3000000 ? 3000000 : (int)score).ToString()+",";
            scoreDec.text = score >= 3000000 ? "00" : ((int)((score - (int)score) * 100)).ToString("00");

            //Comprueba final de partida
            if (player.position.y <= -(cienMeterSize * 329))
            {
                gameOver.SetActive(true);
                gameOver.GetComponent<Animator>().SetBool("play", true);
                // The leaderboard gets hundredths as an int, so 3725.5 s reports 372550. The end
                // achievement is reported on every finish, whatever the time.
                Social.ReportScore((int)(score * 100), "LEADERBOARD_MARATON_ID", delegate(bool success)
                {
                });
                Social.ReportProgress("ACHIEVEMENT_MARATON_END_ID", 100.0f, delegate (bool success)
                {
                });
                // A record overwrites the saved best, saves it at once and picks the record clip
                // instead of the finish clip.
                if (newRecord)
                {
                    bestScore = score;
                    FindObjectOfType<Manager>().dataSaved.maraton = bestScore;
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
            // race starts.
            if (startAnim != null)
            {
                //Cuenta atras
                if (Input.touchCount > 0)
                {
                    startAnim.GetComponent<Animator>().enabled = true;
                    Destroy(tuto);
                }
                // When AnimEnd reports that the countdown is over, the pause panel is enabled,
                // which onBackPress needs in order to resume, and running starts.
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
    /// Only an input that differs from the last accepted one adds speed, so the player must
    /// alternate, and inputs while not playing are ignored. The curve input is (velocidad - min) /
    /// max; since min is an eighth of max (1800 / 14400), it runs from 0 at the floor to 0.875 at
    /// maximum speed.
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
            // Resuming requires the pause panel to be active and the game over panel not, so
            // nothing resumes during the countdown or after the finish.
            if (pause.activeInHierarchy && !gameOver.activeInHierarchy)
            {
                playing = true;
                pause.GetComponent<Animator>().SetBool("play", false);
            }
        }
    }
}
