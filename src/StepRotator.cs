public class StepRotator : UnityEngine.MonoBehaviour {
    public float speed = 180;
    public int steps = 12;

    private float zrotate = 0;

	void Update () {
        zrotate += speed * UnityEngine.Time.deltaTime;

        var val = zrotate;
        // Zero or negative steps turn snapping off and rotate smoothly.
        if (steps > 0) {
            float quant = 360f / steps;
            // Snaps to the nearest multiple of 360/steps, so 12 steps gives 30-degree jumps.
            val = UnityEngine.Mathf.RoundToInt(val / quant) * quant;
        }
        transform.localRotation = UnityEngine.Quaternion.Euler(0, 0, val);
	}
}
