/*
 * Runs the main menu scene as a small state machine on currScreen. 0 is the menu, 1 the high-score
 * list, -1 the exit prompt, and 2 to 7 the tutorial pages. Update handles the Escape key, and
 * OnGUI redraws whichever screen currScreen selects on each GUI pass, with buttons changing it.
 * Start reads the sound and music options saved by the game scene, takes the first two AudioSource
 * components as click and music, resets timeScale, which the game scene may leave at 0, and scales
 * fonts to the screen height.
 */
using UnityEngine;

[System.Serializable]
public class MainMenuScript : MonoBehaviour {
	
	public GUIStyle buttonStyle;
	public GUIStyle titleStyle;
	public GUIStyle subtitleStyle;
	public GUIStyle leaderboardStyle;
	public GUIStyle tutorialStyle;
	public GUIStyle copyrightStyle;
	public Texture2D[] tutorialTextures;
	public GameObject highScores;
	private AudioSource buttonPressSound;
	private AudioSource backgroundMusic;
	private bool soundOn = true;
	private bool musicOn = true;
	private float fontMultiplier;
	private int currScreen;
	/// <summary>
	/// Tutorial pages below this show Next; this page shows Main Menu instead.
	/// </summary>
	private int lastTrainingScreen = 7;
	
	public virtual void Start() {
		//Load music options from last game
		soundOn = PlayerPrefs.GetInt("soundOn", 1) == 1 ? true : false;
		musicOn = PlayerPrefs.GetInt("musicOn", 1) == 1 ? true : false;
		//Load audio sources
		Component[] sounds = GetComponents(typeof(AudioSource));
		// Component order decides the sounds: the first AudioSource is the click, the second the
		// music.
		buttonPressSound = (AudioSource)sounds[0];
		backgroundMusic = (AudioSource)sounds[1];
		//Force timeScale to 1;
		Time.timeScale = 1;
		//Keep screen awake
		Screen.sleepTimeout = -1;
		//Scale fonts
		fontMultiplier = Screen.height / 910f;
		// Fonts scale by the screen height over 910, and the cast truncates, as in the game scene.
		buttonStyle.fontSize = (int)(buttonStyle.fontSize * fontMultiplier);
		titleStyle.fontSize = (int)(titleStyle.fontSize * fontMultiplier);
		subtitleStyle.fontSize = (int)(subtitleStyle.fontSize * fontMultiplier);
		leaderboardStyle.fontSize = (int)(leaderboardStyle.fontSize * fontMultiplier);
		tutorialStyle.fontSize = (int)(tutorialStyle.fontSize * fontMultiplier);
		copyrightStyle.fontSize = (int)(copyrightStyle.fontSize * fontMultiplier);
		//Start music
		if (musicOn)
			backgroundMusic.Play();
	}
	
	public virtual void Update() {
		//Check for Back button
		if (Input.GetKeyDown(KeyCode.Escape)) {
			// From the menu, Escape opens the exit prompt; from any other screen, including the
			// prompt, it returns to the menu.
			if (currScreen == 0)
				currScreen = -1;
			else
				currScreen = 0;
		}
	}
	
	public virtual void OnGUI() {
		// Integer division: a 910-pixel-high screen gives 65.
		float boxPadding = Screen.height / 14;
		float boxPaddingBuffered = boxPadding * 1.2f;
		float buttonY = Screen.height / 2 - boxPadding;
		
		if (currScreen == 0) {
			GUI.Label(new Rect(0, 0, Screen.width, Screen.height), "Galaxy\nMatch", titleStyle);
			if (GUI.Button(new Rect(40, buttonY, Screen.width - 80, boxPadding), "Play Game", buttonStyle)) {
				Application.LoadLevel("Space Junk");
			}
			if (GUI.Button(new Rect(40, buttonY + boxPadding * 2, Screen.width - 80, boxPadding), "How to Play", buttonStyle)) {
				currScreen = 2;
				if (soundOn)
					buttonPressSound.Play();
			}
			if (GUI.Button(new Rect(40, buttonY + boxPadding * 4, Screen.width - 80, boxPadding), "High Scores", buttonStyle)) {
				currScreen = 1;
				if (soundOn)
					buttonPressSound.Play();
			}
			GUI.Label(new Rect(20, Screen.height - boxPadding / 2, Screen.width - 40, boxPadding), "©2015 Ellazo Games", copyrightStyle);
		}
		
		else if (currScreen == 1) {
			GUI.Label(new Rect(0, 0, Screen.width, Screen.height), "High Scores", subtitleStyle);
			// HighScoresScript on the assigned object supplies the whole leaderboard as one
			// string.
			GUI.Label(new Rect(0, boxPadding * 2.5f, Screen.width, Screen.height), ((HighScoresScript)highScores.GetComponent(typeof(HighScoresScript))).GetHighScores(), leaderboardStyle);
			if (GUI.Button(new Rect(40, Screen.height - boxPaddingBuffered, Screen.width - 80, boxPadding), "Main Menu", buttonStyle)) {
				currScreen = 0;
				if (soundOn)
					buttonPressSound.Play();
			}
		}
		
		else if (currScreen == -1) {
			GUI.Label(new Rect(0, 0, Screen.width, Screen.height), "Exit Game?", subtitleStyle);
			if (GUI.Button(new Rect(40, buttonY, Screen.width - 80, boxPadding), "Yes", buttonStyle)) {
				Application.Quit();
			}
			if (GUI.Button(new Rect(40, buttonY + boxPadding * 2, Screen.width - 80, boxPadding), "No", buttonStyle)) {
				currScreen = 0;
				if (soundOn)
					buttonPressSound.Play();
			}
		}
		
		else {
			GUI.Label(new Rect(0, 0, Screen.width, Screen.height), "How to Play", subtitleStyle);
			// texWidth is used as the height of the tutorial image rectangle.
			float texHeight = Screen.height / 2;
			float texWidth = boxPadding * 8;
			float otherY = texHeight + boxPadding * 2;
			// The image top sits four paddings above the centre; at a height of 910, buttonY
			// becomes 455 - 65 - 195 = 195.
			buttonY -= boxPadding * 3;
			if (currScreen == 2) {
				// Pages 2 to 6 use tutorialTextures 0 to 4 (page minus 2), so the array needs at
				// least five textures.
				GUI.DrawTexture(new Rect(10, buttonY, Screen.width - 20, texWidth), tutorialTextures[0], ScaleMode.ScaleToFit);
				GUI.Label(new Rect(10, otherY, Screen.width - 20, Screen.height), "ROTATE the planet by\nDRAGGING ONE FINGER\nacross the screen.", tutorialStyle);
			}
			if (currScreen == 3) {
				GUI.DrawTexture(new Rect(10, buttonY, Screen.width - 20, texWidth), tutorialTextures[1], ScaleMode.ScaleToFit);
				GUI.Label(new Rect(10, otherY, Screen.width - 20, Screen.height), "MATCH 4 or more objects\nof the SAME COLOR to get points.\nTry to make one match trigger\nanother to get bonus points!", tutorialStyle);
			}
			if (currScreen == 4) {
				GUI.DrawTexture(new Rect(10, buttonY, Screen.width - 20, texWidth), tutorialTextures[2], ScaleMode.ScaleToFit);
				GUI.Label(new Rect(10, otherY, Screen.width - 20, Screen.height), "METEORS destroy everything\nthey touch, but give less points\nthan matching colors.", tutorialStyle);
			}
			if (currScreen == 5) {
				// Pages 5 and 6 draw their image two paddings higher than pages 2 to 4.
				GUI.DrawTexture(new Rect(10, buttonY - boxPadding * 2, Screen.width - 20, texWidth), tutorialTextures[3], ScaleMode.ScaleToFit);
				GUI.Label(new Rect(20, otherY, Screen.width - 40, Screen.height), "DROP OBJECTS FASTER\nby touching with 2 fingers.", tutorialStyle);
			}
			if (currScreen == 6) {
				GUI.DrawTexture(new Rect(20, buttonY - boxPadding * 2, Screen.width - 40, texWidth), tutorialTextures[4], ScaleMode.ScaleToFit);
				GUI.Label(new Rect(10, otherY, Screen.width - 20, Screen.height), "The GAME ENDS\nwhen an object lands outside of\nthe planet's gravity field.", tutorialStyle);
			}
			// Page 7 has no image, so its text moves up four paddings.
			if (currScreen == 7)
				GUI.Label(new Rect(10, otherY - boxPadding * 4, Screen.width - 20, Screen.height), "PAUSE with the BACK button.\n\nFrom there you can toggle\ngame settings, including the\noption for tilt controls!", tutorialStyle);
			if (currScreen < lastTrainingScreen) {
				if (GUI.Button(new Rect(40, Screen.height - boxPaddingBuffered, Screen.width - 80, boxPadding), "Next", buttonStyle)) {
					// Next steps one page at a time until lastTrainingScreen is reached.
					currScreen ++;
					if (soundOn)
						buttonPressSound.Play();
				}
			}
			else {
				if (GUI.Button(new Rect(40, Screen.height - boxPaddingBuffered, Screen.width - 80, boxPadding), "Main Menu", buttonStyle)) {
					currScreen = 0;
					if (soundOn)
						buttonPressSound.Play();
				}
			}
		}
	}
}
