/// <summary>
/// The game's shared sounds and music.
/// </summary>
[SingletonAssetPath("Assets/[Database]/Resources/SoundDatabase.asset")]
public class SoundDatabase : SingletonAsset<SoundDatabase>
{
    public SoundReference gameMusic;
}
