using UnityEngine;

/// <summary>
/// Drives the ship from the joystick. ShipBobble and ShipTilt read speed and steering.
/// </summary>
public class ShipController : MonoBehaviour
{
    // 0 to 1, and -1 (left) to 1 (right).
    public float speed;
    public float steering;

    public float maxSpeed = 10f;
    public float turnRate = 45f;

    void Update()
    {
        speed = Mathf.Clamp01(Input.GetAxis("Vertical"));
        steering = Mathf.Clamp(Input.GetAxis("Horizontal"), -1f, 1f);

        transform.rotation = transform.rotation * Quaternion.Euler(0f, steering * turnRate * Time.deltaTime, 0f);
        transform.position += transform.forward * (speed * maxSpeed * Time.deltaTime);
    }
}
