/*
 * Runs a hurdles sprint: Start measures the track from one tile's sprite height, sets the speed
 * range and places the track end, then spawns four ghost runners. Each frame Update moves the
 * runner down the track, applies drag and records a split at each tile. Alternating side inputs
 * through OnClick add speed and "v" jumps for half a second. Crossing 11 tiles ends the race,
 * reports the time and saves a new best.
 */
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class Vallas : MonoBehaviour, Juego, ManagerInterface {

	/// <summary>
	/// One split per tile for the first ten tiles, in seconds since the clock started.
	/// </summary>
	public float[] times;
	int lastIndex = 0;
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
	public bool saltando;
	bool playing;
	float velocityTarget;
	float tenMeterSize;
	char lastChar;
	GameObject gameOver;
	GameObject pause;
	Manager manager;

	private float deltaTimeInterno;

	float Juego.score{
		get { return score; }
		set { }
	}

	float Juego.bestScore{
		get { return bestScore; }
	}

	public float deltaTime
	{
		get { return deltaTimeInterno; }

		set { this.deltaTimeInterno = value; }
	}

	// An equal time is the best that the finish has just saved.
	public bool newRecord{
		get { return bestScore == -1 || score <= bestScore; }
	}

	// Use this for initialization
	public void Start () {

		// 'n' is neither side input, so the first side press always counts as alternating.
		lastChar = 'n';

		score = 0;
		scoreInt.text = "0,";
		scoreDec.text = "00";
		times = new float[10];
		lastIndex = 0;

		// One track tile is ten metres, so positions are read in tiles.
		tenMeterSize = pistaUnidad.GetComponent<SpriteRenderer> ().bounds.size.y;

		// Speed runs from ten tiles in 30 s to ten tiles in 6 s; e.g. tiles 2 units high give
		// 0.667 to 3.333 units per second.
		velocidadMinima = 10 * tenMeterSize / 30.0f;
		velocidadMaxima = 10 * tenMeterSize / 6.0f;

		// The 50 m piece is centred half its height below five tiles, so its top lines up with the
		// fifth tile boundary.
		pista50m.transform.position = new Vector3 (0, (5 * -tenMeterSize) - (pista50m.GetComponent<SpriteRenderer> ().bounds.size.y / 2),0);
		bestScore = FindObjectOfType<Manager>().dataSaved.vallas;

		manager = FindObjectOfType<Manager> ();
		FindObjectOfType<Manager> ().actualManager = this;
		FindObjectOfType<GameOverManager> ().actualManager = this;
		FindObjectOfType<PauseManager> ().actualManager = this;

		// Tagged UI is found before it is hidden, since the tag lookup only returns active
		// objects.
		gameOver = GameObject.FindGameObjectWithTag ("GameOverUI");
		pause = GameObject.FindGameObjectWithTag ("PauseUI");
		gameOver.SetActive (false);
		pause.SetActive (false);

		FindObjectOfType<GameOverManager> ().back.onClick = delegate {
			foreach(Transform child in Camera.main.transform) {
				if (child.name == "timer") {
					Destroy(child.gameObject);
				}
			}

			manager.dataSaved.save();

			FindObjectOfType<Manager>().returnMainMenu();
		};

		FindObjectOfType<GameOverManager> ().restart.onClick = delegate {
			gameOver.GetComponent<Animator> ().SetBool ("play", false);
			FindObjectOfType<Manager>().loadGame("Vallas");
		};

		FindObjectOfType<PauseManager> ().back.onClick = delegate {
			foreach(Transform child in Camera.main.transform) {
				if (child.name == "timer") {
					Destroy(child.gameObject);
				}
			}

			manager.dataSaved.save();

			FindObjectOfType<Manager>().returnMainMenu();
		};

		FindObjectOfType<PauseManager> ().restart.onClick = delegate {
			pause.GetComponent<Animator> ().SetBool ("play", false);
			FindObjectOfType<Manager>().loadGame("Vallas");
		};

		FindObjectOfType<PauseManager> ().play.onClick = delegate {
			onBackPress();
		};

		pauseBoton.onClick = delegate {
			onBackPress();
		};

		instantiateGhosts();
	}



	/// <summary>
	/// Four ghosts in lanes x -3, 3, -6 and 6, each given this manager and a string of ten
	/// comma-separated values.
	/// </summary>
	public void instantiateGhosts(){

		GameObject fantasmaUno = (GameObject) GameObject.Instantiate (fantasma, new Vector3(-3, 0, 0), Quaternion.identity);
		fantasmaUno.GetComponent<Fantasma>().juegoManager = this;
		fantasmaUno.GetComponent<Fantasma> ().setParams (
			"2.044421,3.486031,4.697029,5.828244,6.900027,7.909258,8.896078,9.848048,10.78434,11.69827");

		GameObject fantasmaDos = (GameObject) GameObject.Instantiate (fantasma, new Vector3(3, 0, 0), Quaternion.identity);
		fantasmaDos.GetComponent<Fantasma>().juegoManager = this;
		fantasmaDos.GetComponent<Fantasma> ().setParams (
			"1.968192,3.710012,5.144601,6.483617,7.697236,8.990519,10.29232,11.55081,12.96095,14.36946");

		GameObject fantasmaTres = (GameObject) GameObject.Instantiate (fantasma, new Vector3(-6, 0, 0), Quaternion.identity);
		fantasmaTres.GetComponent<Fantasma>().juegoManager = this;
		fantasmaTres.GetComponent<Fantasma> ().setParams (
			"1.987906,3.50765,4.88337,6.053587,7.127563,8.14584,9.109832,10.04716,10.97197,11.86089");

		GameObject fantasmaCuatro = (GameObject) GameObject.Instantiate (fantasma, new Vector3(6, 0, 0), Quaternion.identity);
		fantasmaCuatro.GetComponent<Fantasma>().juegoManager = this;
		fantasmaCuatro.GetComponent<Fantasma> ().setParams (
			"1.886243,3.343752,4.588718,5.77607,7.338062,8.923981,10.11448,11.18297,12.16323,13.16823");

	}

	public void Update() {

		if (playing) {

			manager.dataSaved.time += Time.deltaTime;
		
			Vector3 movement = player.position;

			// The runner moves down the screen, so distance is -y.
			movement.y -= velocidad * Time.deltaTime;

			player.position = movement;

			// Drag of 5 per second, floored at the minimum; this also lifts the 0 set when a
			// hurdle is hit back to the minimum.
			velocidad -= 5*Time.deltaTime;
			velocidad = velocidad <= velocidadMinima ? velocidadMinima : velocidad;

			// On reaching a new tile the current time is stored at the old index, then the index
			// jumps to the tile count. If two boundaries pass in one frame, the skipped slot stays
			// 0.
			if (((int) (-player.position.y / tenMeterSize)) > lastIndex) {
				if (lastIndex < times.Length) {
					times [lastIndex] = deltaTime;
					lastIndex = (int) (-player.position.y / tenMeterSize);
		
				} else {
					string datos = string.Empty;

					foreach (float f in times) {
						datos = datos + f.ToString () + ",";
					}
				}
			}

			// The clock stops at 11 tiles, the same line that ends the race below.
			if (player.position.y > -(tenMeterSize*11)) {
				deltaTime += Time.deltaTime;
			}

			score = deltaTime;
			scoreInt.text = ((int)score).ToString() + ",";
			scoreDec.text = ((int)((score - (int)score) * 100)).ToString ("00");

			if (player.position.y <= -(tenMeterSize*11)) {

				gameOver.SetActive (true);
				gameOver.GetComponent<Animator> ().SetBool ("play", true);

				Social.ReportScore ((int)(score*100), "VALLAS_LEADERBOARD_ID", delegate(bool success) {});
				// Both achievements can fire in one race; a 9.5 s time meets the 15 s and the 10 s
				// thresholds.
				if (score <= 15) {
					Social.ReportProgress ("VALLAS_15S_ACHIEVEMENT_ID", 100.0f, delegate(bool success) {});
				}

				if (score <= 10) {
					Social.ReportProgress ("VALLAS_10S_ACHIEVEMENT_ID", 100.0f, delegate(bool success) {});
				}

				if (newRecord == true) {
					bestScore = score;
					FindObjectOfType<Manager> ().dataSaved.vallas = bestScore;
					FindObjectOfType<Manager> ().dataSaved.save ();

					GetComponent<AudioSource>().clip = manager.record;
				} else {
					GetComponent<AudioSource>().clip = manager.meta;
				}
				GetComponent<AudioSource>().Play ();

				player.GetComponent<Animator> ().enabled = false;
				playing = false;
			}
		} else if (startAnim != null) {

			if (Input.touchCount > 0) {
				startAnim.GetComponent<Animator>().enabled = true;
				Destroy (tuto);

			}

			// Destroying the countdown makes startAnim compare as null, so this branch stops; the
			// runner's animator starts with the race.
			if (startAnim.GetComponent<AnimEnd> ().end) {
				Destroy (startAnim);

				pause.SetActive (true);
				player.GetComponent<Animator> ().enabled = true;

				playing = true;
			}
		} 

		// Arrows call OnClick every frame while held, but the alternation rule gives one boost per
		// side change.
		if (Input.GetKey (KeyCode.LeftArrow)) {
			OnClick ("i");
		}

		if (Input.GetKey (KeyCode.RightArrow)) {
			OnClick ("d");
		}
			
	}

	public void restartGame(){

	}


	public void OnClick(string s) {

		// Only the first character is read: "v" jumps, anything else is a side input.
		char c = s[0];

		switch(c){
		case 'v':
			if (!saltando && playing) {
				Invoke ("noSaltar", 0.5f);

				saltando = true;
				player.GetComponent<Animator> ().SetBool ("saltar", true);
			}
			break;
		default:
			// Only a side different from the last one speeds up, so tapping one side repeatedly
			// adds nothing.
			if (c != lastChar && playing) {
				// The boost comes from a curve at (speed − min) / max; e.g. min 0.667, max 3.333
				// and speed 2 give 0.4.
				float extraVelocidad = aceleracionCurve.Evaluate ((velocidad - velocidadMinima) / velocidadMaxima);
				velocidad += extraVelocidad;
				lastChar = c;
			}
			break;
		}
			
	}


	/// <summary>
	/// Called by Invoke 0.5 s after a jump, which ends the window in which hurdles are cleared.
	/// </summary>
	public void noSaltar(){
		saltando = false;
		player.GetComponent<Animator> ().SetBool ("saltar", false);
	}

	#region Manager Interface

	public void setParams(Manager manager) {

	}

	/// <summary>
	/// Pauses a running race. When stopped, it resumes only while the pause UI is shown and game
	/// over is not.
	/// </summary>
	public void onBackPress() {
		if (playing) {
			playing = false;
			pause.GetComponent<Animator> ().SetBool ("play", true);
		} else if (pause.activeInHierarchy && !gameOver.activeInHierarchy) {
			playing = true;
			pause.GetComponent<Animator> ().SetBool ("play", false);
		}
	}

	#endregion
}
