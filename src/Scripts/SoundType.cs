/// <summary>
/// Chooses how SoundObject picks its clip: always the first one, or a random one.
/// </summary>
public enum SoundType
{
	Single = 1,
	Random = 2
}
