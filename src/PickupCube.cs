/*
 * Remembers a cube's starting pose and colour on Start so it can be highlighted, checked for
 * drifting too far, and put back. Respawn clears any Rigidbody velocity before moving the cube so
 * it carries no earlier momentum.
 */
using UnityEngine;

public class PickupCube : MonoBehaviour
{
    public Color highlightColor = Color.yellow;

    private Renderer rend;
    private Color originalColor;
    private Vector3 startPosition;
    private Quaternion startRotation;

    private void Start()
    {
        rend = GetComponent<Renderer>();
        // Reading material gives this renderer its own material instance, so highlighting tints
        // only this cube.
        if (rend != null)
            originalColor = rend.material.color;

        startPosition = transform.position;
        startRotation = transform.rotation;
    }

    public void SetHighlight(bool on)
    {
        if (rend == null)
            return;

        rend.material.color = on ? highlightColor : originalColor;
    }

    public bool IsTooFarFromStart(float maxDistance)
    {
        return Vector3.Distance(transform.position, startPosition) > maxDistance;
    }

    public void Respawn()
    {
        Rigidbody rb = GetComponent<Rigidbody>();

        if (rb != null)
        {
            rb.linearVelocity = Vector3.zero;
            rb.angularVelocity = Vector3.zero;
        }

        transform.position = startPosition;
        transform.rotation = startRotation;

        Debug.Log("Куб вернулся на старт: " + gameObject.name);
    }
}
