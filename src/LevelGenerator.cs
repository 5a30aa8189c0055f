/*
 * Lays ground ahead of the camera in segments, adding one of random length whenever the last ends
 * within rightMargin of the camera's right edge. Each segment either stays level or switches
 * between floors 0 and 1, and a switch is allowed only after a level segment. Every segment gets
 * boxes above topY and below bottomY that span its width. A level segment gets an exit door when
 * it starts far enough past the previous door.
 */
using UnityEngine;

public class LevelGenerator : UpdatableEntity
{
    public Floor floorPrefab;
    public float minFloorLength;
    public float maxFloorLength;
    public float minAngle;
    public float maxAngle;
    public float angleChance;
    public float bottomMargin;
    public float topMargin;
    public float distanceBetweenExits;
    public float bottomY;
    public float topY;
    public float floorHeight;
    public Transform boxPrefab;
    public float rightMargin;

    CameraController camera;
    Vector2 prevLoc = Vector2.zero;
    float lastExitX;
    bool firstFloor = true;
    bool canChangeFloor;
    int currentFloor = 1;
    Floor prevFloor;

    public override void UpdateEntity(float dt)
    {
        // Waits until game.camera exists, then starts the first segment at the camera's left edge
        // at y 0.
        if (camera == null)
        {
            camera = game.camera;
            if (camera != null)
            {
                prevLoc = new Vector2(camera.GetBottomLeft().x, 0f);
                canChangeFloor = false;
            }
        }
        if (camera == null)
        {
            return;
        }
        Vector2 cameraTopRight = camera.GetTopRight();
        // Several segments can be made in one frame, as many as it takes to pass the right edge
        // plus margin.
        while (prevLoc.x < cameraTopRight.x + rightMargin)
        {
            GenerateFloor();
        }
    }

    float GetFloorY(int floor)
    {
        return bottomY + floorHeight * floor;
    }

    void GenerateFloor()
    {
        float length = game.rand.Range(minFloorLength, maxFloorLength);
        bool changeFloor = true;
        if (!game.rand.Roll(angleChance))
        {
            changeFloor = false;
        }
        if (!canChangeFloor)
        {
            changeFloor = false;
        }
        Vector2 from = prevLoc;
        if (changeFloor)
        {
            // currentFloor starts at 1 and alternates between 1 and 0. canChangeFloor starts
            // false, so the first segment is always level.
            currentFloor = 1 - currentFloor;
            canChangeFloor = false;
        }
        else
        {
            canChangeFloor = true;
        }
        Vector2 to = new Vector2(from.x + length, GetFloorY(currentFloor));
        SpawnBoxes(from.x, to.x);

        Debug.Log("Go from " + from + " to " + to + " on floor " + currentFloor + " with canChangeFLoor " + canChangeFloor + " and changeFloor " + changeFloor);
        Floor floor = InstantiateEntity(floorPrefab);
        floor.Init(from, to, changeFloor || currentFloor == 1, prevFloor);
        prevFloor = floor;

        if (lastExitX + distanceBetweenExits < from.x && !changeFloor)
        {
            floor.GenerateExitDoor();
            lastExitX = from.x;
        }
        else
        {
            // !firstFloor is false only for the very first segment.
            floor.GenerateNormalContent(!firstFloor);
        }

        firstFloor = false;

        prevLoc = to;
    }

    void SpawnBoxes(float minX, float maxX)
    {
        SpawnBox(minX, maxX, topY, 1f);
        SpawnBox(minX, maxX, bottomY, -1f);
    }

    void SpawnBox(float minX, float maxX, float y, float sign)
    {
        Transform box = Instantiate(boxPrefab);
        box.localScale = new Vector3(maxX - minX, box.localScale.y, box.localScale.z);
        // The sign puts the top box above topY and the bottom box below bottomY. With bottomY at
        // -3 and a box 2 high, its centre is at -4 and its top edge at -3.
        box.position = new Vector3(
            (minX + maxX) * .5f,
            y + sign * box.localScale.y * .5f,
            box.position.z);
    }

}
