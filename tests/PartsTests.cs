/*
 * Builds parts by hand inside a started game or the empty scene, sets their fields as a scene
 * would, and checks their behaviour. The parts are an elevator timed between two stops, a floor
 * generator's rooms and breakable fault lines, and a fireworks spawn of six booms.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// Parts that the running level does not create, used as a scene or a caller would.
public class PartsTests : Play
{
	[Fact]
	public void ElevatorStartsAfterItsWaitWithAPersonInsideMovesFloorToFloorAndTurnsAtTheEnd()
	{
		StartGame();
		Elevator elevator = Scenes.Make<Elevator>("Elevator", null);
		elevator.gameObject.AddComponent<Rigidbody2D>().isKinematic = true;
		// The 2 by 2 trigger, lifted by 1, spans y 0 to 2 above the elevator, so the person placed
		// at its base is inside.
		BoxCollider2D inside = elevator.gameObject.AddComponent<BoxCollider2D>();
		inside.isTrigger = true;
		inside.size = new Vector2(2f, 2f);
		inside.offset = new Vector2(0f, 1f);
		// Both stops start at the parent's origin; the next line lifts the second to y 3.
		elevator.floorPositions = new[] { 0f, 3f }.Select(y => Scenes.Make<Transform>("Stop", elevator.transform.parent)).ToArray();
		elevator.floorPositions[1].position = new Vector3(0f, 3f, 0f);
		elevator.transform.position = new Vector3(300f, 0f, 0f);
		elevator.departureWaitTime = 1f;
		elevator.maxElevatorSpeed = 5f;
		elevator.gameObject.SetActive(true);
		game.RegisterEntity(elevator);
		AddPerson(new Vector2(300f, 0f)).transform.parent = elevator.transform;

		// After 55 frames, still inside the 1 s departure wait of 60 frames, it has not moved; 100
		// frames later it rests at the top stop.
		Frames(55);
		Assert.Equal(0f, elevator.GetLoc().y);
		Frames(100);
		Assert.Equal(3f, elevator.GetLoc().y);
		// At the top it waits five times as long, then turns down.
		Frames(245);
		Assert.Equal(3f, elevator.GetLoc().y);
		Frames(50);
		Assert.InRange(elevator.GetLoc().y, .5f, 2.5f);
	}

	[Fact]
	public void FloorGeneratorBuildsRoomsBelowItsStartAndFaultsBreakTheFaultLinesByColumn()
	{
		StartGame();
		BreakableTile brick = Prefab<BreakableTile>("Brick");
		brick.stageContainers = Enumerable.Range(0, 3).Select(i => Scenes.Make<Transform>("Stage", brick.transform)).ToList();
		FloorGenerator generator = Scenes.Make<FloorGenerator>("FloorGenerator", null);
		generator.indestructibleTilePrefab = Prefab<Tile>("Wall");
		generator.destructibleTilePrefab = brick;
		generator.backgroundTilePrefab = Prefab<Tile>("Back");
		generator.personPrefab = GamePrefab.worldPrefab.levelPrefab.personPrefab;
		generator.furniturePrefabs = new List<Furniture> { FloorPrefab.furniturePrefabs[0] };
		generator.floorWidthInTiles = 12;
		generator.doorHeightInTiles = 2;
		generator.minFloorHeightInTiles = 2;
		generator.maxFloorHeightInTiles = 3;
		generator.minRoomWidthInTiles = 3;
		generator.maxRoomWidthInTiles = 4;
		generator.tileSize = 1f;
		generator.gameObject.SetActive(true);
		generator.StartAt(-20f);
		game.RegisterEntity(generator);
		// Floors are generated between y -40 and the start at -20.
		generator.GenerateFloors(-40f, -20f);

		Tile[] tiles = All<Tile>();
		Assert.All(tiles, t => Assert.True(t.GetLoc().y <= -20f));
		// The top row is a full wall, twelve tiles wide like the floor.
		Assert.Equal(12, tiles.Count(t => t.GetLoc().y == -20f && t.name == "Wall(Clone)"));
		Assert.Contains(game.GetEntities<Person>(), p => p.GetLoc().y < -20f);
		// Fault lines are the rows below the top one that are solid wall from side to side.
		float[] faultRows = tiles.Where(t => t.name != "Back(Clone)" && t.GetLoc().y < -20f).GroupBy(t => t.GetLoc().y)
			.Where(row => row.Count() == 12).Select(row => row.Key).ToArray();
		Assert.True(faultRows.Length >= 4);
		BreakableTile[] bricks = All<BreakableTile>();
		// Every brick starts with the first of its three stages shown.
		Assert.All(bricks, b => Assert.True(b.stageContainers[0].gameObject.activeSelf));

		generator.CauseFaults();
		// One round of faults already advances some brick a stage.
		Assert.Contains(bricks, b => b.stageContainers[1].gameObject.activeSelf);
		for (int i = 0; i < 20; i++)
		{
			generator.CauseFaults();
		}
		Frames(1);
		// After 21 rounds exactly the bricks on fault rows are broken or destroyed, with the null
		// check covering destroyed ones; the rest still show their first stage.
		Assert.All(bricks, b => Assert.Equal(faultRows.Contains(b.GetLoc().y), b == null || b.IsBroken()));
		Assert.All(bricks.Where(b => b != null), b => Assert.True(b.stageContainers[0].gameObject.activeSelf));
	}

	[Fact]
	public void FireworksPartySpawnsBoomsOfOneColourEachInsideItsBox()
	{
		Load("empty");
		FireworksBoom boom = Prefab<FireworksBoom>("Boom");
		boom.systems = new List<ParticleSystem> { Scenes.Make<ParticleSystem>("A", boom.transform), Scenes.Make<ParticleSystem>("B", boom.transform) };
		FireworksExplosion explosion = Prefab<FireworksExplosion>("Explosion");
		explosion.colors = new[] { Color.red, Color.green, Color.cyan };
		explosion.boomPrefabs = new[] { boom };
		FireworksParty party = Scenes.Make<FireworksParty>("Party", null);
		party.explosionPrefab = explosion;
		party.gameObject.SetActive(true);

		// Six booms are spawned within the box from the origin to (10, 5), each scaled by 2; a
		// frame later no explosion object is left.
		party.Spawn(Vector3.zero, new Vector3(10f, 5f, 0f), 6, 2f);
		Frames(1);
		FireworksBoom[] booms = All<FireworksBoom>();
		Assert.Equal(6, booms.Length);
		Assert.All(booms, b =>
		{
			// Both systems of a boom share one of the explosion's colours.
			Assert.Equal(b.systems[0].startColor, b.systems[1].startColor);
			Assert.Contains(b.systems[0].startColor, explosion.colors);
			Assert.Equal(2f, b.localScale.x);
			Assert.InRange(b.position.x, 0f, 10f);
			Assert.InRange(b.position.y, 0f, 5f);
		});
		Assert.Empty(All<FireworksExplosion>());
	}
}
