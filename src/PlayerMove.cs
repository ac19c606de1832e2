/*
 * Moves a CharacterController across the plane perpendicular to upDirection and applies jump and
 * gravity along upDirection, storing that speed as velocity.y even when up is flipped.
 * GravityManager changes the up direction and zeroes that speed through SetUpDirection and
 * FlipGravity.
 */
using UnityEngine;

public class PlayerMove : MonoBehaviour
{
    public CharacterController controller;
    public float speed = 5f;
    public float gravity = -9.81f;
    public float jumpHeight = 1.5f;
    public float groundCheckDistance = 1.2f;

    private Vector3 velocity;
    private bool isGrounded;
    private Vector3 upDirection = Vector3.up;

    private void Update()
    {
        isGrounded = Physics.Raycast(
            transform.position + upDirection * 0.1f,
            -upDirection,
            groundCheckDistance
        );

        // Holds a small negative speed while grounded so the controller keeps pressing into the
        // floor.
        if (isGrounded && velocity.y < 0)
            velocity.y = -2f;

        float x = Input.GetAxis("Horizontal");
        float z = Input.GetAxis("Vertical");

        Vector3 forward = Vector3.ProjectOnPlane(transform.forward, upDirection).normalized;
        Vector3 right = Vector3.Cross(upDirection, forward).normalized;

        Vector3 move = right * x + forward * z;
        move *= speed;

        controller.Move(move * Time.deltaTime);

        if (Input.GetButtonDown("Jump") && isGrounded)
        {
            // Uses v = sqrt(2gh): with h 1.5 and gravity -9.81, this gives about 5.42.
            velocity.y = Mathf.Sqrt(jumpHeight * -2f * gravity);
        }

        velocity.y += gravity * Time.deltaTime;

        // Гравитация относительно нового направления
        controller.Move(upDirection * velocity.y * Time.deltaTime);
    }

    public void SetUpDirection(Vector3 newUp)
    {
        upDirection = newUp;
    }

    public void FlipGravity()
    {
        velocity.y = 0;
    }
}
