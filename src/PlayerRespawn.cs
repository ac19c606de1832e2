/*
 * Teleports the player to the checkpoint position, restores its gravity orientation, and resets
 * cubes, levers and the saved door.
 */
using UnityEngine;

public class PlayerRespawn : MonoBehaviour
{
    private CharacterController controller;

    private void Start()
    {
        controller = GetComponent<CharacterController>();
    }

    public void RespawnPlayer()
    {
        if (controller != null)
        {
            // The controller is disabled while the transform is moved directly, since an active
            // CharacterController can override a new position.
            controller.enabled = false;
        }

        transform.position = Checkpoint.GetRespawnPosition();

        if (controller != null)
        {
            controller.enabled = true;
        }

        GravityManager gm = FindObjectOfType<GravityManager>();
        // SetFlipped does nothing if the orientation already matches.
        if (gm != null)
            gm.SetFlipped(Checkpoint.GetRespawnFlipped());

        ResetWorld();
    }

    private void ResetWorld()
    {
        PickupCube[] cubes = FindObjectsOfType<PickupCube>();
        foreach (PickupCube cube in cubes)
        {
            cube.Respawn();
        }

        Lever[] levers = FindObjectsOfType<Lever>();
        foreach (Lever lever in levers)
        {
            lever.ResetLever();
        }

        Checkpoint.RestoreDoor();
    }
}
