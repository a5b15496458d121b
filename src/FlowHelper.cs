public static class FlowHelper
{
    /// <summary>
    /// What the game goes on to once a level's play has ended.
    /// </summary>
    public enum PostLevelAction
    {
    }
}
