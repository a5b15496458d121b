/// <summary>
/// Localisation lookup. The keys are the English texts; no translation tables ship with the game,
/// so a key reads as itself.
/// </summary>
public static class L
{
    public static string Get(string key)
    {
        return key;
    }
}
