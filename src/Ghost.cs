/*
 * Moves the ghost in viewport coordinates toward the mouse, or toward a point pushed by a
 * controller stick once the stick is used, and maps that position to world space each frame. While
 * the left mouse button or the controller's Action1 is held, it grabs the nearest furniture in
 * reach. It then steers that piece toward the pointer at a fixed speed and eases it upright. A
 * hover bob, shrunk while lifting, and a left-right flip follow the motion.
 */
using UnityEngine;
using InControl;

public class Ghost : UpdatableEntity
{
    public SingleUnityLayer furnitureLayer;
    public float acceleration;
    public float maxSpeed;
    public CustomTexture ghostTexture;
    public float liftSpeed;
    public float rotateSpeed;
    public float angularSpeedDeceleration;
    public Transform hoverContainer;
    public Transform flipContainer;
    public BodyPart bottlePrefab;

    CameraController camera;
    Vector2 targetScreenLoc;
    float speed;
    Vector2 screenLoc;

    bool lifting;
    Furniture liftTarget;
    InputDevice device;

    bool controllerUsed;
    Vector2 targetLiftLoc;

    ValueInterpolator hoverInterpolator;

    float bottleTimeLeft;

    public override void Create()
    {
        base.Create();
        camera = game.camera;
        targetScreenLoc = camera.camera.ScreenToViewportPoint(Input.mousePosition);
        targetLiftLoc = targetScreenLoc;
        screenLoc = new Vector2(.5f, .5f);
        ghostTexture.setColor(new Color(1f, 1f, 1f, .8f), "_Color");

        // A controller is used only when at least two devices are connected; otherwise device
        // stays null and only mouse input is read.
        if (InputManager.Devices.Count >= 2)
        {
            device = InputManager.Devices[ControllerData.ghostDevice];
        }

        float delta = .1f;
        float time = .5f;

        hoverInterpolator = new ValueInterpolator(-delta, true);
        hoverInterpolator.addTarget(delta, time, iTween.EaseType.easeInOutQuad);
        hoverInterpolator.addTarget(-delta, time, iTween.EaseType.easeInOutQuad);
    }

    Vector2 GetTargetScreenLoc()
    {
        if (!controllerUsed)
        {
            return camera.camera.ScreenToViewportPoint(Input.mousePosition);
        }
        else
        {
            // The target is three times the stick value away from the current position, clamped to
            // the screen. From (0.5, 0.5), a full right push gives (3.5, 0.5), which clamps to (1,
            // 0.5).
            Vector2 newPos = screenLoc + device.Direction.Value * 3f;
            newPos = new Vector2(Mathf.Clamp01(newPos.x), Mathf.Clamp01(newPos.y));
            return newPos;
        }
    }

    public override void UpdateEntity(float dt)
    {
        if (!controllerUsed)
        {
            targetScreenLoc = camera.camera.ScreenToViewportPoint(Input.mousePosition);
            targetLiftLoc = targetScreenLoc;
        }
        if (device != null)
        {
            // The first stick push past 0.2 switches to controller mode for good: mouse input is
            // ignored from then on, top speed drops to 30% and acceleration rises twentyfold.
            // After the switch this runs every frame, so a centred stick targets the current
            // position.
            if (device.Direction.Value.magnitude > .2f || controllerUsed)
            {
                Debug.Log("Device dir: " + device.Direction.Value.ToString("F5"));
                targetScreenLoc = screenLoc + device.Direction.Value * 3f;
                targetScreenLoc = new Vector2(Mathf.Clamp01(targetScreenLoc.x), Mathf.Clamp01(targetScreenLoc.y));
                targetLiftLoc = targetScreenLoc;
                if (!controllerUsed)
                {
                    controllerUsed = true;
                    maxSpeed *= .3f;
                    acceleration *= 20;
                    Debug.Log("Reduce maxSpeed to " + maxSpeed);
                }
            }
        }
        // While furniture is held, the ghost follows the furniture itself, so UpdateLifting reads
        // the pointer target separately through GetTargetScreenLoc.
        if (liftTarget != null)
        {
            targetScreenLoc = camera.camera.WorldToViewportPoint(liftTarget.GetLoc());
            targetLiftLoc = targetScreenLoc;
        }
        Vector2 delta = targetScreenLoc - screenLoc;
        float distance = delta.magnitude;
        // Speed grows by acceleration each frame while away from the target, is capped at
        // maxSpeed, and drops to 0 on arrival. MoveTowards never overshoots, and speeds are in
        // viewport units per second.
        if (distance > Mathf.Epsilon)
        {
            speed += acceleration * dt;
            if (speed > maxSpeed)
            {
                speed = maxSpeed;
            }
        }
        else
        {
            speed = 0;
        }
        screenLoc = Vector2.MoveTowards(screenLoc, targetScreenLoc, speed * dt);

        SetLoc(GetWorldLoc());

        float hoverOffset = hoverInterpolator.update(dt);
        if (lifting)
        {
            hoverOffset *= .1f;
        }
        hoverContainer.localPosition = new Vector3(0f, hoverOffset, 0f);
        // Flips only when moving above 30% of top speed and mostly sideways; moving right sets the
        // x scale to -1.
        if (speed > maxSpeed * .3f)
        {
            if (Mathf.Abs(delta.normalized.x) > .2f)
            {
                if (Mathf.Abs(delta.normalized.y) < .8f)
                {
                    float sign = Mathf.Sign(delta.x);
                    flipContainer.localScale = new Vector3(-sign, 1f, 1f);
                }
            }
        }

        UpdateLifting(dt);
    }

    void SpawnBottle()
    {
        BodyPart bottle = InstantiateEntity(bottlePrefab);
        bottle.Init(GetLoc(), Vector3.up);
    }

    Vector2 GetWorldLoc()
    {
        Vector2 loc = camera.camera.ViewportToWorldPoint(screenLoc);
        return loc;
    }

    void UpdateLifting(float dt)
    {
        // A grab happens only on a frame with no target. If nothing is in reach, the search
        // repeats every frame the button stays held.
        lifting = Input.GetMouseButton(0) || (device != null && device.Action1.IsPressed);

        if (lifting && liftTarget == null)
        {
            liftTarget = FindNewLiftTarget();
        }
        if (!lifting && liftTarget != null)
        {
            liftTarget.SetShaking(false);
            // On release only the linear velocity is cleared; angular velocity is left as it is.
            liftTarget.body.velocity = Vector2.zero;
            liftTarget = null;
        }
        if (liftTarget != null)
        {
            liftTarget.SetShaking(true);
            Vector2 targetWorldLoc = camera.camera.ViewportToWorldPoint(GetTargetScreenLoc());
            Vector2 currentWorldLoc = liftTarget.GetLoc();
            Vector2 worldDelta = targetWorldLoc - currentWorldLoc;
            // Velocity has the constant magnitude liftSpeed whatever the distance, and becomes
            // zero once the furniture sits exactly on the target.
            liftTarget.body.velocity = worldDelta.normalized * liftSpeed;
            liftTarget.body.angularVelocity = Mathf.MoveTowards(liftTarget.body.angularVelocity, 0f, angularSpeedDeceleration * dt);
            Vector3 localEuler = liftTarget.transform.localEulerAngles;
            localEuler.z = Mathf.MoveTowardsAngle(localEuler.z, 0f, rotateSpeed * dt);
            liftTarget.transform.localEulerAngles = localEuler;
        }
    }

    Furniture FindNewLiftTarget()
    {
        // Searches a 0.5-unit world radius around the ghost and picks the furniture closest in x
        // alone; returns null when none is found.
        Collider2D[] cols = Physics2D.OverlapCircleAll(GetWorldLoc(), .5f);
        Furniture closestFurniture = null;
        float closestDistance = float.MaxValue;
        for (int i = 0; i < cols.Length; i++)
        {
            Collider2D col = cols[i];
            Furniture furniture = GetEntity<Furniture>(col);
            if (furniture == null)
            {
                continue;
            }
            float dist = Mathf.Abs(furniture.GetLoc().x - GetLoc().x);
            if (dist < closestDistance)
            {
                closestDistance = dist;
                closestFurniture = furniture;
            }
        }
        return closestFurniture;
    }
}
