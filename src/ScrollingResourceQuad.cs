using UnityEngine;

[RequireComponent(typeof(Renderer))]
public class ScrollingResourceQuad: MonoBehaviour
{
  // Scroll speed of the uv
  public Vector2 scrollSpeed;

  // handle to the material
  Material material;

  // accumulated offset
  Vector2 scrollOffset;
  		
  // cache the material handle
  void Start()
  {
    Renderer myRenderer = GetComponent<Renderer>();
    // Shared material: every renderer using it scrolls together.
    material = myRenderer.sharedMaterial;
  }
  
  // scroll material using the speed multiplied by time
  void Update()
  {
    // At speed (0.5, 0), two seconds add (1, 0) to the offset.
    scrollOffset += (scrollSpeed * Time.deltaTime);
    material.SetTextureOffset("_MainTex", scrollOffset);
  }
}
