using UnityEngine;

public class GravityPortal : MonoBehaviour
{
    public GravityManager gravityManager;
    public float cooldown = 1.0f;

    public bool oneTimeUse = false;   // те порталы которые чтобы в одну сторону
    /// <summary>
    /// Starts 10 s in the past so the first entry is never blocked by the cooldown.
    /// </summary>
    private float lastUse = -10f;
    private bool used = false;

    private void OnTriggerEnter(Collider other)
    {
        if (!other.CompareTag("Player"))
            return;

        // Если портал одноразовый и уже использован - тупо выходим
        if (oneTimeUse && used)
            return;

        // Если кулдаун не прошел - выходим
        if (Time.time - lastUse < cooldown)
            return;

        lastUse = Time.time;
        // Set on every trigger but only checked when oneTimeUse is true; ResetPortal clears it.
        used = true;

        if (gravityManager != null)
            gravityManager.FlipGravity();

        Debug.Log("Портал сработал. OneTime: " + oneTimeUse);
    }

    public void ResetPortal()
    {
        used = false;
    }
}
