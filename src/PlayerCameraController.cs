/*
 * Turns a mouse delta into body yaw and clamped camera pitch: at sensitivity 0.5 a vertical delta
 * of 10 takes 5 degrees off the pitch, which stays within plus or minus xClamp.
 */
using UnityEngine;

public class PlayerCameraController : MonoBehaviour
{
    public Transform playerCamera;
    public float sensitivity = 0.5f;
    public float xClamp = 85f;

    private float xRotation;

    public void ReceiveInput(Vector2 mouseInput)
    {
        transform.Rotate(0f, mouseInput.x * sensitivity, 0f);
        xRotation = Mathf.Clamp(xRotation - (mouseInput.y * sensitivity), -xClamp, xClamp);
        playerCamera.localRotation = Quaternion.Euler(xRotation, 0f, 0f);
    }
}
