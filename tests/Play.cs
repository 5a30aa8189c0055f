/*
 * Base for every game test: the first access to GamePrefab builds the prefabs once for the
 * process, registers them with an "empty" scene and keeps a holder of test prefabs across scene
 * loads. Load, StartGame and Frames step the Host one frame at a time with held keys, and Dispose
 * clears pads and input after each test. These statics are shared, so tests run one at a time.
 */
using System.Collections.Generic;
using System.Linq;
using InControl;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// Drives the game as the example does: its prefabs and scenes, frames of 1/60 s, held input.
public abstract class Play : System.IDisposable
{
	static Game gamePrefab;
	static Transform prefabs;

	protected static Game GamePrefab
	{
		get
		{
			if (gamePrefab == null)
			{
				gamePrefab = Scenes.BuildPrefabs();
				Scenes.Register(gamePrefab);
				Host.scenes["empty"] = () => { };
				prefabs = Scenes.Make<Transform>("TestPrefabs", null);
				Object.DontDestroyOnLoad(prefabs.gameObject);
			}
			return gamePrefab;
		}
	}

	protected static Floor FloorPrefab { get { return GamePrefab.worldPrefab.levelPrefab.levelGeneratorPrefab.floorPrefab; } }
	protected static Game game { get { return Game.currentGame; } }
	protected static Person Hero { get { return game.world.level.GetMainPerson(); } }
	protected static PersonManager Persons { get { return game.world.level.personManager; } }
	protected static string Score { get { return All<GUILayer>()[0].scoreLabel.text; } }

	protected static void Load(string scene)
	{
		// Reading the property builds the prefabs before the first scene is loaded.
		_ = GamePrefab;
		SceneManager.LoadScene(scene);
		Frames(1);
	}

	/// The game scene, with the game's random numbers seeded from then on.
	protected static Game StartGame(int seed = 1)
	{
		Load("game");
		game.rand = new SeedRandom(seed);
		return game;
	}

	protected static void Frames(int count, params KeyCode[] held)
	{
		// Keys stay held for all count frames and until the next call; Frames with no keys
		// releases them.
		Host.keys.Clear();
		Host.keys.UnionWith(held);
		for (int i = 0; i < count; i++)
		{
			Host.Step();
		}
	}

	protected static T[] All<T>() where T : Object { return Object.FindObjectsOfType<T>(); }

	/// An active object kept under an inactive parent, as a prefab is.
	protected static T Prefab<T>(string name) where T : Component { return Scenes.Make<T>(name, prefabs); }

	protected static Person AddPerson(Vector2 loc) { return game.InstantiateEntity(GamePrefab.worldPrefab.levelPrefab.personPrefab, loc); }

	protected static InputDevice[] Pads(int count)
	{
		InputDevice[] pads = new InputDevice[count];
		for (int i = 0; i < count; i++)
		{
			InputManager.AttachDevice(pads[i] = new InputDevice());
		}
		return pads;
	}

	public void Dispose()
	{
		// The devices are copied first, so detaching does not change the list being looped over.
		foreach (InputDevice pad in InputManager.Devices.ToList())
		{
			InputManager.DetachDevice(pad);
		}
		Host.keys.Clear();
		Host.mouseButtons.Clear();
	}
}
