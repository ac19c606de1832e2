/*
 * One-shot lever used by looking at it and pressing a key: each frame it casts a ray from the
 * screen centre, tints itself yellow when hit and white otherwise, and on key press turns green,
 * flips gravity and opens the linked door. ResetLever lets it be used again.
 */
using UnityEngine;

public class Lever : MonoBehaviour
{
    public float interactDistance = 3f;
    public KeyCode interactKey = KeyCode.E;

    public GravityManager gravityManager;
    public GravityDoor linkedDoor;

    private bool activated = false;
    private Renderer rend;

    void Start()
    {
        rend = GetComponent<Renderer>();
    }

    void Update()
    {
        // Once activated, the tinting stops, so the green stays until ResetLever.
        if (activated) return;

        RaycastHit hit;
        // Only a hit on this object's own collider within interactDistance counts; a child's
        // collider does not.
        if (Physics.Raycast(Camera.main.ScreenPointToRay(new Vector3(Screen.width / 2, Screen.height / 2, 0)), out hit, interactDistance)
            && hit.collider.gameObject == gameObject)
        {
            if (rend != null)
                rend.material.color = Color.yellow;

            if (Input.GetKeyDown(interactKey))
            {
                Activate();
            }
        }
        else
        {
            if (rend != null)
                rend.material.color = Color.white;
        }
    }

    void Activate()
    {
        activated = true;
        if (rend != null)
            rend.material.color = Color.green;

        if (gravityManager != null)
            gravityManager.FlipGravity();

        if (linkedDoor != null)
            linkedDoor.SetOpen(true);
    }

    public void ResetLever()
    {
        activated = false;
        if (rend != null)
            rend.material.color = Color.white;
    }
}
