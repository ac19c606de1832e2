/*
 * Keeps one shared respawn point, gravity orientation and saved door in static fields that every
 * Checkpoint instance overwrites. Start seeds them only while the stored position is still the
 * zero vector. A Player entering the trigger replaces them, closes doorToClose and records
 * doorToRestore's open state. PlayerRespawn reads the position and orientation back and calls
 * RestoreDoor.
 */
using UnityEngine;

public class Checkpoint : MonoBehaviour
{
    private static Vector3 respawnPosition;
    private static bool respawnFlipped;

    private static GravityDoor savedDoor;
    private static bool savedDoorState;

    public GravityDoor doorToClose;
    public GravityDoor doorToRestore;

    private void Start()
    {
        if (respawnPosition == Vector3.zero)
        {
            respawnPosition = transform.position;
            GravityManager gm = FindObjectOfType<GravityManager>();
            if (gm != null)
                respawnFlipped = gm.GetFlipped();
            SaveDoorState();
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        if (!other.CompareTag("Player"))
            return;

        respawnPosition = transform.position;

        GravityManager gm = FindObjectOfType<GravityManager>();
        if (gm != null)
            respawnFlipped = gm.GetFlipped();

        if (doorToClose != null)
            doorToClose.SetOpen(false);

        // Runs after doorToClose is closed, so if both fields name the same door, the saved state
        // is closed.
        SaveDoorState();

        Debug.Log("Чекпоинт активирован");
    }

    private void SaveDoorState()
    {
        if (doorToRestore != null)
        {
            savedDoor = doorToRestore;
            savedDoorState = doorToRestore.IsOpen();
        }
    }

    public static Vector3 GetRespawnPosition()
    {
        return respawnPosition;
    }

    public static bool GetRespawnFlipped()
    {
        return respawnFlipped;
    }

    public static void RestoreDoor()
    {
        if (savedDoor != null)
            savedDoor.SetOpen(savedDoorState);
    }
}
