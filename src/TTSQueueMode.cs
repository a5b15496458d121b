/// <summary>
/// Text-to-speech queue modes; Flush is zero, so it is the default.
/// </summary>
public enum TTSQueueMode {
	Flush,
	Add
}
