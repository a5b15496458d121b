/// <summary>
/// Scrolls the main texture of the renderer's own material instance by scrollSpeed UV units per
/// second, and destroys that instance when the component is destroyed.
/// </summary>
public class UVScroller : UnityEngine.MonoBehaviour {
    public UnityEngine.Vector2 scrollSpeed;
    UnityEngine.Vector2 scrollOffset;
    private UnityEngine.Material material;

    void Start() {
        material = GetComponent<UnityEngine.MeshRenderer>().material;
    }

	void Update () {
        scrollOffset += scrollSpeed * UnityEngine.Time.deltaTime;
        material.SetTextureOffset("_MainTex", scrollOffset);
	}

    void OnDestroy() {
        Destroy(material);
    }
}
