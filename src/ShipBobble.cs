/*
 * Rocks the object with two sine waves on the local X and Z axes. Both run faster and swing wider
 * as the linked ship's speed rises.
 */
using UnityEngine;

[AddComponentMenu("Exploration/Ship Bobble")]
public class ShipBobble : MonoBehaviour
{
    public ShipController control;

    Transform mTrans;
    Vector3 mOffset;
    Vector2 mTime;

    void Start()
    {
        mTrans = transform;
        // Random phases keep several bobbing objects from moving in step.
        mOffset.x = Random.Range(0f, 10f);
        mOffset.y = Random.Range(0f, 10f);
    }

    void Update()
    {
        // Without a controller, speed is 1, so swings reach 0.75 degrees on X and 1.5 on Z; a
        // controller speed of 1 doubles both and the rate.
        float speed = 1f + (control != null ? control.speed : 0f);
        float delta = Time.deltaTime * speed;

        // The two rates differ, so the combined motion takes a long time to repeat.
        mTime.x += delta * 0.7326f;
        mTime.y += delta * 1.2265f;

        Vector3 pos = new Vector3(Mathf.Sin(mOffset.x + mTime.x) * 0.75f * speed,
            0,
            Mathf.Sin(mOffset.y + mTime.y) * 1.5f * speed);
        mTrans.localRotation = Quaternion.Euler(pos);
    }
}
