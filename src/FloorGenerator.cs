/*
 * Builds a building out of square tiles, one floor at a time, from the top downward. Each floor is
 * a band of rows holding a row of rooms separated by one-tile walls, with doorway gaps in the
 * lower room rows of each inner wall and a solid bottom row kept as a fault line; rooms are then
 * filled with furniture and people. GenerateFloors adds floors until the tile cursor lastYInTiles
 * drops below the requested bottom and forgets fault lines above the requested top, and
 * CauseFaults breaks random stretches of the kept rows.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class FloorGenerator : UpdatableEntity
{
	/// <summary>
	/// Create lays an indestructible row at whatever lastYInTiles holds at that moment and moves
	/// the cursor one row down, so a StartAt call affects this row only if it comes first.
	/// </summary>
	public override void Create()
	{
		base.Create();
		this.lastGeneratedFloor = this.maxFloors + 1;
		for (int i = 0; i < this.floorWidthInTiles; i++)
		{
			this.SpawnTile(i, this.lastYInTiles, this.indestructibleTilePrefab);
		}
		this.lastYInTiles--;
	}

	public void StartAt(float initialY)
	{
		// Converts a world height to a tile row, rounding up.
		this.lastYInTiles = Mathf.CeilToInt(initialY / this.tileSize);
		Debug.Log("Start at " + this.lastYInTiles);
	}

	public override void UpdateEntity(float dt)
	{
	}

	public void GenerateFloors(float bottomY, float topY)
	{
		bottomY -= this.bottomMargin;
		// Each new floor lowers lastYInTiles by its row count; bottomMargin makes generation reach
		// that far below the requested bottom.
		while (this.lastYInTiles * this.tileSize >= bottomY)
		{
			Debug.Log("Generate a floor at " + bottomY);
			this.GenerateNewFloor();
		}
		int topYInTiles = Mathf.CeilToInt(topY / this.tileSize);
		// Fault lines are appended as generation goes down, so the first entry is the highest;
		// entries above topY are dropped from the list, which keeps them out of CauseFaults, while
		// their tiles remain in the scene.
		while (this.faultLinesInTiles.Count > 0 && this.faultLinesInTiles[0].y > topYInTiles)
		{
			this.faultLinesInTiles.RemoveAt(0);
		}
	}

	private void GenerateNewFloor()
	{
		int roomHeight = this.game.rand.Range(this.minFloorHeightInTiles, this.maxFloorHeightInTiles);
		int maxY = this.lastYInTiles;
		// A floor spans roomHeight+2 rows: the room rows plus one floor row at minY. This matches
		// the step in lastYInTiles below.
		int minY = this.lastYInTiles - roomHeight - 1;
		List<RoomData> rooms = new List<RoomData>();
		// Column 0 is kept for the left outer wall, so rooms start at x 1.
		int i = 1;
		while (i < this.floorWidthInTiles)
		{
			// Rooms are added while a minimum-width room plus a wall column still fit, then the
			// leftover columns shift every room right by a random amount; with width 10 and
			// minRoomWidth 2, rooms 1..4 and 5..7 leave x at 8 and CenterRooms shifts them by
			// Range(0, 1).
			if (i < this.floorWidthInTiles - this.minRoomWidthInTiles - 1)
			{
				i = this.AddRoom(rooms, i, minY + 1, maxY);
			}
			else
			{
				this.CenterRooms(rooms, i);
				i = this.floorWidthInTiles;
			}
		}
		for (int j = maxY; j >= minY; j--)
		{
			// Every row above minY is a room row, door rows are the room rows just above the floor
			// row, and only the floor row minY becomes a fault line.
			bool hasRoom = j > minY;
			bool hasDoor = hasRoom && j < minY + this.doorHeightInTiles;
			i = this.FillRow(rooms, j, hasRoom, hasDoor, j == minY);
		}
		foreach (RoomData room in rooms)
		{
			this.FillRoom(room);
		}
		// Moves the cursor past the roomHeight+2 rows just filled, to the top of the next floor.
		this.lastYInTiles -= roomHeight + 2;
	}

	private void CenterRooms(List<RoomData> rooms, int x)
	{
		int spareWidth = this.floorWidthInTiles - 1 - x;
		if (spareWidth == 0)
		{
			return;
		}
		int shift = this.game.rand.Range(0, spareWidth);
		for (int i = 0; i < rooms.Count; i++)
		{
			RoomData roomData = rooms[i];
			roomData.minX += shift;
			roomData.maxX += shift;
		}
	}

	private int AddRoom(List<RoomData> rooms, int x, int minY, int maxY)
	{
		RoomData roomData = new RoomData();
		roomData.minX = x;
		// Width is capped so a wall column remains before the right edge; the next room starts one
		// column past maxX, leaving one column for the wall between them.
		roomData.maxX = x + this.game.rand.Range(this.minRoomWidthInTiles, Mathf.Min(this.maxRoomWidthInTiles, this.floorWidthInTiles - x - 1));
		roomData.minY = minY;
		roomData.maxY = maxY;
		x = roomData.maxX + 1;
		rooms.Add(roomData);
		return x;
	}

	private int FillRow(List<RoomData> rooms, int y, bool hasRoom, bool hasDoor, bool spawnFaultLine)
	{
		if (spawnFaultLine)
		{
			Debug.Log("Spawn line at " + y);
		}
		FaultLine faultLine = new FaultLine();
		faultLine.y = y;
		int x = 0;
		int i = 0;
		RoomData roomData = rooms[i];
		while (x < this.floorWidthInTiles)
		{
			// The room index advances when x reaches a room's maxX, so from that column up to the
			// next room's minX the code is between rooms; the last room is never left.
			while (i < rooms.Count - 1 && x >= roomData.maxX)
			{
				i++;
				roomData = rooms[i];
			}
			// Every cell gets a background tile; solid tiles go on top of it.
			this.SpawnTile(x, y, this.backgroundTilePrefab);
			// Between rooms on a door row no solid tile is placed, which opens a doorway; the
			// column left of the first room is always solid.
			if (i <= 0 || x >= roomData.minX || !hasDoor)
			{
				// A solid tile goes outside rooms and on every cell of the floor row; the two
				// outer columns are indestructible.
				if (roomData.minX > x || x > roomData.maxX || !hasRoom)
				{
					if (x == 0 || x == this.floorWidthInTiles - 1)
					{
						// On the floor row every column gets a solid tile, so there
						// faultLine.tiles holds one entry per column and its index equals the x
						// column, which CauseFaults relies on.
						faultLine.tiles.Add(this.SpawnTile(x, y, this.indestructibleTilePrefab));
					}
					else
					{
						faultLine.tiles.Add(this.SpawnTile(x, y, this.destructibleTilePrefab));
					}
				}
			}
			x++;
		}
		if (spawnFaultLine)
		{
			this.faultLinesInTiles.Add(faultLine);
		}
		return x;
	}

	private Tile SpawnTile(int tileX, int tileY, Tile tilePrefab)
	{
		Tile tile = base.InstantiateEntity<Tile>(tilePrefab);
		tile.SetLoc(new Vector2(tileX * this.tileSize, tileY * this.tileSize));
		tile.transform.localScale = new Vector3(this.tileSize, this.tileSize, 1f);
		return tile;
	}

	private void FillRoom(RoomData room)
	{
		int maxPersons = this.game.rand.Range(2, 3);
		int nPersons = 0;
		float margin = 0.5f;
		// Contents are placed left to right along the room's bottom, with a 0.5 margin on each
		// side.
		float y = room.minY * this.tileSize;
		float minX = room.minX * this.tileSize + margin;
		float maxX = room.maxX * this.tileSize - margin;
		float x = minX;
		// Persons stay candidates only until maxPersons have been placed.
		List<SpawnCandidate> spawnCandidates = this.GetSpawnCandidates(nPersons < maxPersons, maxX - x);
		// The loop stops when no candidate fits or the cursor passes maxX; the person candidate is
		// added without a width check, so the x test is what ends the loop once only persons
		// remain.
		while (x < maxX && spawnCandidates.Count > 0)
		{
			SpawnCandidate spawnCandidate = this.game.rand.Pick(spawnCandidates);
			Entity prefab = spawnCandidate.prefab;
			this.SpawnEntity(prefab, spawnCandidate.width, x, y);
			if (prefab is Person)
			{
				nPersons++;
			}
			x += spawnCandidate.width;
			spawnCandidates = this.GetSpawnCandidates(nPersons < maxPersons, maxX - x);
		}
	}

	private void SpawnEntity(Entity prefab, float width, float x, float y)
	{
		Entity entity = base.InstantiateEntity<Entity>(prefab);
		// x is the left edge of the slot, so the entity is centered in its width.
		entity.SetLoc(new Vector2(x + width * 0.5f, y));
	}

	private List<SpawnCandidate> GetSpawnCandidates(bool allowPersons, float maxWidth)
	{
		List<SpawnCandidate> candidates = new List<SpawnCandidate>();
		float totalChance = 0f;
		for (int i = 0; i < this.furniturePrefabs.Count; i++)
		{
			Furniture furniture = this.furniturePrefabs[i];
			if (furniture.width <= maxWidth)
			{
				totalChance += furniture.spawnChance;
				SpawnCandidate spawnCandidate = new SpawnCandidate();
				spawnCandidate.prefab = furniture;
				spawnCandidate.chance = furniture.spawnChance;
				spawnCandidate.width = furniture.width;
				candidates.Add(spawnCandidate);
			}
		}
		if (allowPersons)
		{
			SpawnCandidate personCandidate = new SpawnCandidate();
			personCandidate.prefab = this.personPrefab;
			// A person weighs 40% of the combined chance of the furniture that fits, so with no
			// fitting furniture it weighs 0.
			personCandidate.chance = totalChance * 0.4f;
			personCandidate.width = 0.5f;
			candidates.Add(personCandidate);
		}
		return candidates;
	}

	public void CauseFaults()
	{
		Debug.Log("CAUSE FAULTS");
		foreach (FaultLine faultLine in this.faultLinesInTiles)
		{
			int y = faultLine.y;
			Debug.Log("Cause fault at " + y + "!");
			int nBreaks = this.game.rand.Range(3, 5);
			for (int i = 0; i < nBreaks; i++)
			{
				int column = this.game.rand.Range(0, this.floorWidthInTiles);
				// Each break spans at least 4 columns to each side; if GetQuadRand gives 2.3 the
				// reach is 4, and column 1 then covers columns 0 through 5 after clamping to the
				// row.
				int reach = Mathf.RoundToInt(Mathf.Max(4f, this.game.rand.GetQuadRand(5f, 4f)));
				for (int j = Mathf.Max(0, column - reach); j <= Mathf.Min(column + reach, this.floorWidthInTiles - 1); j++)
				{
					Tile tile = faultLine.tiles[j];
					if (tile != null)
					{
						// Tiles of other types are left untouched.
						if (tile is BreakableTile)
						{
							BreakableTile breakableTile = tile as BreakableTile;
							breakableTile.Break();
							// The slot is cleared only once the tile reports it is broken, so a
							// tile that survives a hit can be hit again by a later break.
							if (breakableTile.IsBroken())
							{
								faultLine.tiles[j] = null;
							}
						}
					}
				}
			}
		}
	}

	public Tile indestructibleTilePrefab;

	public Tile destructibleTilePrefab;

	public Tile backgroundTilePrefab;

	public Person personPrefab;

	public List<Furniture> furniturePrefabs;

	public int floorWidthInTiles;

	public int doorHeightInTiles;

	public int minFloorHeightInTiles;

	public int maxFloorHeightInTiles;

	public int minRoomWidthInTiles;

	public int maxRoomWidthInTiles;

	public float tileSize;

	public float bottomMargin;

	public int maxFloors;

	private int lastGeneratedFloor;

	private int lastYInTiles;

	private bool firstFloor = true;

	private List<FaultLine> faultLinesInTiles = new List<FaultLine>();

	private class RoomData
	{
		public int minX;

		public int maxX;

		public int minY;

		public int maxY;
	}

	private class FaultLine
	{
		public int y;

		public List<Tile> tiles = new List<Tile>();
	}

	/// <summary>
	/// Lets weighted random picks use chance as the weight.
	/// </summary>
	private class SpawnCandidate : RandomUtility.Weighted
	{
		public float getWeight()
		{
			return this.chance;
		}

		public Entity prefab;

		public float chance;

		public float width;
	}
}
