/*
 * Ends the level from a button the player looks at. Each frame, a ray from the main camera within
 * interactDistance tints the button while the ray hits it. Pressing the key then turns the button
 * green and starts the finale once.
 */
using UnityEngine;
using UnityEngine.UI;

public class ReactorButton : MonoBehaviour
{
    [Header("Ссылки")]
    public ReactorFinale finale;

    [Header("Взаимодействие")]
    public float interactDistance = 3f;
    public KeyCode interactKey = KeyCode.E;

    [Header("Подсветка кнопки")]
    public Color highlightColor = Color.yellow;

    private Renderer rend;
    private Color originalColor;
    private bool activated;

    private void Start()
    {
        rend = GetComponent<Renderer>();

        if (rend != null)
            originalColor = rend.material.color;
    }

    private void Update()
    {
        // After activation, Update stops so the hover logic never overwrites the green colour.
        if (activated)
            return;

        Ray ray = new Ray(Camera.main.transform.position, Camera.main.transform.forward);
        RaycastHit hit;

        // The hit must be this exact object; a child collider does not count.
        if (Physics.Raycast(ray, out hit, interactDistance) &&
            hit.collider.gameObject == gameObject)
        {
            if (rend != null)
                rend.material.color = highlightColor;

            if (Input.GetKeyDown(interactKey))
            {
                activated = true;

                if (rend != null)
                    rend.material.color = Color.green;

                if (finale != null)
                    finale.PlayFinale();
            }
        }
        else
        {
            if (rend != null)
                rend.material.color = originalColor;
        }
    }
}
