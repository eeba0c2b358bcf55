/// <summary>
/// One goal of a stage, as shown before it starts.
/// </summary>
public class VictoryCondition
{
	public string Description;

	public VictoryCondition(string description)
	{
		Description = description;
	}
}
