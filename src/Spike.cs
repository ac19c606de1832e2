/*
 * Sends a Player-tagged object that enters this trigger back to its checkpoint at once, through
 * its PlayerRespawn component.
 */
using UnityEngine;

public class Spike : MonoBehaviour
{
    public float respawnDelay = 0.5f;

    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            PlayerRespawn playerRespawn = other.GetComponent<PlayerRespawn>();

            if (playerRespawn != null)
            {
                playerRespawn.RespawnPlayer();
            }
        }
    }
}
