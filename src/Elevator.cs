/*
 * Moves an elevator platform one floor at a time between the Transforms in floorPositions, leaving
 * only after someone has been aboard long enough. Trigger callbacks count persons inside,
 * UpdateEntity counts down while anyone is aboard and calls StartMoving, and motion then runs by
 * velocity until the floor height is passed and the platform snaps to it. Index +1 is paired with
 * upward velocity, so floorPositions is expected from bottom to top.
 */
using UnityEngine;

public class Elevator : Room
{
	public override void Create()
	{
		base.Create();
		this.currentFloor = this.initialFloor;
		base.SetLoc(new Vector2(this.GetLoc().x, this.GetFloorY(this.initialFloor)));
		// Starting in the upper half heads down first; with 4 floors and initialFloor 2, 2 >= 2
		// gives -1.
		this.moveDir = ((this.initialFloor >= this.floorPositions.Length / 2) ? -1 : 1);
		this.timeUntilDeparture = this.departureWaitTime;
	}

	public override void UpdateEntity(float dt)
	{
		if (this.moving)
		{
			this.body.velocity = new Vector2(0f, this.moveDir * this.GetElevatorSpeed());
			float floorY = this.GetFloorY(this.targetFloor);
			// Arrival is detected once the platform passes the floor height in its direction of
			// travel, then it is snapped back onto that height.
			if ((this.moveDir == 1 && this.GetLoc().y > floorY) || (this.moveDir == -1 && this.GetLoc().y < floorY))
			{
				this.moving = false;
				this.currentFloor = this.targetFloor;
				// After arriving the wait is five times longer, until everyone leaves and the exit
				// handler restores the normal wait.
				this.timeUntilDeparture = this.departureWaitTime * 5f;
				this.body.velocity = Vector2.zero;
				base.SetLoc(new Vector2(this.GetLoc().x, floorY));
			}
		}
		if (this.nPersonsInElevator > 0 && !this.moving)
		{
			// An empty elevator never departs on its own; StartMoving can still be called
			// directly.
			this.timeUntilDeparture -= dt;
			if (this.timeUntilDeparture <= 0f)
			{
				this.StartMoving();
			}
		}
	}

	public void OnTriggerEnter2D(Collider2D collider)
	{
		Person person = base.GetEntity<Person>(collider);
		if (person != null)
		{
			this.nPersonsInElevator++;
		}
	}

	public void OnTriggerExit2D(Collider2D collider)
	{
		Person person = base.GetEntity<Person>(collider);
		if (person != null)
		{
			this.nPersonsInElevator--;
			if (this.nPersonsInElevator == 0)
			{
				this.timeUntilDeparture = this.departureWaitTime;
			}
		}
	}

	public void StartMoving()
	{
		if (this.moving)
		{
			return;
		}
		int toIndex = this.currentFloor + this.moveDir;
		// At either end the direction reverses; with 3 floors, current 2 and moveDir 1, index 3 is
		// out of range so the target becomes 1.
		if (toIndex < 0 || toIndex >= this.floorPositions.Length)
		{
			this.moveDir = -this.moveDir;
			toIndex = this.currentFloor + this.moveDir;
		}
		this.targetFloor = toIndex;
		this.moving = true;
	}

	private float GetFloorY(int floor)
	{
		return this.floorPositions[floor].position.y;
	}

	private float GetElevatorSpeed()
	{
		if (!this.moving)
		{
			return 0f;
		}
		float progress = Mathf.InverseLerp(this.GetFloorY(this.currentFloor), this.GetFloorY(this.targetFloor), this.GetLoc().y);
		float easeFraction = 0.2f;
		float minSpeedFraction = 0.1f;
		if (progress < easeFraction)
		{
			// Speed ramps from 10% to full over the first 20% of the trip and back down over the
			// last 20%; with max 5 and progress 0.1 it is Lerp(0.5, 5, 0.5) = 2.75. At progress 0
			// it is still 10%, so the platform can leave the floor.
			return Mathf.Lerp(this.maxElevatorSpeed * minSpeedFraction, this.maxElevatorSpeed, Mathf.InverseLerp(0f, easeFraction, progress));
		}
		if (progress > 1f - easeFraction)
		{
			return Mathf.Lerp(this.maxElevatorSpeed, this.maxElevatorSpeed * minSpeedFraction, Mathf.InverseLerp(1f - easeFraction, 1f, progress));
		}
		return this.maxElevatorSpeed;
	}

	public Transform[] floorPositions;

	public int initialFloor;

	private int targetFloor;

	public float departureWaitTime;

	public float maxElevatorSpeed;

	private int currentFloor;

	private int moveDir;

	private bool moving;

	private int nPersonsInElevator;

	private float timeUntilDeparture;
}
