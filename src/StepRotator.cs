/// <summary>
/// Turns the object about z at speed degrees per second, snapping the shown angle to the nearest of
/// steps equal divisions; with 0 or fewer steps it turns smoothly.
/// </summary>
public class StepRotator : UnityEngine.MonoBehaviour {
    public float speed = 180;
    public int steps = 12;

    private float zrotate = 0;

	void Update () {
        zrotate += speed * UnityEngine.Time.deltaTime;

        var angle = zrotate;
        if (steps > 0) {
            float stepAngle = 360f / steps;
            // With 12 steps of 30 degrees, an accumulated 44 shows as 30 and 46 shows as 60.
            angle = UnityEngine.Mathf.RoundToInt(angle / stepAngle) * stepAngle;
        }
        transform.localRotation = UnityEngine.Quaternion.Euler(0, 0, angle);
	}
}
