/*
 * Lets the player aim at a PickupCube within pickupDistance, highlight it, grab it with E, carry
 * it in front of the camera and drop it with E again. While a cube is held, Update only checks for
 * release, and FixedUpdate steers the cube by setting its velocity toward the hold point. Every
 * frame, any unheld cube more than maxDistanceFromStart from its start is sent back.
 */
using UnityEngine;

public class PlayerPickup : MonoBehaviour
{
    public Transform cameraTransform;
    public float pickupDistance = 3f;
    public float holdDistance = 1.5f;
    public float holdForce = 15f;
    public float maxDistanceFromStart = 50f;

    private KeyCode interactKey = KeyCode.E;

    private PickupCube heldCube;
    private Rigidbody heldRb;
    private Collider heldCollider;

    private PickupCube highlightedCube;

    private void Update()
    {
        CheckAllCubesForRespawn();

        if (heldCube != null)
        {
            if (Input.GetKeyDown(interactKey))
                Release();
            return;
        }

        Ray ray = new Ray(cameraTransform.position, cameraTransform.forward);
        RaycastHit hit;

        PickupCube cube = null;

        if (Physics.Raycast(ray, out hit, pickupDistance))
        {
            cube = hit.collider.GetComponent<PickupCube>();

            // Also accepts hits on a cube's child colliders.
            if (cube == null)
                cube = hit.collider.GetComponentInParent<PickupCube>();
        }

        // The highlight changes only when the aimed cube changes, turning the old one off first.
        if (cube != highlightedCube)
        {
            if (highlightedCube != null)
                highlightedCube.SetHighlight(false);

            highlightedCube = cube;

            if (highlightedCube != null)
                highlightedCube.SetHighlight(true);
        }

        if (Input.GetKeyDown(interactKey))
        {
            if (cube != null)
            {
                heldCube = cube;
                heldRb = cube.GetComponent<Rigidbody>();
                heldCollider = cube.GetComponent<Collider>();

                if (heldRb != null)
                    heldRb.useGravity = false;

                // Disabling the collider and the GravityCube script stops the held cube from
                // colliding and from being pulled by its own gravity.
                if (heldCollider != null)
                    heldCollider.enabled = false;

                GravityCube gc = cube.GetComponent<GravityCube>();
                if (gc != null)
                    gc.enabled = false;
            }
        }
    }

    private void FixedUpdate()
    {
        if (heldCube == null || heldRb == null)
            return;

        Vector3 target = cameraTransform.position + cameraTransform.forward * holdDistance;
        Vector3 dir = target - heldRb.position;
        // Velocity is proportional to the remaining offset: 0.2 units short at holdForce 15 gives
        // 3 units per second, easing the cube into place.
        heldRb.linearVelocity = dir * holdForce;
    }

    private void CheckAllCubesForRespawn()
    {
        PickupCube[] allCubes = FindObjectsOfType<PickupCube>();

        foreach (PickupCube cube in allCubes)
        {
            if (cube == heldCube)
                continue;

            if (cube.IsTooFarFromStart(maxDistanceFromStart))
            {
                cube.Respawn();
            }
        }
    }

    private void Release()
    {
        if (heldCollider != null)
            heldCollider.enabled = true;

        if (heldCube != null)
        {
            GravityCube gc = heldCube.GetComponent<GravityCube>();
            // Cubes with GravityCube keep useGravity off because the script supplies their
            // gravity; other cubes get Unity's gravity back.
            if (gc != null)
                gc.enabled = true;
            else if (heldRb != null)
                heldRb.useGravity = true;
        }

        heldCube = null;
        heldRb = null;
        heldCollider = null;
    }
}
