public enum SoundType
	: int
{
	Single = 1,
	Random = 2
}
