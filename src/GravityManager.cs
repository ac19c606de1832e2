/*
 * Holds the single flipped-gravity flag and pushes each change to player movement, camera roll and
 * camera height. SetFlipped ignores calls that would not change the flag, so repeating a state
 * never toggles the camera twice.
 */
using UnityEngine;

public class GravityManager : MonoBehaviour
{
    public PlayerMove playerMove;
    public CameraFlip cameraFlip;
    public CameraHeight cameraHeight;

    private bool isFlipped = false;

    public void FlipGravity()
    {
        SetFlipped(!isFlipped);
    }

    public void SetFlipped(bool flipped)
    {
        if (isFlipped == flipped)
            return;

        isFlipped = flipped;

        playerMove.SetUpDirection(isFlipped ? Vector3.down : Vector3.up);
        playerMove.FlipGravity();

        if (cameraFlip != null)
            cameraFlip.Flip();

        if (cameraHeight != null)
            cameraHeight.SetFlipped(isFlipped);
    }

    public bool GetFlipped()
    {
        return isFlipped;
    }
}
