/// <summary>
/// Members have no explicit values; reordering them changes their numbers.
/// </summary>
public enum VoiceType
{
/// <summary>
/// Soprano
/// </summary>
Soprano,
 
/// <summary>
/// Tenor
/// </summary>
Tenor,
 
/// <summary>
/// Alto
/// </summary>
Alto,
 
/// <summary>
/// Bass
/// </summary>
Bass,
 
/// <summary>
/// Alternate Big
/// </summary>
Alternate_Big,
 
/// <summary>
/// Alternate Small
/// </summary>
Alternate_Small
}
