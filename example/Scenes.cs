// The game's two scenes, "Main Menu" and "Space Junk", and its prefabs and resources, built in
// code as the editor would have saved them; the textures are blank placeholders.
using UnityEngine;

/// <summary>
/// Builds the game's two levels in code and registers them with the engine. Register maps "Main
/// Menu" and "Space Junk" to builders in Engine.levels, which Engine.LoadLevel runs after emptying
/// the scene, and puts four colour textures and a particle prefab into Resources. Objects made with
/// the plain GameObject constructor join the scene at once. The Junk pieces and particles are
/// prefabs that stay out of it, so only copies made by Instantiate take part in frames.
/// </summary>
public static class Scenes
{
	/// <summary>
	/// Only the name is set: the host's look command and the tests read mainTexture.name, so the
	/// name alone tells a piece's colour.
	/// </summary>
	static Texture2D Blank(string name) { return new Texture2D { name = name }; }

	static GUIStyle Style(string name, int fontSize) { return new GUIStyle { name = name, fontSize = fontSize }; }

	/// <summary>Makes the level builders and the resources known to the engine.</summary>
	public static void Register()
	{
		Engine.levels["Main Menu"] = MainMenu;
		Engine.levels["Space Junk"] = SpaceJunk;
		foreach (string colour in new[] { "blue", "red", "green", "metal" })
			Resources.registered["Textures/" + colour] = Blank(colour);
		// The second argument makes a prefab, kept out of Engine.scene; its script gets no Awake
		// until Instantiate copies it.
		GameObject particles = new GameObject("JunkParticles", true);
		particles.AddComponent<JunkParticlesScript>();
		particles.AddComponent<Renderer>();
		Resources.registered["Prefabs/JunkParticles"] = particles;
	}

	static GameObject Place(string name, string tag, Vector3 position, string texture)
	{
		GameObject o = new GameObject(name) { tag = tag };
		o.transform.position = position;
		// Without a texture no Renderer is added, so the object is left out of the host's look
		// listing.
		if (texture != null)
			o.AddComponent<Renderer>().material.mainTexture = Blank(texture);
		return o;
	}

	static Collider Sphere(GameObject o, float radius)
	{
		Collider c = o.AddComponent<Collider>();
		c.radius = radius;
		return c;
	}

	/// <summary>
	/// One AudioSource per clip, in order; GetComponent(typeof(AudioSource)) finds the first, the
	/// spawner's "match", whose pitch the tests read.
	/// </summary>
	static void Sounds(GameObject o, params string[] clips)
	{
		foreach (string clip in clips)
			o.AddComponent<AudioSource>().clip = clip;
	}

	static GameObject Camera()
	{
		GameObject camera = Place("Main Camera", "MainCamera", new Vector3(0, 10, 0), null);
		// With Screen.height 910, WorldToScreenPoint scales by 910 / 2 / 9.1 = 50 pixels per world
		// unit.
		camera.AddComponent<Camera>().orthographicSize = 9.1f;
		return camera;
	}

	static void MainMenu()
	{
		Place("Planet", "Untagged", new Vector3(), "planet");
		GameObject highScores = new GameObject("High Scores");
		highScores.AddComponent<HighScoresScript>();
		GameObject camera = Camera();
		MainMenuScript menu = camera.AddComponent<MainMenuScript>();
		menu.buttonStyle = Style("buttonStyle", 45);
		menu.titleStyle = Style("titleStyle", 100);
		menu.subtitleStyle = Style("subtitleStyle", 70);
		menu.leaderboardStyle = Style("leaderboardStyle", 45);
		menu.tutorialStyle = Style("tutorialStyle", 32);
		menu.copyrightStyle = Style("copyrightStyle", 24);
		menu.tutorialTextures = new Texture2D[5];
		for (int i = 0; i < 5; i++)
			menu.tutorialTextures[i] = Blank("tutorial" + (i + 1));
		menu.highScores = highScores;
		Sounds(camera, "button press", "music");
	}

	static GameObject Junk(string name, string texture, bool isBlackHole)
	{
		GameObject o = new GameObject(name, true) { tag = "Junk" };
		o.AddComponent<JunkScript>().isBlackHole = isBlackHole;
		o.AddComponent<InputMovementScript>();
		o.AddComponent<Renderer>().material.mainTexture = texture == null ? null : Blank(texture);
		o.AddComponent<Rigidbody>();
		Sphere(o, 0.5f);
		return o;
	}

	static void SpaceJunk()
	{
		Sphere(Place("Planet", "Planet", new Vector3(), "planet"), 2);
		// Neither sphere has a Rigidbody, so Physics skips their pair and tests each only against
		// objects that have one.
		Sphere(Place("Atmosphere", "Atmosphere", new Vector3(), null), 4.5f).isTrigger = true;
		GameObject spawnerObject = Place("Junk Spawner", "Respawn", new Vector3(0, 0, 8), "spawner");
		JunkSpawnerScript spawner = spawnerObject.AddComponent<JunkSpawnerScript>();
		spawner.style = Style("style", 60);
		spawner.pauseStyle = Style("pauseStyle", 70);
		spawner.pauseButtonStyle = Style("pauseButtonStyle", 50);
		spawner.selectedButtonStyle = Style("selectedButtonStyle", 50);
		spawner.shapes = new[] { Junk("Junk", null, false) };
		spawner.blackHole = Junk("BlackHole", "blackhole", true);
		spawner.levelUpTexture = Blank("levelup");
		spawnerObject.AddComponent<InputMovementScript>();
		spawnerObject.AddComponent<HighScoresScript>();
		Sounds(spawnerObject, "match", "music", "crash", "comet hit", "button press", "game over", "level up");
		GameObject camera = Camera();
		camera.AddComponent<MainCameraScript>().style = Style("style", 40);
		camera.AddComponent<InputMovementScript>();
	}
}
