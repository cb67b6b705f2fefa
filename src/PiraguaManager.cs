/*
 * Runs a canoe time trial: Start builds three gates, hooks the pause and game-over buttons and
 * reads the saved best, then Update, once a tap has played the start animation, steers and moves
 * the player each frame, brakes it on the banks and after crashes, and times the run. The course
 * is a 64-unit band that Update shifts back 20 times, moving camera, player and trails down by 64,
 * so the gates at y 32, 64 and 96 are reused and their openings are rerolled. Touch input reaches
 * onDown and onUp, which set the held-side flags that Update keeps steering from. Passing the
 * finish after the last lap reports the time and saves a new best.
 */
using UnityEngine;
using UnityEngine.UI;

public class PiraguaManager : MonoBehaviour, Juego, ManagerInterface {


	public GameObject camara;
	public GameObject player;
	public GameObject character;
	public GameObject forward;
	public GameObject trail;
	public GameObject trailDer;
	public GameObject trailIzq;

	[Header("")]
	public Animator startAnim;
	GameObject gameOver;
	GameObject pause;
	public Boton pauseBoton;

	[Header("")]
	public float speed;
	public float minSpeed;
	public float aceleracion;
	public float angularSpeed;
	public float maxAngulo;
	public float deltaTimeInterno;
	public int boundTop = 96;
	public int boundBot = 32;
	public bool playing;
	public float rot;
	public bool choque;
	public bool controlIzq;
	public bool controlDer;
	public float velocity;
	public bool iStay;
	public bool dStay;
	public int rondas;

	[Header("")]
	public float score;
	public float bestScore;
	public Text scoreInt;
	public Text scoreDec;
	public GameObject tuto;

	public AudioClip checkpointaudio;

	Valla vallaUno;
	Valla vallaDos;
	Valla vallaTres;


	Manager manager;

	public float deltaTime{
		get { return deltaTimeInterno; }
		set { }
	}

	float Juego.score{
		get { return score; }
		set { }
	}

	float Juego.bestScore{
		get { return bestScore; }
	}

	/// <summary>
	/// A saved best of -1 means no time yet, so any finish counts as a record; lower times are
	/// better, and an equal one is the best that the finish has just saved.
	/// </summary>
	public bool newRecord{
		get { return bestScore == -1 || score <= bestScore; }
	}

	/// <summary>
	/// Pauses a running game. When stopped, it resumes only while the pause UI is shown and game
	/// over is not, so a back press after the finish does nothing.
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

	public void setParams(Manager manager) {
	}

	void Start() {

		// Gates sit at y 32 and 64, and the clone sits 64 above the first at y 96, one lap ahead
		// of it.
		vallaUno = new Valla (-6.0f, -4.0f, 32.0f);
		vallaDos = new Valla (6.0f, 4.0f, 64.0f);
		vallaTres = vallaUno.clone ();

		// The left post falls in [-7, 0] and the right post 3.5 to 7 to its right, so an opening
		// is 3.5 to 7 units wide; e.g. left -5 gives right in [-1.5, 2].
		float boundIzq = Random.Range (-7.0f, 0);
		float boundDer = Random.Range (boundIzq+3.5f, boundIzq+7);
		vallaDos.reset (boundIzq, boundDer);

		boundIzq = Random.Range (-7.0f, 0);
		boundDer = Random.Range (boundIzq+3.5f, boundIzq+7);
		vallaUno.reset (boundIzq, boundDer);
		// The third gate gets the first gate's bounds because after a 64-unit shift it stands
		// where the first gate stood, and the two must look the same.
		vallaTres.reset (boundIzq, boundDer);

		// The three managers route back presses and button clicks to this game through
		// actualManager.
		FindObjectOfType<Manager> ().actualManager = this;
		FindObjectOfType<GameOverManager> ().actualManager = this;
		FindObjectOfType<PauseManager> ().actualManager = this;

		FindObjectOfType<CamaraFollow> ().offset = 6.5f;
		FindObjectOfType<CamaraFollow> ().SetPlayer ();
		camara = Camera.main.gameObject;
		score = 0;
		scoreInt.text = "0,";
		scoreDec.text = "00";
		// A stored -1 stands for no time yet; newRecord relies on it.
		bestScore = FindObjectOfType<Manager>().dataSaved.piragua;

		manager = FindObjectOfType<Manager> ();

		// Tagged UI is looked up while still active, because the tag lookup only returns active
		// objects; it is hidden right after.
		gameOver = GameObject.FindGameObjectWithTag ("GameOverUI");
		pause = GameObject.FindGameObjectWithTag ("PauseUI");
		gameOver.SetActive (false);
		pause.SetActive (false);

		// Leaving removes any camera child named timer and saves the data before going back to the
		// menu.
		FindObjectOfType<GameOverManager> ().back.onClick = delegate {

			foreach(Transform child in Camera.main.transform) {
				if (child.name == "timer") {
					Destroy(child.gameObject);
				}
			}

			manager.dataSaved.save();

			FindObjectOfType<Manager>().returnMainMenu();
		};

		// Restart reloads this game's scene by its name, resetting every field through Start.
		FindObjectOfType<GameOverManager> ().restart.onClick = delegate {
			gameOver.GetComponent<Animator> ().SetBool ("play", false);
			FindObjectOfType<Manager>().loadGame("Piragua");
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
			FindObjectOfType<Manager>().loadGame("Piragua");
		};

		FindObjectOfType<PauseManager> ().play.onClick = delegate {
			onBackPress();
		};

		pauseBoton.onClick = delegate {
			onBackPress();
		};
	}

	void Update() {

		if (playing) {

			manager.dataSaved.time += Time.deltaTime;

			Vector3 movement = player.transform.position;

			Vector3 dir = forward.transform.forward.normalized;

			movement += dir * speed * Time.deltaTime;

			// The forward marker past x ±6.5 counts as a crash; the crash block below then brakes
			// hard and straightens the boat.
			if (forward.transform.position.x <= -6.5 || forward.transform.position.x >= 6.5) {
				if (!choque) {
					choque = true;
				}
			}

			// Near the banks (|x| ≥ 4.8) speed bleeds 20 per second, before x is clamped to ±5.2.
			if (Mathf.Abs (movement.x) >= 4.8f) {
				speed -= 20*Time.deltaTime;
			}

			movement.x = movement.x < -5.2f ? -5.2f : movement.x;
			movement.x = movement.x > 5.2f ? 5.2f : movement.x;


			// While crashed, speed drops 2000 per second and rot is damped to 0 over about 0.1 s;
			// below 2.5 degrees steering returns and the crash ends.
			if (choque) {

				if (Mathf.Abs (rot) < 2.5f) {
					controlIzq = true;
					controlDer = true;
					choque = false;
					rot = 0;
				} else {
					speed -= 2000*Time.deltaTime;
					rot = Mathf.SmoothDamp (rot, 0, ref velocity, 0.1f);
				}
			}

			// A constant drag of 5 per second, floored at minSpeed, so speed only holds up through
			// presses and gates.
			speed -= 5*Time.deltaTime;

			speed = speed < minSpeed ? minSpeed : speed;

			player.transform.position = movement;
			player.transform.localEulerAngles = new Vector3 (0, 0, rot);

			// Each lap shifts everything that tracks position down 64 in the same frame, so the
			// player stays between y 32 and 96 and the camera and trails don't jump.
			if (player.transform.position.y >= 32*(3)  && rondas < 20) {
				rondas++;

				camara.transform.position = new Vector3 (0, camara.transform.position.y - 64, camara.transform.position.z);
				player.transform.position = new Vector3 (player.transform.position.x, player.transform.position.y - 64, player.transform.position.z);
				trail.GetComponent<TrailRendererWith2DCollider> ().moveAllVertex (-64);
				trailIzq.GetComponent<TrailRendererWith2DCollider> ().moveAllVertex (-64);
				trailDer.GetComponent<TrailRendererWith2DCollider> ().moveAllVertex (-64);
			} 
				
			// The clock starts once the marker passes y 2.5, so the start line is not timed from
			// spawn. The score is taken before the finish check, so the best saved is the time shown.
			if (forward.transform.position.y > 2.5f) {
				deltaTimeInterno += Time.deltaTime;
			}

			score = deltaTime;
			scoreInt.text = ((int)score).ToString() + ",";
			// Fraction shown as two digits, cut and not rounded, e.g. 7.456 gives "7," and "45".
			scoreDec.text = ((int)((score - (int)score) * 100)).ToString ("00");

			// The finish counts only after 20 laps, when the character is 19 units past the lap
			// line at y 96, i.e. above 115.
			if (character.transform.position.y > 32*(3)+19 && rondas >= 20) {

				gameOver.SetActive (true);
				gameOver.GetComponent<Animator> ().SetBool ("play", true);

				// The time is sent in hundredths, truncated; e.g. 45.678 s reports 4567.
				Social.ReportScore ((int)(score*100), "PIRAGUA_LEADERBOARD_ID", delegate(bool success) {});
				if (newRecord == true) {
					bestScore = score;
					FindObjectOfType<Manager> ().dataSaved.piragua = bestScore;
					FindObjectOfType<Manager> ().dataSaved.save ();

					GetComponent<AudioSource>().clip = manager.record;
				} else {
					GetComponent<AudioSource>().clip = manager.meta;
				}
				GetComponent<AudioSource>().Play ();
				character.GetComponent<Animator> ().enabled = false;
				playing = false;
			}

			// Animation flags and side trails are cleared each frame and set again below only for
			// a held side, so letting go stops them at once.
			character.GetComponent<Animator > ().SetBool ("izq", false);
			character.GetComponent<Animator > ().SetBool ("der", false);

			trailIzq.GetComponent<TrailRendererWith2DCollider> ().pausing = true;
			trailDer.GetComponent<TrailRendererWith2DCollider> ().pausing = true;


			// Holding left turns rot up at angularSpeed per second up to maxAngulo, unless the
			// marker is already at x -6; right mirrors this with negative angles.
			if (iStay) {
				character.GetComponent<Animator > ().SetBool ("izq", true);

				if (controlIzq) {
					if (forward.transform.position.x > -6.0f ) {
						rot += angularSpeed*Time.deltaTime;
					}
				}

				rot = rot > maxAngulo ? maxAngulo : rot;

				if (character.GetComponent<Animator > ().GetCurrentAnimatorStateInfo(0).IsTag("i")) {
					trailIzq.GetComponent<TrailRendererWith2DCollider> ().pausing = false;
				}
			} 

			if (dStay) {

				character.GetComponent<Animator > ().SetBool ("der", true);

				if (controlDer) {
					if (forward.transform.position.x < 6.0f ) {
						rot -= angularSpeed*Time.deltaTime;
					}
				}

				rot = rot < -maxAngulo ? -maxAngulo : rot;

				if (character.GetComponent<Animator > ().GetCurrentAnimatorStateInfo(0).IsTag("d")) {
					trailDer.GetComponent<TrailRendererWith2DCollider> ().pausing = false;
				}
			}

			// A gate passed inside its opening adds 2.5 speed once. The first gate also disables
			// the third, as they share bounds.
			if (vallaUno.check(character.transform.position)) {
				vallaUno.transform.GetComponent<AudioSource> ().clip = checkpointaudio;
				vallaUno.transform.GetComponent<AudioSource> ().Play ();
				speed += 2.5f;
				vallaUno.enabled = false;
				vallaTres.enabled = false;
			}

			if (vallaDos.check(character.transform.position)) {
				vallaDos.transform.GetComponent<AudioSource> ().clip = checkpointaudio;
				vallaDos.transform.GetComponent<AudioSource> ().Play ();
				speed += 2.5f;
				vallaDos.enabled = false;
			}

			// While the character is between y 32 and 40 the gate ahead at 64 is rerolled every
			// frame and re-enabled; the roll from the last frame in that window stays.
			if (character.transform.position.y > 32*(0+1)) {
				
				if (character.transform.position.y < 32*(0+1)+8) {
				
					float boundIzq = Random.Range (-7.0f, 0);
					float boundDer = Random.Range (boundIzq+3.5f, boundIzq+7);
					vallaDos.reset (boundIzq, boundDer);
				}
			}

			// Between y 64 and 76 the first and third gates get a new shared opening, used by the
			// third gate ahead and, after the shift, by the first.
			if (character.transform.position.y > 32*(1+1)) {

				if (character.transform.position.y < 32*(1+1)+12) {

					float boundIzq = Random.Range (-7.0f, 0);
					float boundDer = Random.Range (boundIzq+3.5f, boundIzq+7);
					vallaUno.reset (boundIzq, boundDer);
					vallaTres.reset (boundIzq, boundDer);
				}
			}

			// The camera leads further at higher speed; e.g. speed 10 gives an offset of 0.1146·10
			// + 4.78 ≈ 5.93.
			FindObjectOfType<CamaraFollow> ().offset = 0.1146f * speed + 4.78f;

			Vector3 move = FindObjectOfType<TrailRendererWith2DCollider> ().trail.transform.position;
			// The trail's y follows speed too; speed 10 puts it at 0.0174·10 + 0.26 = 0.434.
			move.y = 0.0174f*speed + 0.26f;
			FindObjectOfType<TrailRendererWith2DCollider> ().trail.transform.position = move;

		} else if (startAnim != null) {

			// Any touch starts the countdown animation and removes the tutorial.
			if (Input.touchCount > 0) {
				startAnim.GetComponent<Animator>().enabled = true;
				Destroy (tuto);

			}

			// When the animation reports its end it is destroyed, so startAnim compares as null
			// and this branch stops, and the game starts.
			if (startAnim.GetComponent<AnimEnd> ().end) {
				Destroy (startAnim.gameObject);

				pause.SetActive (true);

				playing = true;
			}
		}



	}

	public void OnClick(string s) {

	}

	/// <summary>
	/// A press gives a one-off speed boost and one step of steering at once. Update keeps turning
	/// while the side is held. Any value other than "i" counts as right.
	/// </summary>
	public void onDown(string s) {
		if (playing) {
			
			speed += aceleracion * Time.deltaTime;

			if (s.Equals("i")) {
				iStay = true;
				character.GetComponent<Animator > ().SetBool ("izq", true);

				if (controlIzq) {
					if (forward.transform.position.x > -6.0f ) {
						rot += angularSpeed*Time.deltaTime;
					}
				}

				rot = rot > maxAngulo ? maxAngulo : rot;

				trailIzq.GetComponent<TrailRendererWith2DCollider> ().Awake (true);

				if (character.GetComponent<Animator > ().GetCurrentAnimatorStateInfo(0).IsTag("i")) {
					trailIzq.GetComponent<TrailRendererWith2DCollider> ().pausing = false;
				}
			} else {
				dStay = true;
				character.GetComponent<Animator > ().SetBool ("der", true);

				if (controlDer) {
					if (forward.transform.position.x < 6.0f ) {
						rot -= angularSpeed*Time.deltaTime;
					}
				}

				rot = rot < -maxAngulo ? -maxAngulo : rot;

				trailDer.GetComponent<TrailRendererWith2DCollider> ().Awake (true);


				if (character.GetComponent<Animator > ().GetCurrentAnimatorStateInfo(0).IsTag("d")) {
					trailDer.GetComponent<TrailRendererWith2DCollider> ().pausing = false;
				}
			}
		}
	}

	public void onStay(string s) {
	}
	
	/// <summary>
	/// Only "i" releases left; any other value releases right.
	/// </summary>
	public void onUp(string s) {

		if (s.Equals("i")) {
			iStay = false;
		} else {
			dStay = false;
		}
	}
}

/// <summary>
/// A gate built from a scene object named Valla, with a left post and a right post whose local x
/// marks the opening.
/// </summary>
public class Valla {
	
	public GameObject izq;
	public GameObject der;
	public Transform transform;
	public bool enabled;

	/// <summary>
	/// The copy gets an AudioSource that doesn't play on awake, used for the pass sound. A child
	/// named Izq is the left post; any other child becomes the right one.
	/// </summary>
	public Valla(float boundIzq, float boundDer, float posY){

		GameObject template = GameObject.Find ("Valla");

		GameObject obj = (GameObject) GameObject.Instantiate (template, new Vector3(0, posY, 0), Quaternion.identity);
		obj.AddComponent<AudioSource> ();
		obj.GetComponent<AudioSource> ().playOnAwake = false;

		foreach (Transform child in obj.transform) {
			if (child.name == "Izq") {
				izq = child.gameObject;
			} else {
				der = child.gameObject;
			}
		}

		Vector3 pos = new Vector3(boundIzq, 0, 0);
		Vector3 posD = new Vector3(boundDer, 0, 0);

		izq.transform.localPosition = pos;
		der.transform.localPosition = posD;

		this.transform = obj.transform;
		this.enabled = true;
	}

	public void reset(float boundIzq, float boundDer){
		
		Vector3 pos = new Vector3(boundIzq, 0, 0);
		Vector3 posD = new Vector3(boundDer, 0, 0);

		izq.transform.localPosition = pos;
		der.transform.localPosition = posD;

		this.enabled = true;
	}

	/// <summary>
	/// True only while enabled, when the position is 0 to 10 units above the gate and strictly
	/// between the posts; e.g. a gate at y 32 accepts y 33 but not y 43.
	/// </summary>
	public bool check(Vector3 position){

		float delta = position.y - this.transform.position.y;

		if (delta > 0 && delta < 10 &&  this.enabled) {
			if (position.x > this.izq.transform.position.x) {
				if (position.x < der.transform.position.x) {
					return true;
				}
			}
			return false;
		}

		return false;
	}

	/// <summary>
	/// The copy takes the posts' world x as local x, which match while the gate object sits at x 0,
	/// and stands 64 higher.
	/// </summary>
	public Valla clone(){

		return new Valla(izq.transform.position.x, der.transform.position.x, this.transform.position.y + (32*2));
	}

}
