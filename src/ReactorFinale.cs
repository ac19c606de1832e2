/*
 * Plays the ending sequence once. It starts the reactor sound and colour change, switches to the
 * second camera, fades to black with repeated explosion sounds, then shows the third camera with
 * wake-up music while a thank-you text fades in and the screen fades back. Start puts the cameras,
 * overlay and text in their opening state, and PlayFinale blocks a second start.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using TMPro;

public class ReactorFinale : MonoBehaviour
{
    [Header("Меши реактора")]
    public Renderer[] reactorMeshes;
    public Color successColor = Color.green;

    [Header("Камеры")]
    public Camera camera1;
    public Camera camera2;
    public Camera camera3; // Камера 3 — пробуждение

    [Header("Fade")]
    public Image fadeImage;
    public float fadeDuration = 1f;
    public float blackScreenDuration = 10f;

    [Header("Звуки")]
    public AudioSource audioSource;
    public AudioClip reactorSound;
    public AudioClip explosionSound;
    public AudioClip wakeUpMusic; // Музыка пробуждения

    public int explosionRepeatCount = 20;
    public float explosionRepeatDelay = 0.5f;

    [Header("Финальная надпись")]
    public TMP_Text thanksText;
    public float thanksTextFadeTime = 2f;

    [Header("Тайминги")]
    public float camera2Delay = 0.5f;
    public float explosionDelay = 2f;
    public float wakeUpDelay = 3f;

    private bool played;

    private void Start()
    {
        if (camera1 != null)
            camera1.enabled = true;
        if (camera2 != null)
            camera2.enabled = false;
        if (camera3 != null)
            camera3.enabled = false;

        // The overlay and text start fully transparent so the fades run from alpha 0.
        if (fadeImage != null)
        {
            Color c = fadeImage.color;
            c.a = 0f;
            fadeImage.color = c;
        }

        if (thanksText != null)
        {
            Color c = thanksText.color;
            c.a = 0f;
            thanksText.color = c;
        }
    }

    public void PlayFinale()
    {
        if (played)
            return;
        // Setting played before starting the coroutine makes any later call do nothing.
        played = true;
        StartCoroutine(FinaleSequence());
    }

    private IEnumerator FinaleSequence()
    {
        if (audioSource != null && reactorSound != null)
        {
            audioSource.clip = reactorSound;
            audioSource.loop = true;
            audioSource.Play();
        }

        // Each renderer's material is instanced on access, so only these meshes change colour.
        foreach (Renderer r in reactorMeshes)
        {
            if (r != null)
                r.material.color = successColor;
        }

        yield return new WaitForSeconds(camera2Delay);

        if (camera1 != null)
            camera1.enabled = false;
        if (camera2 != null)
            camera2.enabled = true;

        yield return new WaitForSeconds(explosionDelay);

        if (audioSource != null)
            audioSource.Stop();

        // Waits for the fade to finish before starting the explosions, which then run alongside
        // the black-screen wait.
        yield return StartCoroutine(FadeToBlack());

        StartCoroutine(PlayExplosionSound());

        // With the defaults, 20 explosions every 0.5 seconds span 10 seconds, matching
        // blackScreenDuration, so the loop ends about when this wait does.
        yield return new WaitForSeconds(blackScreenDuration);

        if (audioSource != null)
            audioSource.Stop();

        yield return new WaitForSeconds(wakeUpDelay);

        if (camera2 != null)
            camera2.enabled = false;
        if (camera3 != null)
            camera3.enabled = true;

        if (audioSource != null && wakeUpMusic != null)
        {
            audioSource.clip = wakeUpMusic;
            audioSource.loop = false;
            audioSource.Play();
        }

        // The text fade runs alongside the screen fade, so the text appears while the overlay
        // clears.
        StartCoroutine(FadeInThanksText());

        yield return StartCoroutine(FadeFromBlack());
    }

    private IEnumerator PlayExplosionSound()
    {
        for (int i = 0; i < explosionRepeatCount; i++)
        {
            if (audioSource != null && explosionSound != null)
            {
                audioSource.PlayOneShot(explosionSound);
            }

            yield return new WaitForSeconds(explosionRepeatDelay);
        }
    }

    private IEnumerator FadeToBlack()
    {
        if (fadeImage == null)
            yield break;

        float t = 0f;

        // t grows by the share of fadeDuration each frame takes: at 60 fps and 1 second, about
        // 0.017 per frame, so it takes about 60 frames. Clamp01 stops the last step from
        // overshooting 1, and a fadeDuration of 0 makes alpha jump to 1 in one frame.
        while (t < 1f)
        {
            t += Time.deltaTime / fadeDuration;

            Color c = fadeImage.color;
            c.a = Mathf.Clamp01(t);
            fadeImage.color = c;

            yield return null;
        }
    }

    private IEnumerator FadeFromBlack()
    {
        if (fadeImage == null)
            yield break;

        float t = 1f;

        // Mirrors FadeToBlack, counting t down from 1 to 0.
        while (t > 0f)
        {
            t -= Time.deltaTime / fadeDuration;

            Color c = fadeImage.color;
            c.a = Mathf.Clamp01(t);
            fadeImage.color = c;

            yield return null;
        }
    }

    private IEnumerator FadeInThanksText()
    {
        if (thanksText == null)
            yield break;

        float t = 0f;

        while (t < 1f)
        {
            t += Time.deltaTime / thanksTextFadeTime;

            Color c = thanksText.color;
            c.a = Mathf.Clamp01(t);
            thanksText.color = c;

            yield return null;
        }
    }
}
