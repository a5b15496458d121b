using Synetro;

/// <summary>
/// The config of the VIP program: the level from which it is open.
/// </summary>
[ConfigProvider("VipProgramConfig")]
public class VipProgramConfig
{
	[JsonSerializable("LevelRequiredForVip", null)]
	public int LevelRequiredForVip { get; set; }
}
