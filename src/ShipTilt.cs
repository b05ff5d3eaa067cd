using UnityEngine;

/// <summary>
/// Tilts the attached object based on the input of the ship controller.
/// </summary>

[AddComponentMenu("Exploration/Ship Tilt")]
public class ShipTilt : MonoBehaviour
{
    public ShipController control;
    Transform mTrans;
    public float degrees = 12.0f;

    void Start()
    {
        mTrans = transform;
    }

    void Update()
    {
        if (control != null)
            mTrans.localRotation = Quaternion.Euler(0.0f, 0.0f, control.steering * degrees);
    }
}
