/*
 * Replaces built-in gravity with a manual pull. Start turns off the Rigidbody's gravity, and each
 * physics step adds an acceleration along a direction chosen by gravityType. AlwaysDown and
 * AlwaysUp are fixed, while Normal follows GravityManager's flipped state and falls down when no
 * manager exists.
 */
using UnityEngine;

public enum CubeGravityType
{
    AlwaysDown,  
    AlwaysUp,    
    Normal    
}

[RequireComponent(typeof(Rigidbody))]
public class GravityCube : MonoBehaviour
{
    public CubeGravityType gravityType;
    public float gravityForce = 9.81f;

    private Rigidbody rb;

    private void Start()
    {
        rb = GetComponent<Rigidbody>();
        rb.useGravity = false;
    }

    private void FixedUpdate()
    {
        Vector3 dir;

        switch (gravityType)
        {
            case CubeGravityType.AlwaysDown:
                dir = Vector3.down;
                break;

            case CubeGravityType.AlwaysUp:
                dir = Vector3.up;
                break;

            default:
                GravityManager gm = FindObjectOfType<GravityManager>();
                if (gm != null && gm.GetFlipped())
                    dir = Vector3.up;
                else
                    dir = Vector3.down;

                // Logs on frames divisible by 60, though FixedUpdate can run more or less than
                // once per frame.
                if (Time.frameCount % 60 == 0)
                    Debug.Log("Normal cube | gm=" + (gm != null) + " | flipped=" + (gm != null ? gm.GetFlipped() : false) + " | dir=" + dir);
                break;
        }

        rb.AddForce(dir * gravityForce, ForceMode.Acceleration);
    }
}
