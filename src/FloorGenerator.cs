using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Builds the building downward in tile rows, one floor at a time, and records the bottom row of
/// each floor as a fault line for CauseFaults.
/// </summary>
public class FloorGenerator : UpdatableEntity
{
	public override void Create()
	{
		base.Create();
		// StartAt must run before Create, because Create lays the indestructible top row at
		// lastYInTiles.
		this.lastGeneratedFloor = this.maxFloors + 1;
		for (int i = 0; i < this.floorWidthInTiles; i++)
		{
			this.SpawnTile(i, this.lastYInTiles, this.indestructibleTilePrefab);
		}
		this.lastYInTiles--;
	}

	public void StartAt(float initialY)
	{
		this.lastYInTiles = Mathf.CeilToInt(initialY / this.tileSize);
		Debug.Log("Start at " + this.lastYInTiles);
	}

	public override void UpdateEntity(float dt)
	{
	}

	public void GenerateFloors(float bottomY, float topY)
	{
		bottomY -= this.bottomMargin;
		// Floors keep coming until generation reaches bottomMargin below the requested bottom.
		while ((float)(this.lastYInTiles * this.tileSize) >= bottomY)
		{
			Debug.Log("Generate a floor at " + bottomY);
			this.GenerateNewFloor();
		}
		int num = Mathf.CeilToInt(topY / this.tileSize);
		// Fault lines above the view top are dropped. The list runs from top to bottom, so only
		// the front entries need checking.
		while (this.faultLinesInTiles.Count > 0 && this.faultLinesInTiles[0].y > num)
		{
			this.faultLinesInTiles.RemoveAt(0);
		}
	}

	private void GenerateNewFloor()
	{
		int num = this.game.rand.Range(this.minFloorHeightInTiles, this.maxFloorHeightInTiles);
		int maxY = this.lastYInTiles;
		// A floor spans num+2 rows: the room rows plus one floor row at minY. This matches the
		// step in lastYInTiles below.
		int minY = this.lastYInTiles - num - 1;
		List<FloorGenerator.RoomData> rooms = new List<FloorGenerator.RoomData>();
		int i = 1;
		while (i < this.floorWidthInTiles)
		{
			// Rooms are added while space for a minimal room remains; the leftover width is then
			// spread by shifting all rooms.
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
			bool flag = j > minY;
			bool hasDoor = flag && j < minY + this.doorHeightInTiles;
			// Rows inside the room height are hollow; only the bottom rows up to doorHeightInTiles
			// get doorways, and minY is the solid floor row.
			i = this.FillRow(rooms, j, flag, hasDoor, j == minY);
		}
		foreach (FloorGenerator.RoomData room in rooms)
		{
			this.FillRoom(room);
		}
		this.lastYInTiles -= num + 2;
	}

	private void CenterRooms(List<FloorGenerator.RoomData> rooms, int x)
	{
		int num = this.floorWidthInTiles - 1 - x;
		if (num == 0)
		{
			return;
		}
		// Shifts all rooms by the same random amount within the spare width, so their spacing
		// stays the same.
		int num2 = this.game.rand.Range(0, num);
		for (int i = 0; i < rooms.Count; i++)
		{
			FloorGenerator.RoomData roomData = rooms[i];
			roomData.minX += num2;
			roomData.maxX += num2;
		}
	}

	private int AddRoom(List<FloorGenerator.RoomData> rooms, int x, int minY, int maxY)
	{
		FloorGenerator.RoomData roomData = new FloorGenerator.RoomData();
		roomData.minX = x;
		// The upper bound keeps at least one tile between the room and the right edge.
		roomData.maxX = x + this.game.rand.Range(this.minRoomWidthInTiles, Mathf.Min(this.maxRoomWidthInTiles, this.floorWidthInTiles - x - 1));
		roomData.minY = minY;
		roomData.maxY = maxY;
		x = roomData.maxX + 1;
		rooms.Add(roomData);
		return x;
	}

	private int FillRow(List<FloorGenerator.RoomData> rooms, int y, bool hasRoom, bool hasDoor, bool spawnFaultLine)
	{
		if (spawnFaultLine)
		{
			Debug.Log("Spawn line at " + y);
		}
		FloorGenerator.FaultLine faultLine = new FloorGenerator.FaultLine();
		faultLine.y = y;
		int num = 0;
		int i = 0;
		// Needs at least one room, otherwise indexing fails.
		FloorGenerator.RoomData roomData = rooms[i];
		while (num < this.floorWidthInTiles)
		{
			while (i < rooms.Count - 1 && num >= roomData.maxX)
			{
				i++;
				roomData = rooms[i];
			}
			bool flag = num > 0 && i < rooms.Count - 1;
			this.SpawnTile(num, y, this.backgroundTilePrefab);
			if (i <= 0 || num >= roomData.minX || !hasDoor)
			{
				if (roomData.minX > num || num > roomData.maxX || !hasRoom)
				{
					// The outer columns are always indestructible walls.
					if (num == 0 || num == this.floorWidthInTiles - 1)
					{
						faultLine.tiles.Add(this.SpawnTile(num, y, this.indestructibleTilePrefab));
					}
					else
					{
						faultLine.tiles.Add(this.SpawnTile(num, y, this.destructibleTilePrefab));
					}
				}
			}
			num++;
		}
		if (spawnFaultLine)
		{
			this.faultLinesInTiles.Add(faultLine);
		}
		return num;
	}

	private Tile SpawnTile(int tileX, int tileY, Tile tilePrefab)
	{
		Tile entity = base.InstantiateEntity<Tile>(tilePrefab);
		entity.SetLoc(new Vector2((float)tileX * this.tileSize, (float)tileY * this.tileSize));
		entity.transform.localScale = new Vector3(this.tileSize, this.tileSize, 1f);
		return entity;
	}

	private void FillRoom(FloorGenerator.RoomData room)
	{
		// Caps persons per room at 2 or 3; furniture fills the rest from left to right until
		// nothing fits.
		int num = this.game.rand.Range(2, 3);
		int num2 = 0;
		float num3 = 0.5f;
		float y = (float)room.minY * this.tileSize;
		float num4 = (float)room.minX * this.tileSize + num3;
		float num5 = (float)room.maxX * this.tileSize - num3;
		float num6 = num4;
		List<FloorGenerator.SpawnCandidate> spawnCandidates = this.GetSpawnCandidates(num2 < num, num5 - num6);
		while (num6 < num5 && spawnCandidates.Count > 0)
		{
			FloorGenerator.SpawnCandidate spawnCandidate = this.game.rand.Pick(spawnCandidates);
			Entity prefab = spawnCandidate.prefab;
			this.SpawnEntity(prefab, spawnCandidate.width, num6, y);
			if (prefab is Person)
			{
				num2++;
			}
			num6 += spawnCandidate.width;
			spawnCandidates = this.GetSpawnCandidates(num2 < num, num5 - num6);
		}
	}

	private void SpawnEntity(Entity prefab, float width, float x, float y)
	{
		Entity entity = base.InstantiateEntity<Entity>(prefab);
		entity.SetLoc(new Vector2(x + width * 0.5f, y));
	}

	private List<FloorGenerator.SpawnCandidate> GetSpawnCandidates(bool allowPersons, float maxWidth)
	{
		List<FloorGenerator.SpawnCandidate> list = new List<FloorGenerator.SpawnCandidate>();
		float num = 0f;
		for (int i = 0; i < this.furniturePrefabs.Count; i++)
		{
			Furniture furniture = this.furniturePrefabs[i];
			if (furniture.width <= maxWidth)
			{
				num += furniture.spawnChance;
				FloorGenerator.SpawnCandidate spawnCandidate = new FloorGenerator.SpawnCandidate();
				spawnCandidate.prefab = furniture;
				spawnCandidate.chance = furniture.spawnChance;
				spawnCandidate.width = furniture.width;
				list.Add(spawnCandidate);
			}
		}
		if (allowPersons)
		{
			// The person weight is 40% of the total furniture weight; for furniture weights
			// summing to 5 the person gets 2.
			float num2 = num * 0.4f;
			FloorGenerator.SpawnCandidate spawnCandidate2 = new FloorGenerator.SpawnCandidate();
			spawnCandidate2.prefab = this.personPrefab;
			spawnCandidate2.chance = num2;
			spawnCandidate2.width = 0.5f;
			list.Add(spawnCandidate2);
		}
		return list;
	}

	public void CauseFaults()
	{
		Debug.Log("CAUSE FAULTS");
		foreach (FloorGenerator.FaultLine faultLine in this.faultLinesInTiles)
		{
			int y = faultLine.y;
			Debug.Log("Cause fault at " + y + "!");
			// Each fault line gets 3 to 5 breaks, each reaching at least 4 tiles on each side of a
			// random column.
			int num = this.game.rand.Range(3, 5);
			for (int i = 0; i < num; i++)
			{
				int num2 = this.game.rand.Range(0, this.floorWidthInTiles);
				int num3 = Mathf.RoundToInt(Mathf.Max(4f, this.game.rand.GetQuadRand(5f, 4f)));
				for (int j = Mathf.Max(0, num2 - num3); j <= Mathf.Min(num2 + num3, this.floorWidthInTiles - 1); j++)
				{
					Tile tile = faultLine.tiles[j];
					if (!(tile == null))
					{
						if (tile is BreakableTile)
						{
							BreakableTile breakableTile = tile as BreakableTile;
							breakableTile.Break();
							if (breakableTile.IsBroken())
							{
								// Broken tiles are cleared so later breaks skip them.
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

	private List<FloorGenerator.FaultLine> faultLinesInTiles = new List<FloorGenerator.FaultLine>();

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
