/// <summary>
/// Spins the object every frame at the per-axis degrees per second, scaled by frame time so the
/// speed does not depend on frame rate. The increment is composed onto either the local rotation or
/// the world rotation.
/// </summary>
public class RotationAnimation : UnityEngine.MonoBehaviour {
    public float zDegreesPerSecond = 30;
    public float xDegreesPerSecond = 0;
    public float yDegreesPerSecond = 0;
    public bool localSpace = false;
    
    void Update () {
        var dt = UnityEngine.Time.deltaTime;
        // With the defaults (z 30, x and y 0) and a 0.02 s frame, this is a 0.6 degree turn about
        // z.
        var rot = UnityEngine.Quaternion.Euler( xDegreesPerSecond * dt,
                                                yDegreesPerSecond * dt,
                                                zDegreesPerSecond * dt);

        if (localSpace) {
            transform.localRotation = transform.localRotation * rot;
        }
        else {
            transform.rotation = transform.rotation * rot;
        }
    }
}
