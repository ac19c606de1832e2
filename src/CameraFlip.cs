/*
 * Rolls its object about local Z between 0 and 180 degrees each time Flip is called, easing toward
 * the target in Update and snapping to it once within one degree.
 */
using UnityEngine;

public class CameraFlip : MonoBehaviour
{
    public float flipSpeed = 3f;
    private float targetZ;
    private bool isFlipping;

    public void Flip()
    {
        targetZ = targetZ == 0 ? 180f : 0f;
        isFlipping = true;
    }

    private void Update()
    {
        if (!isFlipping)
            return;

        Vector3 euler = transform.localEulerAngles;
        float currentZ = euler.z;

        // Maps angles above 180 into the negative range, so 270 becomes -90, before easing.
        if (currentZ > 180) currentZ -= 360;

        float newZ = Mathf.LerpAngle(currentZ, targetZ, Time.deltaTime * flipSpeed);

        transform.localEulerAngles = new Vector3(euler.x, euler.y, newZ);

        if (Mathf.Abs(Mathf.DeltaAngle(newZ, targetZ)) < 1f)
        {
            transform.localEulerAngles = new Vector3(euler.x, euler.y, targetZ);
            isFlipping = false;
        }
    }
}
