/*
 * Rotates its object around the planet on the world up axis. When the spawner's NormalControls()
 * is false, the input is device tilt and the horizontal axis; otherwise it is dragging around the
 * planet's screen position. The object tagged "Respawn" measures the drag angle itself and stores
 * it in touchRotation, and every other object reads that value from the spawner's component and
 * applies the same turn. Start must run before updateInputMovement, because it caches the planet's
 * screen position.
 */
using System;
using UnityEngine;

[Serializable]
public class InputMovementScript : MonoBehaviour
{
    private Transform planet;

    private Vector3 planetScreenPosition;

    private Camera mainCamera;

    private GameObject spawner;

    private float rotationSpeed;

    private float tiltMultiplier;

    private Vector3 currentTouchPosition;

    private float touchRotation;

    public InputMovementScript()
    {
        rotationSpeed = 140f;
        tiltMultiplier = 4f;
    }

    public virtual void Start()
    {
        planet = GameObject.FindWithTag("Planet").transform;
        mainCamera = (Camera)GameObject.FindWithTag("MainCamera").GetComponent(typeof(Camera));
        planetScreenPosition = mainCamera.WorldToScreenPoint(planet.position);
        // The z value is zeroed so drag vectors lie in the screen plane, and the angle and cross
        // product below measure only on-screen rotation.
        planetScreenPosition.z = 0;
    }

    public virtual void Awake()
    {
        spawner = GameObject.FindWithTag("Respawn");
    }

    public virtual void Update()
    {
    }

    public virtual void updateInputMovement()
    {
        if (!((JunkSpawnerScript)spawner.GetComponent(typeof(JunkSpawnerScript))).NormalControls())
        {
            float tilt = Input.acceleration.x;
            // Tilt within ±0.1 is ignored as a dead zone. Beyond that it is clamped to ±0.5, so
            // the fastest tilt turn is 0.5 × 140 × 4 = 280 degrees per second.
            if (tilt < -0.1f || tilt > 0.1f)
            {
                if (tilt > 0.5f)
                    tilt = 0.5f;
                else if (tilt < -0.5f)
                    tilt = -0.5f;
                transform.RotateAround(planet.position, Vector3.up,
                    tilt * rotationSpeed * Time.deltaTime * tiltMultiplier);
            }
            float horizontal = Input.GetAxis("Horizontal");
            if (horizontal != 0)
                transform.RotateAround(planet.position, Vector3.up,
                    horizontal * rotationSpeed * Time.deltaTime);
        }
        else if (gameObject.tag == "Respawn")
        {
            // A press or touch start records the anchor vector from the planet centre, and the
            // first drag step is measured against it.
            if (Input.GetMouseButtonDown(0))
                currentTouchPosition = Input.mousePosition - planetScreenPosition;
            else if (Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Began)
                currentTouchPosition = (Vector3)Input.GetTouch(0).position - planetScreenPosition;

            // With no held button and no moving touch, touchRotation falls to 0, so objects that
            // read it stop turning.
            if (Input.GetMouseButton(0) ||
                (Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Moved))
            {
                if (Input.touchCount > 0)
                    transform.RotateAround(planet.position, Vector3.up,
                        GetAngleOfChange(Input.GetTouch(0).position));
                else
                    transform.RotateAround(planet.position, Vector3.up,
                        GetAngleOfChange(Input.mousePosition));
            }
            else
                touchRotation = 0;
        }
        else
        {
            // Follower objects apply whatever angle the spawner's instance last stored.
            touchRotation = ((InputMovementScript)spawner.GetComponent(typeof(InputMovementScript)))
                .GetTouchRotation();
            if (touchRotation != 0)
                transform.RotateAround(planet.position, Vector3.up, touchRotation);
        }
    }

    public virtual float GetAngleOfChange(Vector3 screenPos)
    {
        // The angle between the previous and the current vector from the planet's screen centre is
        // the angle swept since the last call. A jump above 40 degrees counts as 0, and a positive
        // cross-product z (a counter-clockwise move on screen) makes the angle negative.
        screenPos -= planetScreenPosition;
        touchRotation = Vector3.Angle(currentTouchPosition, screenPos);
        if (touchRotation > 40)
            touchRotation = 0;
        if (Vector3.Cross(currentTouchPosition, screenPos).z > 0)
            touchRotation = -touchRotation;
        // The current vector becomes the new anchor, so each call measures only the movement since
        // the previous one.
        currentTouchPosition = screenPos;
        return touchRotation;
    }

    public virtual float GetTouchRotation()
    {
        return touchRotation;
    }
}
