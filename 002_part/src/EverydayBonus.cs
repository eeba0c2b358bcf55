/// <summary>
/// An everyday bonus entry.
/// </summary>
public class EverydayBonus
{
}
