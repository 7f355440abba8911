/*
 * Runs one round of play. It spawns a piece of junk at this object's position, releases it, and
 * tracks score, combo, matches, level and difficulty. It passes the current difficulty to each new
 * piece through JunkScript.InitializeValues. Other scripts call back into it to award points and
 * matches, drop junk, play the crash sound or end the game, and they read the control, sound and
 * pause flags through its getters. Pausing and game over both stop play by setting Time.timeScale
 * to 0. OnGUI picks the score, pause, options, quit-confirm or game-over screen from the paused,
 * options, quitScreen and gameOver flags.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.Advertisements;

[System.Serializable]
public class JunkSpawnerScript : MonoBehaviour {
	private GameObject queuedJunk;
	private Transform atmosphere;
	private int score;
	/// <summary>
	/// Starts at 1, rises by one in each AwardPoints call and returns to 1 on each DropJunk, so it
	/// is one more than the matches scored since the last drop.
	/// </summary>
	private int comboMultiplier = 1;
	private float fallingSpeed = 3.0f;
	/// <summary>
	/// LevelUp raises this by 0.25 while it is below 0, so from -10 it reaches 0 after 40
	/// level-ups; each new piece gets it rounded.
	/// </summary>
	private float minAltTexture = -10;
	private float altTextureTimerLength = 1.0f;
	private int numMatches;
	/// <summary>
	/// Counts regular shapes spawned since the last black hole; a black hole can only appear once
	/// this is at least 10.
	/// </summary>
	private int dropsSinceBlackHole;	
	/// <summary>
	/// Match count that triggers the next LevelUp; it grows by 8 each time, giving 8, 16, 24 and so
	/// on.
	/// </summary>
	private int nextLevel = 8;
	/// <summary>
	/// Counts LevelUp calls since the last banner; the banner and levelNum increase fire on every
	/// fourth call.
	/// </summary>
	private int levelUpNotification;
	private int levelNum = 1;
	private bool paused;
	private bool options;
	private bool quitScreen;
	private bool gameOver;
	private bool isHighScore;
	/// <summary>
	/// Screen height divided by 910; for example, a 455-pixel-high screen halves every style's font
	/// size.
	/// </summary>
	private float fontMultiplier;
	private AudioSource matchSound;
	private AudioSource backgroundMusic;
	private AudioSource crashSound;
	private AudioSource cometHitSound;
	private AudioSource buttonPressSound;
	private AudioSource gameOverSound;
	private AudioSource levelUpSound;
	private bool normalControls = true;
	private bool musicOn = true;
	private bool soundOn = true;
	
	public GameObject[] shapes;
	public GameObject blackHole;
	public GUIStyle style;
	public GUIStyle pauseStyle;
	public GUIStyle pauseButtonStyle;
	public GUIStyle selectedButtonStyle;
	public Texture2D levelUpTexture;
	
	// Initialize game variables
	public virtual void Start() {
		// -1 is SleepTimeout.NeverSleep, which keeps the display awake during play.
		Screen.sleepTimeout = -1;
		// Time.timeScale is global and survives scene loads, so a retry after a pause or game over
		// would otherwise start frozen.
		Time.timeScale = 1;
		// SpawnJunk must run before DropJunk, because DropJunk sends Release to queuedJunk.
		SpawnJunk();
		DropJunk();
		//Load the alternate atmosphere transform
		atmosphere = GameObject.FindWithTag("Atmosphere").transform;
		//Load options from last game
		normalControls = PlayerPrefs.GetInt("normalControls", 1) == 1 ? true : false;
		// A default of 1 means a first run starts with music, sound and touch controls on.
		musicOn = PlayerPrefs.GetInt("musicOn", 1) == 1 ? true : false;
		soundOn = PlayerPrefs.GetInt("soundOn", 1) == 1 ? true : false;
		//Load audio sources
		Component[] sounds = GetComponents(typeof(AudioSource));
		// Sounds are matched by the order of AudioSource components on this object, so at least
		// seven must exist in this order.
		matchSound = (AudioSource)sounds[0];
		backgroundMusic = (AudioSource)sounds[1];
		crashSound = (AudioSource)sounds[2];
		cometHitSound = (AudioSource)sounds[3];
		buttonPressSound = (AudioSource)sounds[4];
		gameOverSound = (AudioSource)sounds[5];
		levelUpSound = (AudioSource)sounds[6];
		//Scale fonts
		fontMultiplier = Screen.height / 910f;
		// The cast truncates: a font size of 30 on a 600-pixel screen becomes 30 × 0.659 = 19.78,
		// which is drawn as 19.
		style.fontSize = (int)(style.fontSize * fontMultiplier);
		pauseStyle.fontSize = (int)(pauseStyle.fontSize * fontMultiplier);
		pauseButtonStyle.fontSize = (int)(pauseButtonStyle.fontSize * fontMultiplier);
		selectedButtonStyle.fontSize = (int)(selectedButtonStyle.fontSize * fontMultiplier);
		//Start music
		if (musicOn)
			backgroundMusic.Play();
		//Initialize Unity ads
		Advertisement.Initialize("YOUR_UNITY_ADS_GAME_ID", false);
	}
	
	public virtual void Update() {
		//Check if Back was pressed
		if (Input.GetKeyDown("return") || Input.GetKeyDown(KeyCode.Escape)) {
			// After game over, TogglePause does nothing, so this key only returns to the main
			// menu.
			TogglePause();
			if (gameOver)
				Application.LoadLevel("Main Menu");
		}
	}
	// Send input messages to InputMovementScript
	public virtual void FixedUpdate() {
		// InputMovementScript must sit on the same object; it is looked up on every physics step.
		InputMovementScript input = (InputMovementScript)GetComponent(typeof(InputMovementScript));
		input.updateInputMovement();
	}
	// Substitutable method for pausing, A.K.A "the pausing hack"
	public virtual void TogglePause() {
		// Ignored after game over, so the timeScale of 0 set by GameOver stays. Unpausing also
		// closes the options page.
		if (!gameOver) {
			paused = !paused;
			if (paused) 
				Time.timeScale = 0;
			else {
				Time.timeScale = 1;
				options = false;
			}
		}
	}
	//Called when you drop junk into empty space
	public virtual IEnumerator GameOver() {
		gameOver = true;
		// Clearing paused leaves only the game-over screen for OnGUI to draw.
		paused = false;
		Time.timeScale = 0;
		//Stop music
		if (musicOn)
			backgroundMusic.Stop();
		if (soundOn)
			gameOverSound.Play();
		//Check for high score
		isHighScore = ((HighScoresScript)gameObject.GetComponent(typeof(HighScoresScript))).AddScore(score);
		//Play ad if possible
		float adTime = Time.realtimeSinceStartup + 1.5f;
		// This waits in real time because timeScale is 0; yielding null resumes on each frame
		// until 1.5 seconds have passed.
		while(Time.realtimeSinceStartup < adTime)
			yield return null;
		if (Advertisement.isReady("pictureZone"))
			Advertisement.Show("pictureZone", null);
	}
	
	public virtual void SpawnJunk() {
		//Choose random next shape
		if (Random.Range(0, 12) == 0 && dropsSinceBlackHole >= 10) {
			queuedJunk = (GameObject)Instantiate(blackHole, transform.position, transform.rotation);
			dropsSinceBlackHole = 0;
		} else {
			// Spawn shape inside planet
			int randomIndex = Random.Range(0, shapes.Length);
			// The upper bound is exclusive, so every index is valid; an empty shapes array would
			// make this line throw.
			queuedJunk = (GameObject)Instantiate(shapes[randomIndex], transform.position, transform.rotation);
			dropsSinceBlackHole++;
		}
		((JunkScript)queuedJunk.GetComponent(typeof(JunkScript))).InitializeValues(fallingSpeed, Mathf.Round(minAltTexture), altTextureTimerLength);
	}
	
	//Called when you drop junk and when junk is destroyed
	public virtual void DropJunk() {
		//Release the current junk
		queuedJunk.SendMessage("Release");
		//Reset combo multiplier
		ResetComboMultiplier();
	}
	
	//Called when you score a match
	public virtual void AwardPoints(int points) {
		score += points;
		comboMultiplier++;
		if (soundOn) {
			// The first match after a drop lifts the combo to 2 and plays at pitch 1.0; the next
			// plays at 1.2, then 1.4.
			matchSound.pitch = 1 + (comboMultiplier - 2) * 0.2f;
			matchSound.Play();
		}
	}
	
	//Called when a ball hits a black hole
	public virtual void AwardBlackHolePoint() {
		score ++;
		// A black hole hit adds one point and one match toward levelling, but it leaves the combo
		// unchanged.
		AwardMatches(1);
		if (soundOn)
			cometHitSound.Play();
	}
	
	//Getters and setters for combo multiplier
	public virtual int GetComboMultiplier() {
		return comboMultiplier;
	}
	public virtual void ResetComboMultiplier() {
		comboMultiplier = 1;
	}
	
	//Check for level up when you score a match
	public virtual void AwardMatches(int matches) {
		numMatches += matches;
		// Only one LevelUp happens per call. If 7 matches jump to 17, nextLevel becomes 16, and
		// the next match of any size triggers another LevelUp.
		if (numMatches >= nextLevel) {
			LevelUp();
			nextLevel += 8;
		}
	}
	//Increase difficulty and show new level banner
	public virtual void LevelUp() {
		//Raise the lowest alternate texture roll, so more junk swaps colour while falling
		if (minAltTexture < 0)
			minAltTexture += 0.25f;
		//Decrease the progression timer length
		if (altTextureTimerLength > 0.6f)
			altTextureTimerLength -= 0.02f;
		//Increase falling speed
		if (levelNum < 10)
			fallingSpeed += 0.3f;
		//New level banner
		levelUpNotification ++;
		if (levelUpNotification > 3) {
			// The prefab must be in a Resources folder at this path and carry a
			// JunkParticlesScript.
			GameObject burst = (GameObject)Instantiate(Resources.Load("Prefabs/JunkParticles"), transform.position, transform.rotation);
			((JunkParticlesScript)burst.GetComponent(typeof(JunkParticlesScript))).LevelUp();
			((JunkParticlesScript)burst.GetComponent(typeof(JunkParticlesScript))).SetTexture(levelUpTexture);
			if (soundOn)
				levelUpSound.Play();
			levelUpNotification = 0;
			levelNum ++;
			// From level 10 on, each further level shrinks the atmosphere by 2%.
			if (levelNum >= 10)
				atmosphere.localScale *= 0.98f;
		}
	}
	
	//Options getters and setters
	public virtual bool NormalControls() {
		return normalControls;
	}
	public virtual bool IsPaused() {
		return paused;
	}
	public virtual bool SoundOn() {
		return soundOn;
	}
	
	//Called by JunkScript when it hits the planet surface
	public virtual void PlayCrashSound() {
		if (soundOn)
			crashSound.Play();
	}
	
	//GUI
	public virtual void OnGUI() {
		// The score is drawn on every GUI pass, under any pause or game-over overlay.
		GUI.Label(new Rect(10, 10, Screen.width - 20, Screen.height - 20), score.ToString(), style);			
		// Screen.height is an int, so this divides as integers; 1000 / 14 gives 71, not 71.4.
		float boxPadding = Screen.height / 14;
		float buttonY = Screen.height / 2 - boxPadding;
		if (paused) {
			float dist = Screen.height / 4;
			if (quitScreen) {
				GUI.Label(new Rect(0, 0, Screen.width, Screen.height), "Are you sure?", pauseStyle);
				// MainMenuScript.Start sets timeScale back to 1, so leaving while paused does not
				// freeze the menu.
				if (GUI.Button(new Rect(40, buttonY, Screen.width - 80, boxPadding), "Quit", pauseButtonStyle)) {
					Application.LoadLevel("Main Menu");
					if (soundOn)
						buttonPressSound.Play();
				}
				if (GUI.Button(new Rect(40, buttonY + boxPadding * 2, Screen.width - 80, boxPadding), "Keep playing", pauseButtonStyle)) {
					quitScreen = false;
					if (soundOn)
						buttonPressSound.Play();
				}
			} else {
				if (!options) {
					GUI.Label(new Rect(0, 0, Screen.width, Screen.height), "Paused", pauseStyle);
					if (GUI.Button(new Rect(40, dist, Screen.width - 80, boxPadding), "Continue", pauseButtonStyle)) {
						TogglePause();
						if (soundOn)
							buttonPressSound.Play();
					}
					if (GUI.Button(new Rect(40, dist * 2, Screen.width - 80, boxPadding), "Options", pauseButtonStyle)) {
						options = true;
						if (soundOn)
							buttonPressSound.Play();
					}
					if (GUI.Button(new Rect(40, dist * 3, Screen.width - 80, boxPadding), "Quit", pauseButtonStyle)) {
						quitScreen = true;
						if (soundOn)
							buttonPressSound.Play();
					}
				} else {
					GUI.Label(new Rect(0, 0, Screen.width, Screen.height), "\nControls\n\n\nMusic\n\n\nSound", pauseStyle);
					float boxWidth = Screen.width / 2;
					buttonY = boxPadding * 2.5f;
					// In each pair, the button for the current setting is drawn with
					// selectedButtonStyle.
					if (GUI.Button(new Rect(10, buttonY, boxWidth - 20, boxPadding), "Touch", !normalControls ? pauseButtonStyle : selectedButtonStyle)) {
						normalControls = true;
						// Each choice is saved at once, so Start and the main menu read it next
						// time.
						PlayerPrefs.SetInt("normalControls", 1);
						if (soundOn)
							buttonPressSound.Play();
					}
					if (GUI.Button(new Rect(boxWidth + 10, buttonY, boxWidth - 20, boxPadding), "Tilt", normalControls ? pauseButtonStyle : selectedButtonStyle)) {
						normalControls = false;
						PlayerPrefs.SetInt("normalControls", 0);
						if (soundOn)
							buttonPressSound.Play();
					}
					if (GUI.Button(new Rect(10, buttonY + boxPadding * 3.1f, boxWidth - 20, boxPadding), "On", !musicOn ? pauseButtonStyle : selectedButtonStyle)) {
						musicOn = true;
						PlayerPrefs.SetInt("musicOn", 1);
						backgroundMusic.Play();
						if (soundOn)
							buttonPressSound.Play();
					}
					if (GUI.Button(new Rect(boxWidth + 10, buttonY + boxPadding * 3.1f, boxWidth - 20, boxPadding), "Off", musicOn ? pauseButtonStyle : selectedButtonStyle)) {
						musicOn = false;
						PlayerPrefs.SetInt("musicOn", 0);
						backgroundMusic.Stop();
						if (soundOn)
							buttonPressSound.Play();
					}
					if (GUI.Button(new Rect(10, buttonY + boxPadding * 6.3f, boxWidth - 20, boxPadding), "On", !soundOn ? pauseButtonStyle : selectedButtonStyle)) {
						soundOn = true;
						PlayerPrefs.SetInt("soundOn", 1);
						// The click plays here without a check because soundOn was just set; the
						// Off button plays none.
						buttonPressSound.Play();
					}
					if (GUI.Button(new Rect(boxWidth + 10, buttonY + boxPadding * 6.3f, boxWidth - 20, boxPadding), "Off", soundOn ? pauseButtonStyle : selectedButtonStyle)) {
						soundOn = false;
						PlayerPrefs.SetInt("soundOn", 0);
					}
					if (GUI.Button(new Rect(40, Screen.height - boxPadding * 1.2f, Screen.width - 80, boxPadding), "Back", pauseButtonStyle)) {
						options = false;
						if (soundOn)
							buttonPressSound.Play();
					}
				}
			}
		}
		if (gameOver) {
			string display = "Your Score:";
			if (isHighScore)
				display = "High Score!";
			GUI.Label(new Rect(0, 0, Screen.width, Screen.height / 3), "Game Over\n\n" + display + "\n" + score.ToString() + "\nLevel " + levelNum.ToString(), pauseStyle);
			if (GUI.Button(new Rect(40, Screen.height - boxPadding * 1.2f, Screen.width - 80, boxPadding), "Try Again", pauseButtonStyle)) {
				// Reloading the game scene restarts the round; Start sets timeScale back to 1.
				Application.LoadLevel("Space Junk");
			}
		}
	}
}
