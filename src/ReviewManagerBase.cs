/// <summary>
/// Base of the review prompts; holds how the feedback keyboard was left.
/// </summary>
public abstract class ReviewManagerBase
{
	public enum FeedbackKeyboardResult
	{
		ENTERED,
		CANCELLED
	}
}
