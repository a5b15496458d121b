/// <summary>
/// A widget showing a sprite of an atlas, drawn with one of its materials.
/// </summary>
public class UISprite : UIWidget
{
    [UnityEngine.SerializeField]
    private string spriteName;

    public int materialIndex;

    public string SpriteName
    {
        get { return spriteName; }
        set { spriteName = value; }
    }

    /// <summary>
    /// The colour's alpha.
    /// </summary>
    public float Alpha
    {
        get { return Color.a; }
        set
        {
            var color = Color;
            color.a = value;
            Color = color;
        }
    }
}
