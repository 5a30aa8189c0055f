using System.Linq;
using InControl;
using UnityEngine;
using Xunit;

/// The screens: intro, menu, the game's start, its level and its end.
public class FlowTests : Play
{
	[Fact]
	public void IntroFadesInAndLoadsTheMenuWhenDoneOrOnSpace()
	{
		Load("intro");
		Intro intro = All<Intro>()[0];
		Frames(31);
		Assert.Equal(1f, intro.label.color.a, 3);
		Frames(400);
		Assert.Equal("intro", Host.scene);
		Frames(30);
		Assert.Equal("menu", Host.scene);

		Load("intro");
		Frames(1, KeyCode.Space);
		Assert.Equal("menu", Host.scene);
	}

	[Fact]
	public void MenuLoadsTheGameOnlyWhenHeroAndGhostAreReady()
	{
		Load("menu");
		Menu menu = All<Menu>()[0];
		Frames(1, KeyCode.Space);
		Assert.True(menu.heroReadyContainer.gameObject.activeSelf);
		Assert.False(menu.heroUnreadyContainer.gameObject.activeSelf);
		Assert.False(menu.ghostReadyContainer.gameObject.activeSelf);
		Assert.Equal("menu", Host.scene);
		Host.mouseButtons.Add(0);
		Frames(1);
		Assert.Equal("game", Host.scene);

		Load("menu");
		InputDevice[] pads = Pads(2);
		pads[1].Action1.IsPressed = true;
		Frames(1);
		Assert.Equal("menu", Host.scene);
		pads[0].Action1.IsPressed = true;
		Frames(1);
		Assert.Equal("game", Host.scene);
	}

	[Fact]
	public void GameStartBuildsWorldCameraQuakesGhostGuiAndBackgrounds()
	{
		StartGame();
		Assert.NotNull(game.world.level.personManager);
		Assert.NotNull(game.camera);
		Assert.NotNull(game.earthquakeManager);
		Assert.Single(All<Ghost>());
		Assert.Equal("Score: 0", Score);
		Assert.False(All<GUILayer>()[0].gameOver.gameObject.activeSelf);
		Assert.Equal(2, game.GetEntities<BackgroundLayer>().Count);
		Assert.Equal(new[] { -20f, -10f }, new[] { -5f, 5f }.Select(y => All<Background>().Where(b => b.position.y == y).Min(b => b.position.x)));
	}

	[Fact]
	public void LevelIsGeneratedAheadOfTheCamera()
	{
		StartGame();
		Frames(1);
		// Each floor holds an exit door, furniture or a person at its centre.
		Assert.All(game.GetEntities<Floor>(), floor => Assert.Contains(game.GetEntities<UpdatableEntity>(),
			e => (e is ExitDoor || e is Furniture || e is Person) && Mathf.Abs(e.GetLoc().x - floor.GetLoc().x) < .001f));
		int floors = game.GetEntities<Floor>().Count;
		int backgrounds = All<Background>().Length;

		Frames(600, KeyCode.RightArrow);
		Assert.True(game.GetEntities<Floor>().Count > floors);
		Assert.True(All<Background>().Length > backgrounds);
		Assert.True(All<Background>().Max(b => b.position.x) + 20f >= game.camera.GetTopRight().x);
		// Flat floors lie on the two heights; their top is half a floor height above their centre.
		Assert.All(game.GetEntities<Floor>().Where(f => f.transform.localEulerAngles.z == 0f),
			f => Assert.True(Mathf.Abs(f.GetLoc().y + .15f) < .001f || Mathf.Abs(f.GetLoc().y + .15f + 2.2f) < .001f));
		// Doors start floors at least distanceBetweenExits apart, so their centres, half a floor
		// length in, are apart by that less half the spread of floor lengths.
		float[] doors = game.GetEntities<ExitDoor>().Select(d => d.GetLoc().x).OrderBy(x => x).ToArray();
		Assert.True(doors.Length >= 2);
		for (int i = 1; i < doors.Length; i++)
		{
			Assert.True(doors[i] - doors[i - 1] > 10f - (8f - 4f) / 2f);
		}
	}

	[Fact]
	public void ScorePopsUpAndTheLimitShowsTheKeptHighScoreThenReturnsToMenu()
	{
		StartGame();
		game.ModifyCongaScore(Vector2.zero, 2);
		game.ModifyCongaScore(Vector2.zero, -1);
		Frames(1);
		Assert.Contains(game.GetEntities<GUIScore>(), s => s.label.text == "+2" && s.label.color == Color.green);
		Assert.Contains(game.GetEntities<GUIScore>(), s => s.label.text == "-1" && s.label.color == Color.red);
		Assert.Equal("Score 1", Score);
		Frames(150);
		Assert.Empty(game.GetEntities<GUIScore>());

		game.ModifyCongaScore(Vector2.zero, 49);
		GUILayer gui = All<GUILayer>()[0];
		Assert.True(gui.gameOver.gameObject.activeSelf);
		Assert.Contains("High score: 50", gui.gameOver.text);
		Frames(1, KeyCode.Space);
		Frames(300);
		Assert.Equal("game", Host.scene);
		Frames(1, KeyCode.Space);
		Assert.Equal("menu", Host.scene);

		StartGame();
		game.OnGameOver();
		Assert.Contains("High score: 50", All<GUILayer>()[0].gameOver.text);
		// An award that steps past the limit ends the game too.
		game.ModifyCongaScore(Vector2.zero, 51);
		Assert.Contains("High score: 51", All<GUILayer>()[0].gameOver.text);
	}
}
