// The start: plays the engine's part for the game's scripts. It builds the prefabs and scenes,
// loads "intro", then reads standard input one line at a time: a number of frames (1/60 s each)
// and what is held during them: key names (Space, LeftArrow, RightArrow), Mouse0, mouse=X,Y
// (screen pixels), padN.Action1 and padN=X,Y (stick; naming a pad attaches it). Once a second it
// prints what the screen shows.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using InControl;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Program
{
	static readonly List<InputDevice> pads = new List<InputDevice>();

	public static void Main()
	{
		Scenes.Register(Scenes.BuildPrefabs());
		SceneManager.LoadScene("intro");
		int frame = 0;
		string line;
		while ((line = Console.ReadLine()) != null)
		{
			string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 0)
			{
				continue;
			}
			Hold(words);
			for (int i = int.Parse(words[0]); i > 0; i--)
			{
				Host.Step();
				if (++frame % 60 == 0)
				{
					Console.WriteLine("[" + frame / 60 + " s] " + Screen());
				}
			}
		}
	}

	static void Hold(string[] words)
	{
		Host.keys.Clear();
		Host.mouseButtons.Clear();
		foreach (InputDevice pad in pads)
		{
			pad.Action1.IsPressed = false;
			pad.Direction.Value = Vector2.zero;
		}
		for (int i = 1; i < words.Length; i++)
		{
			string word = words[i];
			if (word == "Mouse0")
			{
				Host.mouseButtons.Add(0);
			}
			else if (word.StartsWith("mouse="))
			{
				Host.mousePosition = Pair(word.Substring(6));
			}
			else if (word.StartsWith("pad"))
			{
				int end = word.IndexOfAny(new[] { '.', '=' });
				InputDevice pad = Pad(int.Parse(word.Substring(3, end - 3)));
				if (word[end] == '=')
				{
					pad.Direction.Value = Pair(word.Substring(end + 1));
				}
				else
				{
					pad.Action1.IsPressed = true;
				}
			}
			else
			{
				Host.keys.Add(Enum.Parse<KeyCode>(word));
			}
		}
	}

	static Vector2 Pair(string text)
	{
		string[] parts = text.Split(',');
		return new Vector2(float.Parse(parts[0], CultureInfo.InvariantCulture), float.Parse(parts[1], CultureInfo.InvariantCulture));
	}

	static InputDevice Pad(int index)
	{
		while (pads.Count <= index)
		{
			pads.Add(new InputDevice());
			InputManager.AttachDevice(pads[pads.Count - 1]);
		}
		return pads[index];
	}

	/// The scene, and in the game the HUD's texts, the hero's place, the line's size and the camera's x and tilt.
	public static string Screen()
	{
		GUILayer gui = UnityEngine.Object.FindObjectsOfType<GUILayer>().FirstOrDefault();
		if (Host.scene != "game" || gui == null)
		{
			return Host.scene;
		}
		Game game = Game.currentGame;
		string text = Host.scene + " | " + gui.scoreLabel.text;
		if (gui.gameOver.gameObject.activeSelf)
		{
			text += " | " + gui.gameOver.text.Replace("\n", " ");
		}
		Person hero = game.world.level.GetMainPerson();
		return text + " | hero " + (hero != null ? hero.GetLoc().ToString() : "none") + " | conga " + game.world.level.personManager.GetCongaSize()
			+ " | camera x " + game.camera.GetLoc().x.ToString("F1", CultureInfo.InvariantCulture)
			+ " tilt " + game.camera.transform.localEulerAngles.z.ToString("F1", CultureInfo.InvariantCulture);
	}
}
