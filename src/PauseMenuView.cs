/// <summary>
/// The pause menu over a level: resume it, or quit it.
/// </summary>
public class PauseMenuView : UIView
{
    public enum PauseMenuResult
    {
        Resume,
        Quit
    }

    private void ResumeClicked(UIEvent e)
    {
        Close(PauseMenuResult.Resume);
    }

    private void QuitClicked(UIEvent e)
    {
        Close(PauseMenuResult.Quit);
    }
}
