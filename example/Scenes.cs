// The engine's part that Unity's editor would hold: the game's prefabs, built in code under an
// inactive parent with blank placeholder textures, and the scenes "intro", "menu" and "game".
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public static class Scenes
{
	/// <summary>
	/// Set by BuildPrefabs before any helper runs; every prefab helper parents its object here, so
	/// the helpers fail if called before BuildPrefabs.
	/// </summary>
	static Transform prefabs;
	/// <summary>
	/// One unit square centred on the origin, shared by every Art object and the explosion rather
	/// than built per object.
	/// </summary>
	static Mesh quad;

	/// Builds the prefabs and returns the game's, from which the others are reached.
	public static Game BuildPrefabs()
	{
		prefabs = new GameObject("Prefabs").transform;
		// Children keep their own active flag but are inactive in the hierarchy, so no script on a
		// prefab wakes; copies made from them do wake.
		prefabs.gameObject.SetActive(false);
		// Keeps the prefabs alive across scene loads, because the "game" scene reaches them
		// through the Game prefab captured in Register.
		Object.DontDestroyOnLoad(prefabs.gameObject);
		// Vertices run bottom-left, bottom-right, top-left, top-right. UVs map them to the
		// texture's corners, which CustomTextureAnimation rescales in x to pick a frame.
		quad = new Mesh
		{
			vertices = new[] { new Vector3(-.5f, -.5f), new Vector3(.5f, -.5f), new Vector3(-.5f, .5f), new Vector3(.5f, .5f) },
			triangles = new[] { 0, 2, 1, 2, 3, 1 },
			normals = new[] { Vector3.forward, Vector3.forward, Vector3.forward, Vector3.forward },
			uv = new[] { new Vector2(0f, 0f), new Vector2(1f, 0f), new Vector2(0f, 1f), new Vector2(1f, 1f) },
		};

		// Shared: the floor uses it as its part prefab and the ghost as its bottle.
		BodyPart debris = BodyPartPrefab("Debris", 1f);
		Person person = Make<Person>("Person", prefabs);
		person.walkSpeed = 3f;
		person.joinDistance = 1.5f;
		person.followDistance = .8f;
		person.activateDistance = 1.5f;
		// With weights 1, 2 and 2, PickWeighted in Person.Die chooses a head a fifth of the time
		// and an arm or a leg two fifths each.
		person.bodyPartPrefabs = new List<BodyPart> { BodyPartPrefab("Head", 1f), BodyPartPrefab("Arm", 2f), BodyPartPrefab("Leg", 2f) };
		// A 0.5 by 1 box shifted up by 0.5 spans y from 0 to 1, so the person's origin is at its
		// feet.
		AddBody(person.gameObject, new Vector2(.5f, 1f), new Vector2(0f, .5f));
		Art(person.transform, "person");

		SpeedBarrel barrel = FurniturePrefab<SpeedBarrel>("SpeedBarrel", .6f, .3f);
		// SpeedBarrel hands this to Person.SpeedUp, so each person in the line walks at 6 instead
		// of 3 for 5 seconds.
		barrel.duration = 5f;

		ExitDoor door = Make<ExitDoor>("ExitDoor", prefabs);
		Art(door.transform, "door");
		door.icon = Make<ActivateIcon>("ActivateIcon", door.transform);
		door.icon.transform.localPosition = new Vector3(0f, 1.5f, 0f);
		door.icon.threshold = 1.5f;
		door.icon.iconContainer = Make<Transform>("IconContainer", door.icon.transform);
		door.icon.texture = Art(door.icon.iconContainer, "icon");

		Floor floor = Make<Floor>("Floor", prefabs);
		floor.personPrefab = person;
		// Each list entry carries its own spawn chance: 1 for plain furniture and 0.3 for the
		// barrel.
		floor.furniturePrefabs = new List<Furniture> { FurniturePrefab<Furniture>("Furniture", 1f, 1f), barrel };
		floor.doorPrefab = door;
		floor.height = .3f;
		floor.modelContainer = Make<Transform>("Model", floor.transform);
		floor.customTexture = Art(floor.modelContainer, "floor");
		// Added with Unity's default box size, unlike the bodies that AddBody sizes.
		floor.collider = floor.gameObject.AddComponent<BoxCollider2D>();
		floor.brokenTexture = Blank("brokenFloor", 16, 16);
		floor.partPrefab = debris;

		LevelGenerator generator = Make<LevelGenerator>("LevelGenerator", prefabs);
		generator.floorPrefab = floor;
		generator.minFloorLength = 4f;
		generator.maxFloorLength = 8f;
		generator.angleChance = .3f;
		generator.distanceBetweenExits = 10f;
		generator.bottomY = -2.2f;
		generator.topY = 2.2f;
		generator.floorHeight = 2.2f;
		// The box is only a textured quad, and the generator is given its transform.
		generator.boxPrefab = Art(prefabs, "Box").transform;
		generator.rightMargin = 4f;

		Level level = Make<Level>("Level", prefabs);
		level.personPrefab = person;
		// Person reaches the manager made from this through game.world.level.personManager.
		level.personManagerPrefab = Make<PersonManager>("PersonManager", prefabs);
		level.levelGeneratorPrefab = generator;
		level.wallWidth = .2f;
		level.doorHeight = 1.5f;

		Game game = Make<Game>("Game", prefabs);
		game.worldPrefab = Make<World>("World", prefabs);
		game.worldPrefab.levelPrefab = level;
		game.cameraPrefab = CameraPrefab();
		game.earthquakeManagerPrefab = EarthquakeManagerPrefab();
		game.ghostPrefab = GhostPrefab(debris);
		game.discoBallPrefab = DiscoBallPrefab();
		// Program.Screen reads these two texts to report the score and the game-over message.
		game.GUILayerPrefab = Make<GUILayer>("GUILayer", prefabs);
		game.GUILayerPrefab.scoreLabel = Make<TextMeshProUGUI>("ScoreLabel", game.GUILayerPrefab.transform);
		game.GUILayerPrefab.gameOver = Make<TextMeshProUGUI>("GameOver", game.GUILayerPrefab.transform);
		game.guiScorePrefab = Make<GUIScore>("GUIScore", prefabs);
		game.guiScorePrefab.scaleContainer = Make<Transform>("Scale", game.guiScorePrefab.transform);
		game.guiScorePrefab.label = Make<TextMeshPro>("Label", game.guiScorePrefab.scaleContainer);
		game.explosionPrefab = ExplosionPrefab();
		game.backgroundLayerPrefab = Make<BackgroundLayer>("BackgroundLayer", prefabs);
		game.backgroundLayerPrefab.backgroundPrefab = Make<Background>("Background", prefabs);
		game.backgroundLayerPrefab.backgroundPrefab.width = 20f;
		game.backgroundLayerPrefab.backgroundPrefab.height = 10f;
		// z only sets depth here; SetLoc keeps z, so the background stays behind objects at z 0
		// and the ghost at z -2.
		game.backgroundLayerPrefab.backgroundPrefab.transform.position = new Vector3(0f, 0f, 5f);
		Art(game.backgroundLayerPrefab.backgroundPrefab.transform, "background");
		game.layerHeight = 10f;
		game.scoreLimit = 50;
		game.discoBallThreshold = 10;
		game.scoreColorPos = Color.green;
		game.scoreColorNeg = Color.red;
		game.scoreColorModifier = Color.cyan;
		return game;
	}

	/// The three scenes that the scripts load by name.
	public static void Register(Game gamePrefab)
	{
		// Each factory makes its root with a null parent, so Make leaves it inactive; the root is
		// activated last, once its fields are filled.
		Host.scenes["intro"] = () =>
		{
			Intro intro = Make<Intro>("Intro", null);
			intro.label = Make<TextMeshProUGUI>("Label", intro.transform);
			intro.img = Make<RawImage>("Image", intro.transform);
			intro.scrollSpeed = 1f;
			intro.gameObject.SetActive(true);
		};
		Host.scenes["menu"] = () =>
		{
			Menu menu = Make<Menu>("Menu", null);
			menu.heroReadyContainer = Make<Transform>("HeroReady", menu.transform);
			menu.heroUnreadyContainer = Make<Transform>("HeroUnready", menu.transform);
			menu.ghostReadyContainer = Make<Transform>("GhostReady", menu.transform);
			menu.ghostUnreadyContainer = Make<Transform>("GhostUnready", menu.transform);
			menu.gameObject.SetActive(true);
		};
		Host.scenes["game"] = () =>
		{
			GameLauncher launcher = Make<GameLauncher>("GameLauncher", null);
			// The closure captures the one Game prefab, so every load of "game" starts from the
			// same prefabs.
			launcher.gamePrefab = gamePrefab;
			launcher.gameObject.SetActive(true);
		};
	}

	/// A new object under parent, or inactive at the top of the scene when there is none, so that
	/// its scripts wake only once their fields are set.
	public static T Make<T>(string name, Transform parent) where T : Component
	{
		GameObject o = new GameObject(name);
		if (parent != null)
		{
			// Passing false keeps the child's local position at zero, so it sits at the parent's
			// origin rather than keeping a world position.
			o.transform.SetParent(parent, false);
		}
		else
		{
			o.SetActive(false);
		}
		// The GetComponent lookup lets T be Transform, which every object already has and cannot
		// be added again; Make<Transform> builds the plain containers this way.
		return o.GetComponent<T>() ?? o.AddComponent<T>();
	}

	static Texture2D Blank(string name, int width, int height)
	{
		return new Texture2D(width, height) { name = name };
	}

	public static CustomTexture Art(Transform parent, string name)
	{
		CustomTexture art = Make<CustomTexture>(name, parent);
		// Each Art object gets its own 16 by 16 texture, but they all share the quad mesh.
		art.texture = Blank(name, 16, 16);
		art.mesh = quad;
		return art;
	}

	static void AddBody(GameObject o, Vector2 size, Vector2 offset)
	{
		o.AddComponent<Rigidbody2D>();
		BoxCollider2D collider = o.AddComponent<BoxCollider2D>();
		collider.size = size;
		collider.offset = offset;
	}

	static BodyPart BodyPartPrefab(string name, float weight)
	{
		BodyPart part = Make<BodyPart>(name, prefabs);
		part.angleDeviance = 30f;
		part.minSpeed = 2f;
		part.maxSpeed = 5f;
		part.weight = weight;
		part.minScale = .5f;
		part.maxScale = 1f;
		part.superScale = true;
		part.scaleContainer = Make<Transform>("Scale", part.transform);
		part.bloodSystem = Make<ParticleSystem>("Blood", part.transform);
		// The art is named after the part in lower case, so "Head" gives "head".
		Art(part.scaleContainer, name.ToLower());
		AddBody(part.gameObject, new Vector2(.2f, .2f), Vector2.zero);
		return part;
	}

	static T FurniturePrefab<T>(string name, float width, float spawnChance) where T : Furniture
	{
		T furniture = Make<T>(name, prefabs);
		furniture.width = width;
		furniture.spawnChance = spawnChance;
		furniture.shakePower = .05f;
		furniture.shakeContainer = Make<Transform>("Shake", furniture.transform);
		Art(furniture.shakeContainer, name.ToLower());
		// The collider is as wide as the furniture and spans y from 0 to 0.5 above the origin.
		AddBody(furniture.gameObject, new Vector2(width, .5f), new Vector2(0f, .25f));
		return furniture;
	}

	static CameraController CameraPrefab()
	{
		CameraController camera = Make<CameraController>("Camera", prefabs);
		// At z -10 the camera sits in front of everything at z 0, -2 and 5.
		camera.transform.position = new Vector3(0f, 0f, -10f);
		camera.minDistance = 1f;
		camera.maxDistance = 5f;
		camera.maxSpeed = 6f;
		camera.acceleration = 2f;
		camera.shaker = camera.gameObject.AddComponent<Shaker>();
		camera.shakeContainer = Make<Transform>("ShakeContainer", camera.transform);
		// The Camera sits on the child container, so moving that container shifts the view while
		// the controller's own transform keeps its place.
		camera.camera = camera.shakeContainer.gameObject.AddComponent<Camera>();
		camera.camera.orthographicSize = 5f;
		return camera;
	}

	static EarthquakeManager EarthquakeManagerPrefab()
	{
		EarthquakeManager quakes = Make<EarthquakeManager>("EarthquakeManager", prefabs);
		quakes.averageWaitTime = 12f;
		quakes.waitTimeStd = 4f;
		quakes.minQuakeStrength = .1f;
		quakes.maxQuakeStrength = .4f;
		quakes.minQuakeDuration = 2f;
		quakes.maxQuakeDuration = 4f;
		quakes.minAngle = 2f;
		quakes.maxAngle = 6f;
		quakes.minForce = 2f;
		quakes.maxForce = 5f;
		return quakes;
	}

	static Ghost GhostPrefab(BodyPart bottle)
	{
		Ghost ghost = Make<Ghost>("Ghost", prefabs);
		ghost.transform.position = new Vector3(0f, 0f, -2f);
		// A new SingleUnityLayer has layerIndex 0.
		ghost.furnitureLayer = new SingleUnityLayer();
		ghost.acceleration = 2f;
		ghost.maxSpeed = 1.5f;
		ghost.liftSpeed = 4f;
		ghost.rotateSpeed = 180f;
		ghost.angularSpeedDeceleration = 360f;
		ghost.hoverContainer = Make<Transform>("Hover", ghost.transform);
		ghost.flipContainer = Make<Transform>("Flip", ghost.hoverContainer);
		ghost.ghostTexture = Art(ghost.flipContainer, "ghost");
		ghost.bottlePrefab = bottle;
		return ghost;
	}

	static DiscoBall DiscoBallPrefab()
	{
		// A spawn chance of 0 keeps the ball out of random furniture; FurniturePrefab is used here
		// only for its width, shake container, art and body.
		DiscoBall ball = FurniturePrefab<DiscoBall>("DiscoBall", 1f, 0f);
		// A kinematic body is not moved by gravity or collisions.
		ball.GetComponent<Rigidbody2D>().isKinematic = true;
		ball.line = Art(ball.transform, "line").transform;
		ball.cones = new List<CustomTexture> { Art(ball.transform, "cone") };
		ball.colors = new List<Color> { Color.red, Color.green, Color.cyan };
		return ball;
	}

	/// Four frames side by side, shown at 20 a second, then gone.
	static Transform ExplosionPrefab()
	{
		CustomTextureAnimation explosion = Make<CustomTextureAnimation>("Explosion", prefabs);
		// ShowFrame reads this mesh's UVs and maps u to (frame + u) / frameCount; frame 2 of 4,
		// for example, covers u from 0.5 to 0.75.
		explosion.mesh = quad;
		// A 64 by 16 texture holds 64 / 16 = 4 square frames.
		explosion.data = new CustomTextureAnimationData { texture = Blank("explosion", 64, 16) };
		explosion.imagesPerSecond = 20;
		DestroyOnFinished destroy = explosion.gameObject.AddComponent<DestroyOnFinished>();
		destroy.destroyGameObject = true;
		// Four frames at 20 a second take 0.2 s, so each frame shows once before the object goes.
		destroy.duration = .2f;
		return explosion.transform;
	}
}
