// The jobs, driven as the example drives them: typed commands in, what the GUI drew, the sounds
// played and PlayerPrefs out. The engine's state is static, so the tests run one at a time.
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameTests
{
	/// <summary>
	/// Both drags start 100 pixels right of the screen centre (270, 455) and end 100 pixels from
	/// it, 20 or 40 degrees round: 93.97, 34.2 and 76.6, 64.3 from the centre.
	/// </summary>
	const string Turn20 = "drag 370 455 363.97 489.2", Turn40 = "drag 370 455 346.6 519.3";

	/// <summary>
	/// Runs each line through Host.Do and joins what each printed.
	/// </summary>
	static string Say(params string[] lines) { return string.Concat(lines.Select(Host.Do)); }

	static GameObject Spawner { get { return GameObject.FindWithTag("Respawn"); } }

	/// <summary>
	/// Prefabs never enter Engine.scene, so these are only live pieces, in the order they were
	/// made.
	/// </summary>
	static GameObject[] Junk() { return Engine.scene.Where(o => o.tag == "Junk").ToArray(); }

	static string Texture(GameObject o) { return ((Renderer)o.GetComponent(typeof(Renderer))).material.mainTexture.name; }

	/// <summary>Degrees round the planet from +z toward +x.</summary>
	static double Angle(GameObject o) { return Math.Atan2(o.transform.position.x, o.transform.position.z) * 180 / Math.PI; }

	/// <summary>
	/// Has no bound: it returns only once a half-second wait prints Game Over.
	/// </summary>
	static string UntilGameOver()
	{
		string said;
		while (!(said = Host.Do("wait 0.5")).Contains("Game Over")) { }
		return said;
	}

	[Fact]
	public void M1_MenuBackOpensExitPromptAndYesQuits()
	{
		// Seed 1 repeats the random draws and a null file keeps PlayerPrefs in memory, emptied by
		// each Start.
		string menu = Host.Start(1, null);
		foreach (string item in new[] { "label: Galaxy|Match", "button: Play Game", "button: How to Play", "button: High Scores", "label: ©2015" })
			Assert.Contains(item, menu);
		Assert.Contains("label: Exit Game?", Say("key escape"));
		Assert.Contains("button: Play Game", Say("click No"));
		Assert.Contains("button: Play Game", Say("click High Scores", "key escape"));
		Say("key escape", "click Yes");
		Assert.True(Engine.quit);
	}

	[Fact]
	public void M2_HowToPlayWalksSixPages()
	{
		Host.Start(1, null);
		string page = Say("click How to Play");
		// Pages one to five each show a tutorial texture; the sixth, reached by the fifth Next,
		// shows none.
		for (int i = 1; i <= 5; i++)
		{
			Assert.Contains("texture: tutorial" + i, page);
			page = Say("click Next");
		}
		Assert.DoesNotContain("texture:", page);
		Assert.Contains("PAUSE with the BACK button", page);
		Assert.Contains("button: Play Game", Say("click Main Menu"));
	}

	[Fact]
	public void M3_HighScoresAreSeededOnceAndKeptInTheFile()
	{
		string file = Path.GetTempFileName();
		Host.Start(1, file);
		// The table is one label whose newlines Run prints as bars.
		Assert.Contains("label: 1000|900|800|700|600|500|400|300|200|100|", Say("click High Scores"));
		PlayerPrefs.SetInt("Score1", 1234);
		// Start reopens the same file, which SetInt rewrote, so Score1 comes back as 1234 and the
		// rest are unchanged.
		Host.Start(1, file);
		Assert.Contains("label: 1234|900|", Say("click High Scores"));
		File.Delete(file);
	}

	[Fact]
	public void AddScoreCarriesTheLowerScoresDownAndSkipsALowScore()
	{
		Host.Start(1, null);
		// The object is live, so AddComponent sends Awake at once.
		HighScoresScript table = new GameObject("table").AddComponent<HighScoresScript>();
		// 550 enters between 600 and 500, and the old 100 drops off the bottom; 200 only equals
		// the new tenth score, so it is not entered.
		Assert.True(table.AddScore(550));
		Assert.Equal("1000\n900\n800\n700\n600\n550\n500\n400\n300\n200\n", table.GetHighScores());
		Assert.False(table.AddScore(200));
		Assert.Equal(200, PlayerPrefs.GetInt("Score10"));
	}

	[Fact]
	public void G1_PiecesFallLandAndTheNextIsQueued()
	{
		Host.Start(1, null);
		Assert.Contains("label: 0\n", Say("click Play Game"));
		Say("wait 3");
		float[] heights = Junk().Select(o => o.transform.position.magnitude).ToArray();
		Assert.Equal(3, heights.Length);
		// The planet's radius 2 plus a piece's 0.5 puts a landed piece at about 2.5, while the
		// queued one waits at the spawner's 8.
		Assert.InRange(heights[0], 2.4f, 2.55f);
		Assert.InRange(heights[1], 2.6f, 7.9f);
		Assert.Equal(8, heights[2], 2);
	}

	[Fact]
	public void G2_ADragTurnsTheSpawnerTheFallingPieceAndTheCamera()
	{
		Host.Start(1, null);
		Say("click Play Game", "wait 0.5", Turn40);
		Assert.Equal(-40, Angle(Spawner), 0);
		Assert.Equal(-40, Angle(Junk()[0]), 0);
		Vector3 seen = Camera.main.WorldToScreenPoint(Spawner.transform.position);
		// The camera turns with the spawner, so the spawner at radius 8 is seen straight above the
		// centre: x 270 and y 455 + 8 × 50 = 855.
		Assert.Equal(270, seen.x, 0);
		Assert.Equal(855, seen.y, 0);
	}

	[Fact]
	public void G2_TiltControlsTurnWithKeysAndTilt()
	{
		Host.Start(1, null);
		// With normalControls 0, the hold and tilt commands below turn the spawner.
		PlayerPrefs.SetInt("normalControls", 0);
		Say("click Play Game", "hold left 0.5");
		Assert.Equal(-70, Angle(Spawner), 0);
		Assert.Equal(-70, Angle(Junk()[0]), 0);
		Say("tilt 0.05", "wait 0.5");
		Assert.Equal(-70, Angle(Spawner), 0);
		Say("tilt 0.3", "wait 0.48", "tilt 0", Turn40);
		Assert.Equal(14, Angle(Spawner), 0);
	}

	[Fact]
	public void G3_DownTriplesTheFallingSpeed()
	{
		Host.Start(1, null);
		Say("click Play Game");
		Transform piece = Junk()[0].transform;
		float start = piece.position.z;
		Say("wait 0.3");
		float slow = start - piece.position.z;
		Say("hold down 0.3");
		// The second stretch, start minus slow minus z, should be three times the first, since
		// both last 0.3 s.
		Assert.Equal(3 * slow, start - slow - piece.position.z, 2);
	}

	[Fact]
	public void G4_AColourChangingPieceSwapsWhileFallingAndStopsOnLanding()
	{
		Host.Start(0, null);
		Say("click Play Game", "wait 0.5");
		GameObject piece = Junk()[0];
		Assert.Equal("green", Texture(piece));
		Say("wait 1");
		Assert.Equal("blue", Texture(piece));
		Say("wait 2");
		Assert.Equal("blue", Texture(piece));
	}

	[Fact]
	public void G5_FourTouchingPiecesOfOneColourVanishForPoints()
	{
		Host.Start(573, null);
		Say("click Play Game", "wait 2", Turn20, "wait 1.5", Turn20, "wait 1.5", Turn20);
		// Seed 573 with these drags stacks four metal pieces, which vanish within the next 1.2 s.
		Assert.Equal(4, Junk().Count(o => Texture(o) == "metal"));
		string said = Say("wait 1.2");
		Assert.Contains("sound: match", said);
		Assert.Equal(2, said.Split('\n').Count(l => l == "label: 40"));
		Assert.Equal(0, Junk().Count(o => Texture(o) == "metal"));
		Assert.Equal(1, Say("wait 3").Split('\n').Count(l => l == "label: 40"));
	}

	[Fact]
	public void MatchesScoreTenAPiecePlusTenForEachBeyondFourAndTheComboRaisesThePitch()
	{
		Host.Start(208, null);
		Assert.DoesNotContain("sound: match", Say("click Play Game", "wait 2", Turn20, "wait 1.5", Turn40, "wait 1.5", Turn20, "wait 1.5"));
		Assert.Contains("label: 60\n", Say("drag 370 455 346.6 390.7", "wait 2"));
		// Two awards of 10 on top of 60 give the 80 that the next frame draws.
		Spawner.SendMessage("AwardPoints", 10);
		Spawner.SendMessage("AwardPoints", 10);
		Assert.Contains("label: 80\n", Say("wait 0.02"));
		Assert.Equal(1.2f, ((AudioSource)Spawner.GetComponent(typeof(AudioSource))).pitch, 3);
	}

	[Fact]
	public void G6_ABlackHoleDestroysWhatItTouchesAndCrashes()
	{
		Host.Start(2, null);
		Say("click Play Game");
		// Seed 2 brings a black hole within these ten rounds.
		for (int i = 0; i < 10; i++)
			Say("wait 1.35", Turn40);
		Assert.Contains(Junk(), o => Texture(o) == "blackhole");
		string said = Say("wait 2");
		Assert.Contains("sound: comet hit", said);
		Assert.Contains("sound: crash", said);
		Assert.Contains("label: 1\n", said);
		Assert.DoesNotContain(Junk(), o => Texture(o) == "blackhole");
	}

	[Fact]
	public void G7_EveryFourthLevelUpShowsTheBannerAndRaisesTheLevel()
	{
		Host.Start(1, null);
		Say("click Play Game");
		// 32 at once is one level-up, since the next threshold moves by 8 only.
		foreach (int matches in new[] { 32, 1, 1 })
			Spawner.SendMessage("AwardMatches", matches);
		Assert.DoesNotContain("Level Up!", Say("wait 0.1"));
		Spawner.SendMessage("AwardMatches", 1);
		string said = Say("wait 0.1");
		Assert.Contains("label: Level Up!", said);
		Assert.Contains("sound: level up", said);
		Assert.Contains("Level 2", UntilGameOver());
	}

	[Fact]
	public void G8_PauseStopsTimeAndQuitAsksFirst()
	{
		Host.Start(1, null);
		Say("click Play Game", "wait 0.5");
		string said = Say("key escape");
		foreach (string item in new[] { "label: Paused", "button: Continue", "button: Options", "button: Quit" })
			Assert.Contains(item, said);
		Vector3 held = Junk()[0].transform.position;
		Say("wait 1");
		// With timeScale 0, Engine.Frame gives deltaTime 0, so no FixedUpdate or Physics runs and
		// the piece holds still.
		Assert.Equal(held, Junk()[0].transform.position);
		Assert.DoesNotContain("Paused", Say("click Continue", "wait 0.1"));
		Assert.NotEqual(held, Junk()[0].transform.position);
		Assert.Contains("label: Are you sure?", Say("key return", "click Quit"));
		Assert.Contains("label: Paused", Say("click Keep playing"));
		// The first Quit asks and the second confirms, which loads the menu.
		Assert.Contains("label: Galaxy|Match", Say("click Quit", "click Quit"));
	}

	[Fact]
	public void G9_OptionsAreSavedAndReadByBothScenes()
	{
		Host.Start(1, null);
		string said = Say("click Play Game", "key escape", "click Options", "click Tilt", "click Off", "click Off 2");
		// The text between the last two Back buttons is one options screen, where Run writes each
		// button's style in brackets.
		Assert.Contains("button: Tilt (selectedButtonStyle)", said.Split("Back")[^2]);
		Assert.Contains("stopped: music", said);
		// soundOn defaults to 1, so a sum of 0 means all three were saved as 0.
		Assert.Equal(0, PlayerPrefs.GetInt("normalControls") + PlayerPrefs.GetInt("musicOn") + PlayerPrefs.GetInt("soundOn", 1));
		said = Say("click Back", "click Quit", "click Quit", "click High Scores");
		Assert.DoesNotContain("sound:", said);
		Assert.Contains("label: Galaxy|Match", said);
	}

	[Fact]
	public void G10_GameOverEntersTheScoreAndShowsTheAd()
	{
		Host.Start(573, null);
		// A tenth score of 30 lets this game's low score enter the table.
		PlayerPrefs.SetInt("Score10", 30);
		Say("click Play Game", "wait 2", Turn20, "wait 1.5", Turn20, "wait 1.5", Turn20);
		string said = UntilGameOver();
		string score = Regex.Match(said, @"label: Game Over\|\|High Score!\|(\d+)\|Level 1").Groups[1].Value;
		Assert.Contains("stopped: music", said);
		Assert.Contains("sound: game over", said);
		Assert.DoesNotContain("ad:", said);
		Spawner.SendMessage("TogglePause");
		Assert.Equal(0, Time.timeScale);
		said = Say("wait 1.5");
		Assert.DoesNotContain("Paused", said);
		Assert.Contains("ad: pictureZone", said);
		Assert.DoesNotContain("Game Over", Say("click Try Again"));
		Assert.Contains("label: Game Over||Your Score:|0|Level 1", UntilGameOver());
		// The new score replaces the tenth entry, so it is listed right after 200.
		Assert.Contains("|200|" + score + "|", Say("key return", "click High Scores"));
	}
}
