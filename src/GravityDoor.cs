/*
 * Slides the door between its starting position and that position plus openOffset. SetOpen only
 * changes the target, and Update lerps a fraction of the remaining gap each frame, so the motion
 * slows near the end.
 */
using UnityEngine;

public class GravityDoor : MonoBehaviour
{
    public Vector3 openOffset = new Vector3(0, 3, 0);
    public float speed = 3f;

    private Vector3 closedPos;
    private Vector3 openPos;
    private bool isOpen;

    private void Start()
    {
        closedPos = transform.position;
        openPos = closedPos + openOffset;
    }

    public void SetOpen(bool open)
    {
        isOpen = open;
    }

    public bool IsOpen()
    {
        return isOpen;
    }

    private void Update()
    {
        Vector3 targetPos = isOpen ? openPos : closedPos;

        transform.position = Vector3.Lerp(transform.position, targetPos, Time.deltaTime * speed);
    }
}
