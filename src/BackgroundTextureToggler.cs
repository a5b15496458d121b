using UnityEngine;

/// <summary>
/// One textured band of the level's backdrop (the ground or the wall).
/// </summary>
public class BackgroundTextureToggler : MonoBehaviour
{
    [SerializeField]
    private Renderer quad;

    [SerializeField]
    private UIElement element;

    /// <summary>
    /// Shows the texture, repeated every repeatSize units, on a band height units high.
    /// </summary>
    public void ApplyTexture(Texture texture, float repeatSize, float height)
    {
        quad.material.SetTexture("_MainTex", texture);
        quad.material.SetFloat("_RepeatSize", repeatSize);
        element.SetSizeAndDoLayout(new Vector2(element.Size.x, height));
    }
}
