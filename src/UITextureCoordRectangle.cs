using UnityEngine;

// Editor helper that allows to pick a texture rectangle (via texture coords).
[ExecuteInEditMode, RequireComponent( typeof( UIWidget ) )]
public partial class UITextureCoordRectangle : MonoBehaviour
{
  private UIWidget widget;

  /// <summary>
  /// Start and end are fractions of the widget's own UV range; the defaults keep the whole texture.
  /// </summary>
  [SerializeField]
  private Vector2 startCoord = new Vector2( 0f, 0f );
  [SerializeField]
  private Vector2 endCoord = new Vector2( 1f, 1f );

  private void Start()
  {
    widget = GetComponent<UIWidget>();
    widget.OnPostFill += OnPostFill;
    // Forces a refill so the first mesh is already remapped.
    widget.MarkAsChanged();
  }

  public Vector2 StartCoord
  {
    get
    {
      return startCoord;
    }
    set
    {
      // Unchanged values skip the mesh refill.
      if ( startCoord == value )
        return;

      startCoord = value;
      widget.MarkAsChanged();
    }
  }

  public Vector2 EndCoord
  {
    get
    {
      return endCoord;
    }
    set
    {
      if ( endCoord == value )
        return;

      endCoord = value;
      widget.MarkAsChanged();
    }
  }

  private void OnPostFill( MeshData mesh )
  {
    Vector2 vertexMin, vertexMax;
    GetMinMax( mesh.verts, out vertexMin, out vertexMax );

    Vector2 uvMin, uvMax;
    GetMinMaxUV( mesh.uvs, out uvMin, out uvMax );

    // Example: UVs spanning 0.2 to 0.6 with a start of 0.5 give a texMin of 0.4.
    Vector2 texMin = new Vector2(
      uvMin.x + ( uvMax.x - uvMin.x ) * startCoord.x,
      uvMin.y + ( uvMax.y - uvMin.y ) * startCoord.y );

    Vector2 texMax = new Vector2(
      uvMin.x + ( uvMax.x - uvMin.x ) * endCoord.x,
      uvMin.y + ( uvMax.y - uvMin.y ) * endCoord.y );

    // Remap uvs based on vertex coordinates: some widgets (like grids) will allow
    // for arbitrary coordinates in the texture instead of being limited to mins and maxs.
    for ( int i = 0; i < mesh.verts.Count; ++i )
    {
      Vector3 vertex = mesh.verts[i];
      // Vertex position as a 0-1 fraction of the mesh bounds, so x=25 in 0-100 gives 0.25.
      float xCoord = ( vertex.x - vertexMin.x ) / ( vertexMax.x - vertexMin.x );
      float yCoord = ( vertex.y - vertexMin.y ) / ( vertexMax.y - vertexMin.y );

      mesh.uvs[i] = new Vector2(
        Mathf.Lerp( texMin.x, texMax.x, xCoord ),
        Mathf.Lerp( texMin.y, texMax.y, yCoord )
        );
    }
  }
}
