/// <summary>
/// Goods categories, numbered as Item.ItemType.
/// </summary>
public enum ItemType
{
	Gold = 1,
	Diamond = 2,
	Cannon = 6
}
