/// <summary>
/// Effect clips played on a ball; NULL is the empty clip.
/// </summary>
public enum EffectState
{
	NULL
}
