/*
 * Eases local Y between +height and -height after SetFlipped picks a sign; the sign is lerped each
 * frame, so local Y passes through zero during the switch.
 */
using UnityEngine;

public class CameraHeight : MonoBehaviour
{
    public float height = 0.8f;
    public float smoothSpeed = 5f;

    private float targetFlip = 1f;
    private float currentFlip = 1f;

    public void SetFlipped(bool flipped)
    {
        targetFlip = flipped ? -1f : 1f;
    }

    private void Update()
    {
        currentFlip = Mathf.Lerp(currentFlip, targetFlip, Time.deltaTime * smoothSpeed);

        Vector3 pos = transform.localPosition;
        pos.y = height * currentFlip;
        transform.localPosition = pos;
    }
}
