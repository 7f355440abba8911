// The engine's host part for the example and the tests: runs the frames, takes the typed commands
// and tells what the GUI drew, the sounds played and the ads shown.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;

public static class Host
{
	public const float frameTime = 0.02f;

	/// <summary>Opens the game on "Main Menu"; a seed makes the run repeat, prefs names the
	/// PlayerPrefs file (null: kept in memory).</summary>
	public static string Start(int? seed, string prefs)
	{
		UnityEngine.Random.generator = seed == null ? new System.Random() : new System.Random(seed.Value);
		PlayerPrefs.Open(prefs);
		Engine.quit = false;
		Engine.log.Clear();
		Input.keys.Clear();
		Input.acceleration = new Vector3();
		Scenes.Register();
		Engine.LoadLevel("Main Menu");
		return Run(1);
	}

	static float Number(string word) { return float.Parse(word, CultureInfo.InvariantCulture); }

	static int Frames(string seconds) { return (int)Math.Round(Number(seconds) / frameTime); }

	static string Run(int frames)
	{
		for (int i = 0; i < frames && !Engine.quit; i++)
			Engine.Frame(frameTime);
		string said = string.Concat(GUI.drawn.Select(d => d.kind + ": " + d.text.Replace("\n", "|")
			+ (d.kind == "button" ? " (" + d.style.name + ")" : "") + "\n"))
			+ string.Concat(Engine.log.Select(l => l + "\n"));
		Engine.log.Clear();
		return said;
	}

	/// <summary>Carries out one typed command and returns what the example prints for it.</summary>
	public static string Do(string line)
	{
		string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		switch (words.FirstOrDefault())
		{
			case "click":
				int n = 1;
				bool counted = words.Length > 2 && int.TryParse(words[^1], out n);
				string text = string.Join(" ", words.Skip(1).Take(words.Length - (counted ? 2 : 1)));
				Drawn button = GUI.drawn.Where(d => d.kind == "button" && d.text == text)
					.Skip(counted ? n - 1 : 0).FirstOrDefault();
				if (button == null)
					return "no button: " + text + "\n";
				GUI.click = new Vector2(button.rect.x + button.rect.width / 2, button.rect.y + button.rect.height / 2);
				return Run(2);
			case "key":
				Input.keysDown.Add(words[1]);
				return Run(2);
			case "hold":
				Input.keys.Add(words[1]);
				string said = Run(Frames(words[2]));
				Input.keys.Remove(words[1]);
				return said;
			case "drag":
				float[] p = words.Skip(1).Take(4).Select(Number).ToArray();
				int frames = Frames(words.Length > 5 ? words[5] : "0.5");
				Input.mouseButton = Input.mouseButtonDown = true;
				for (int i = 0; i <= frames; i++)
				{
					Input.mousePosition = new Vector3(p[0] + (p[2] - p[0]) * i / frames, p[1] + (p[3] - p[1]) * i / frames, 0);
					Engine.Frame(frameTime);
				}
				Input.mouseButton = false;
				return Run(1);
			case "tilt":
				Input.acceleration = new Vector3(Number(words[1]), 0, 0);
				return Run(1);
			case "wait":
				return Run(Frames(words[1]));
			case "look":
				return string.Concat(Engine.scene.Where(o => o.GetComponent(typeof(Renderer)) != null)
					.Select(o => o.tag + " " + ((Renderer)o.GetComponent(typeof(Renderer))).material.mainTexture?.name
						+ " " + o.transform.position + "\n"));
			default:
				return "unknown command: " + line + "\n";
		}
	}
}
