/*
 * Plays the seeded game scene through held keys, mouse and pads and checks what the player meets:
 * walking and the camera, exit doors, the conga line and disco ball, the timed quake, the ghost
 * and furniture, the speed barrel, a breakable slope and crushers.
 */
using System.Linq;
using InControl;
using UnityEngine;
using Xunit;

/// The hero, the conga line, quakes, the ghost and what they meet in the level.
public class PlayTests : Play
{
	/// <summary>
	/// Takes the number after the first space, so both "Score: 0" and "Score 4" parse.
	/// </summary>
	static int ScoreValue { get { return int.Parse(Score.Split(' ')[1]); } }

	[Fact]
	public void HeroWalksByArrowsCameraFollowsRightwardAndAnExitDoorScores()
	{
		StartGame();
		Frames(1);
		Person hero = Hero;
		float x = hero.GetLoc().x;
		// The hero starts at the leftmost floor's centre.
		Assert.Equal(game.GetEntities<Floor>().Min(f => f.GetLoc().x), x, 3);
		Frames(60, KeyCode.RightArrow);
		// It moves from the frame after the key is first held, at walkSpeed 3.
		Assert.Equal(x + 59 * 3f / 60f, hero.GetLoc().x, 3);
		Frames(180, KeyCode.RightArrow);
		float cameraX = game.camera.GetLoc().x;
		Assert.True(cameraX > 0f);
		x = hero.GetLoc().x;
		Frames(60, KeyCode.LeftArrow);
		Assert.True(hero.GetLoc().x < x - 2f);
		// The camera follows rightward only, so walking left does not pull it back.
		Assert.True(game.camera.GetLoc().x >= cameraX);

		ExitDoor door = game.GetEntities<ExitDoor>()[0];
		hero.SetLoc(door.GetLoc() + new Vector2(1f, 0f));
		int score = ScoreValue;
		Frames(1);
		Frames(1, KeyCode.Space);
		// Space near the door replaces the main person; the old hero is gone within 30 frames and
		// the score has risen.
		Assert.NotSame(hero, Hero);
		Frames(30);
		Assert.True(hero == null);
		Assert.True(ScoreValue > score);
	}

	[Fact]
	public void PeopleNearTheHeroJoinTheLineFollowAndGrowItIntoADiscoBall()
	{
		StartGame();
		Frames(1);
		Person[] people = Enumerable.Range(0, 4).Select(i => AddPerson(Hero.GetLoc() + new Vector2(1f, 0f))).ToArray();
		Frames(1);
		// Four people one unit right of the hero join within a frame: a line of five, a score of 4
		// and an X2 modifier popup.
		Assert.Equal(5u, Persons.GetCongaSize());
		Assert.Equal("Score 4", Score);
		Assert.Contains(game.GetEntities<GUIScore>(), s => s.label.text == "Score Modifier X2");

		Frames(120, KeyCode.RightArrow);
		// A follower sees where the one ahead was a frame ago.
		Assert.All(people, p => Assert.InRange(Persons.GetPersonAhead(p).GetLoc().x - p.GetLoc().x, .8f, .86f));

		Assert.Empty(game.GetEntities<DiscoBall>());
		for (int i = 0; i < 7; i++)
		{
			AddPerson(Hero.GetLoc());
		}
		// Seven more make twelve in the line, and one disco ball appears.
		Frames(1);
		Assert.Single(game.GetEntities<DiscoBall>());
	}

	[Fact]
	public void QuakeAtFiveSecondsShakesTiltsPushesBreaksFloorsAndReleasesDiscoBalls()
	{
		StartGame(3);
		Frames(1);
		DiscoBall ball = game.InstantiateEntity(game.discoBallPrefab);
		ball.Init(0f);
		// Load's frame, one more and 290 make 292 frames, about 4.87 s, with no tilt and the ball
		// still kinematic; 30 more reach about 5.37 s, past the quake.
		Frames(290);
		Assert.Equal(0f, game.camera.transform.localEulerAngles.z);
		Assert.True(ball.body.isKinematic);
		Frames(30);
		Assert.NotEqual(0f, game.camera.transform.localEulerAngles.z);
		Assert.NotEqual(0f, game.camera.GetLoc().y);
		Assert.NotEqual(0f, Physics2D.gravity.x);
		Assert.False(ball.body.isKinematic);
		Assert.Contains(game.GetEntities<Floor>(), f => !f.collider.enabled);
		Assert.NotEmpty(game.GetEntities<BodyPart>());
		// Ten seconds later the sideways gravity is gone.
		Frames(600);
		Assert.Equal(0f, Physics2D.gravity.x);
	}

	[Fact]
	public void GhostFollowsMouseOrStickLiftsFurnitureAndFastFurnitureKills()
	{
		InputDevice[] pads = Pads(2);
		StartGame();
		Frames(1);
		Ghost ghost = All<Ghost>()[0];
		Camera camera = game.camera.camera;
		Host.mousePosition = new Vector3(Screen.width * .75f, Screen.height * .5f);
		Frames(60);
		// After a second the ghost sits on the world point under the mouse.
		Assert.True((ghost.GetLoc() - (Vector2)camera.ViewportToWorldPoint(new Vector3(.75f, .5f))).magnitude < .01f);

		Furniture furniture = game.InstantiateEntity(FloorPrefab.furniturePrefabs[0], ghost.GetLoc());
		Vector2 from = furniture.GetLoc();
		Host.mouseButtons.Add(0);
		Host.mousePosition = new Vector3(Screen.width * .75f, Screen.height * .9f);
		Frames(30);
		// Holding the left button while raising the mouse lifts the furniture more than 1.5 units
		// in 30 frames.
		Assert.True(furniture.GetLoc().y > from.y + 1.5f);
		Host.mouseButtons.Clear();
		Frames(1);
		Assert.Equal(Vector2.zero, furniture.body.velocity);

		float x = ghost.GetLoc().x;
		pads[1].Direction.Value = new Vector2(-1f, 0f);
		Frames(30);
		Assert.True(ghost.GetLoc().x < x - 1f);

		Person person = AddPerson(Hero.GetLoc() + new Vector2(1f, 0f));
		Frames(1);
		Assert.Equal("Score 1", Score);
		Furniture thrown = game.InstantiateEntity(FloorPrefab.furniturePrefabs[0], person.GetLoc() + new Vector2(.7f, 0f));
		thrown.body.velocity = new Vector2(-10f, 0f);
		// Two frames at 10 units per second carry the furniture about .33 towards the person; the
		// person dies, the score drops to 0 and 3 to 5 body parts are left.
		Frames(2);
		thrown.body.velocity = Vector2.zero;
		Frames(2);
		Assert.True(person == null);
		Assert.Equal("Score 0", Score);
		Assert.InRange(game.GetEntities<BodyPart>().Count, 3, 5);
	}

	[Fact]
	public void SpeedBarrelDoublesTheLinesSpeedForItsDurationAndExplodes()
	{
		StartGame();
		Frames(1);
		Person hero = Hero;
		hero.SetLoc(new Vector2(300f, 0f));
		SpeedBarrel barrel = game.InstantiateEntity((SpeedBarrel)FloorPrefab.furniturePrefabs[1], hero.GetLoc() + new Vector2(.3f, 0f));
		Frames(1);
		// Touching the barrel sets off eight animations, and a frame later the barrel is gone.
		Assert.Equal(8, All<CustomTextureAnimation>().Length);
		Frames(1);
		Assert.True(barrel == null);
		float x = hero.GetLoc().x;
		Frames(60, KeyCode.RightArrow);
		// Speed doubles from 3 to 6: 59 moving frames of 1/60 s cover 59 × 6 / 60 = 5.9.
		Assert.Equal(x + 59 * 6f / 60f, hero.GetLoc().x, 2);
		Frames(240, KeyCode.RightArrow);
		x = hero.GetLoc().x;
		Frames(60, KeyCode.RightArrow);
		// By then the boost has ended: 60 frames at walking speed 3 cover 3 units.
		Assert.Equal(x + 3f, hero.GetLoc().x, 2);
	}

	[Fact]
	public void FloorSlopingDownFromZeroBreaksOnceTheHeroIsBelowItsTopAndLeftOfItsEnd()
	{
		StartGame();
		Frames(1);
		Floor slope = game.InstantiateEntity(FloorPrefab);
		// Both floors slope from (100, 0) down to (104, -2.2); only the first is breakable.
		slope.Init(new Vector2(100f, 0f), new Vector2(104f, -2.2f), true, null);
		Floor unbreakable = game.InstantiateEntity(FloorPrefab);
		unbreakable.Init(new Vector2(100f, 0f), new Vector2(104f, -2.2f), false, null);
		Hero.SetLoc(new Vector2(105f, -.5f));
		Frames(1);
		Hero.SetLoc(new Vector2(101f, 0f));
		Frames(1);
		Assert.True(slope.collider.enabled);
		Hero.SetLoc(new Vector2(101f, -.5f));
		Frames(1);
		// At x 105 the hero is right of the end and at y 0 level with the top; at (101, -.5) it is
		// below and left, so the slope breaks.
		Assert.False(slope.collider.enabled);
		Assert.Same(FloorPrefab.brokenTexture, slope.customTexture.texture);
		Assert.True(unbreakable.collider.enabled);
		Assert.Equal(20, All<CustomTextureAnimation>().Count(e => e.position.x >= 100f && e.position.x <= 104f));
		// Breaking leaves 20 animations and 20 body parts along the slope.
		Assert.Equal(20, game.GetEntities<BodyPart>().Count(p => p.GetLoc().x >= 100f && p.GetLoc().x <= 104f));
	}

	[Fact]
	public void CrushersOnOpposingSidesCrushAPerson()
	{
		StartGame();
		Frames(1);
		Person person = AddPerson(new Vector2(200f, 0f));
		Crusher left = Wall(199.5f);
		Frames(1);
		left.transform.position = new Vector3(190f, .5f, 0f);
		Frames(1);
		Wall(200.5f);
		Frames(1);
		Assert.False(person.IsDead());
		left.transform.position = new Vector3(199.5f, .5f, 0f);
		Frames(1);
		// One wall alone, or walls moved apart, leave the person alive; walls on both sides at
		// once crush it.
		Assert.True(person.IsDead());
	}

	static Crusher Wall(float x)
	{
		Crusher crusher = Scenes.Make<Crusher>("Crusher", null);
		crusher.gameObject.AddComponent<BoxCollider2D>();
		crusher.transform.position = new Vector3(x, .5f, 0f);
		crusher.gameObject.SetActive(true);
		return crusher;
	}
}
