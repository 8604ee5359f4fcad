/*
 * Runs a match. Start finds the score manager, announcer scripts and score texts by tag, clears
 * the scores and spawns two engine fires. Each frame adds elapsed time and, every levelUpTime
 * seconds, steps the level, which raises moveForce, shows an announcement, plays a voice line and
 * spawns a pickup. When either player reaches 5 points, the state becomes Over and LevelManager
 * loads the match-over scene. Other scripts read tuning values and prefabs through the getters and
 * report points through addScore.
 */
using UnityEngine.UI;
using UnityEngine;

public class GameManager: MonoBehaviour{

	public enum GameState
	{
		Start,
		Playing,
		Over
	}


	///////GLOBAL VARIABLES///////
	[Header("Movement")]
	public float moveForce;
	public float turnForce;
	[Header("Buttons")]
	public float boostSpeed;
	[Header("Player Options")]
	public float boostCoolDown;
	public float pickupCoolDown;
	[Header("GameObjects")]
	public GameObject death;
	public GameObject death2;
	public GameObject pickupSpike;
	public GameObject spike;
	public GameObject engineFire;

	//Scoreing Gameobjects
	private Text p1ScoreText;
	private Text p2ScoreText;

	//GameStates
	[Header("Game Options")]
	public float levelUpTime;
	public float spikeSpeed;
	private TextScript gearUpScript;
	private TextScript getBrutalScript;

	//Managers
	public GameObject levelM;
	LevelManager levelManager;
	ScoreManager scoreManager;


	private int p1Score;
	private int p2Score;
	private GameState state;
	/// <summary>
	/// Seconds since this manager started, summed from Time.deltaTime.
	/// </summary>
	private float gameTime;
	/// <summary>
	/// Starts at 0, and nextLevel also starts at 0, so level 1 fires on the first frame.
	/// </summary>
	private int level;
	private float nextLevel;




	// Use this for initialization
	void Start () {
		state = GameState.Playing;

		// Objects with these tags must exist in the scene when Start runs.
		scoreManager = GameObject.FindGameObjectWithTag("ScoreManager").GetComponent<ScoreManager>();
		levelManager= levelM.GetComponent<LevelManager>();

		// Clears the score manager's totals; the local counters start at 0 as fields.
		scoreManager.resetScore ();
		gearUpScript = GameObject.FindGameObjectWithTag ("GearUp_Text").GetComponent<TextScript>();
		getBrutalScript = GameObject.FindGameObjectWithTag ("GetBrutal_Text").GetComponent<TextScript> ();
		p1ScoreText = GameObject.FindGameObjectWithTag ("P1Score").GetComponent<Text>();
		p2ScoreText = GameObject.FindGameObjectWithTag ("P2Score").GetComponent<Text>();
		updateScoreText ();

		Instantiate(engineFire, new Vector3(23,4.16f,31.6f), Quaternion.identity);
		Instantiate(engineFire, new Vector3(-23,4.16f,31.6f), Quaternion.identity);

	}
	
	// Update is called once per frame
	void Update () {
		gameTime += Time.deltaTime;

		// The check uses the old value, so level climbs to 9; that ninth call matches no case and
		// only moves nextLevel. With levelUpTime 20, levels 1 to 8 arrive at about 0, 20, ..., 140
		// seconds, drifting slightly later because each threshold counts from the frame that
		// crossed the last one.
		if(gameTime > nextLevel){
			if(level <= 8){
				changeLevel (++level);
				nextLevel = gameTime + levelUpTime;
			}
		}

		// Only an exact 5 ends the match; once set, Over is never cleared here, so GameOVer is
		// requested every frame afterwards.
		if (p1Score ==5 || p2Score ==5) {
			state = GameState.Over;
		}
		if (state == GameState.Over) {
			levelManager.GameOVer ();
		}
			
	}

	void changeLevel(int level){
		// Case 1 differs from cases 2 to 8 only in its text and voice line; each step adds 10, so
		// after eight steps moveForce is 80 above its Inspector value.
		switch(level){
		case 1:
			moveForce += 10;
			getBrutalScript.playText ();
			AudioManager.themeHolder.VO_GetBrutal ();
			spawnItem ();
			break;
			
		case 2:
			moveForce += 10;
			gearUpScript.playText ();
			AudioManager.themeHolder.VO_GearUp ();
			spawnItem ();
			break;

		case 3:
			moveForce += 10;
			gearUpScript.playText ();
			AudioManager.themeHolder.VO_GearUp ();
			spawnItem ();
			break;

		case 4:
			moveForce += 10;
			gearUpScript.playText ();
			AudioManager.themeHolder.VO_GearUp ();
			spawnItem ();
			break;

		case 5:
			moveForce += 10;
			gearUpScript.playText ();
			AudioManager.themeHolder.VO_GearUp ();
			spawnItem ();
			break;

		case 6:
			moveForce += 10;
			gearUpScript.playText ();
			AudioManager.themeHolder.VO_GearUp ();
			spawnItem ();
			break;

		case 7:
			moveForce += 10;
			gearUpScript.playText ();
			AudioManager.themeHolder.VO_GearUp ();
			spawnItem ();
			break;

		case 8:
			moveForce += 10;
			gearUpScript.playText ();
			AudioManager.themeHolder.VO_GearUp ();
			spawnItem ();
			break;
		}
	}

	void spawnItem(){
		// Spawned at the origin; the pickup's Awake then lifts it half a unit.
		Instantiate (pickupSpike, new Vector3 (0, 0, 0), Quaternion.identity);
	}


	//Getters
	public float getMoveForce(){
		return moveForce;
	}

	public float getTurnForce(){
		return turnForce;
	}

	public GameState getGameState(){
		return state;
	}

	public float getBoostSpeed(){
		return boostSpeed;
	}

	public float getBoostCoolDown(){
		return boostCoolDown;
	}

	public float getPickupCoolDown(){
		return pickupCoolDown;
	}

	public float getSpikeSpeed(){
		return spikeSpeed;
	}

	public GameObject getDeath(){
		return death;
	}

	public GameObject getDeath2(){
		return death2;
	}

	public GameObject getSpike(){
		return spike;
	}



	/// <summary>
	/// Any string is forwarded to the score manager, but only exactly "P1" or "P2" changes the
	/// local count. Each point adds an engine fire on the scorer's side, at the same x positions
	/// (-23 for P1, 23 for P2) used in Start.
	/// </summary>
	public void addScore(string player){
		scoreManager.addScore (player);
		if (player == "P1") {
			p1Score ++;
			Instantiate(engineFire, new Vector3(-23,4.16f,31.6f), Quaternion.identity);
		} else if (player == "P2") {
			p2Score ++;
			Instantiate(engineFire, new Vector3(23,4.16f,31.6f), Quaternion.identity);
		}
		updateScoreText ();
	}

	/// <summary>
	/// Shows the local counters, not the score manager's totals.
	/// </summary>
	void updateScoreText(){
		p1ScoreText.text = p1Score.ToString ();
		p2ScoreText.text = p2Score.ToString ();
	}



}
