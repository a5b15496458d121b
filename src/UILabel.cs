/// <summary>
/// A widget showing a text.
/// </summary>
public class UILabel : UIWidget
{
    public string text;
}
