/// <summary>
/// Kinds of SkillInfo.SkillType: SKILL is an in-game skill button; 2 is a prepared magic card.
/// </summary>
public static class SkillType
{
	public const int SKILL = 1;
}
