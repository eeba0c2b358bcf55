/// <summary>
/// State of the ring-run tutorial: whether it is running and its step.
/// </summary>
public static class SpecialTutorial
{
	public static bool IsSpecialTutorial;
	public static int Step;
}
