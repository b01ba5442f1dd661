/*
 * Holds one camera shake's state: whether it is running, its magnitude, duration, a timer and the
 * current offset. Init sets every field to false or zero.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

public struct tCameraShakeInfo
{
    public bool mShaking;
    public float mShakeMagnitude;
    public float mShakeDuration;
    public float mShakeTimer;
    public Vector3 mShakeOffset;

    public void Init()
    {
        mShaking = false;
        mShakeMagnitude = 0.0f;
        mShakeDuration = 0.0f;
        mShakeTimer = 0.0f;
        mShakeOffset = Vector3.Zero;
    }
}
