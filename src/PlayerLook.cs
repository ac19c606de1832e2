/*
 * Applies mouse look. Vertical input accumulates into a pitch clamped to ±89 degrees, and
 * horizontal input yaws the player body. Both are scaled by a smoothed factor that follows the
 * camera's roll, so pitch and yaw reverse as the camera turns upside down.
 */
using UnityEngine;

public class PlayerLook : MonoBehaviour
{
    public Transform cameraTransform;
    public float mouseSensitivity = 100f;

    private float xRotation = 0f;
    private float smoothedFlip = 1f;

    private void Start()
    {
        Cursor.lockState = CursorLockMode.Locked;
    }

    private void Update()
    {
        float mouseX = Input.GetAxis("Mouse X") * mouseSensitivity * Time.deltaTime;
        float mouseY = Input.GetAxis("Mouse Y") * mouseSensitivity * Time.deltaTime;

        xRotation -= mouseY;
        xRotation = Mathf.Clamp(xRotation, -89f, 89f);
        // Узнаем перевернутость камеры
        float zRot = cameraTransform.localEulerAngles.z;
        float angle = Mathf.DeltaAngle(0, zRot);
        // A roll of 90 gives t = 0.5 and a target factor of 0; a roll of 180 gives t = 1 and a
        // factor of -1.
        float t = Mathf.InverseLerp(0, 180, Mathf.Abs(angle));

        // при 0     =  1
        // при 180   =  -1
        float targetFlip = Mathf.Lerp(1f, -1f, t);

        // Плавность
        smoothedFlip = Mathf.Lerp(smoothedFlip, targetFlip, Time.deltaTime * 5f);

        // Применяем flip
        float finalRotationX = xRotation * smoothedFlip;
        // Keeps the current roll in zRot so CameraFlip's rotation is not overwritten.
        cameraTransform.localRotation = Quaternion.Euler(finalRotationX, 0f, zRot);

        // Поворот игрока
        transform.Rotate(Vector3.up * mouseX * smoothedFlip);
    }
}
