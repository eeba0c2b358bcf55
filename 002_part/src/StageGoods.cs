/// <summary>
/// Goods offered in a stage, by goods id.
/// </summary>
public class StageGoods
{
	public int Id;

	public StageGoods(int id)
	{
		Id = id;
	}
}
