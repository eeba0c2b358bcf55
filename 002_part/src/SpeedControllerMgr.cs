using System.Collections.Generic;

/// <summary>
/// The speed controllers of the chain, by name, advanced together each frame.
/// </summary>
public class SpeedControllerMgr
{
	private Dictionary<string, SpeedController> scDic = new Dictionary<string, SpeedController>();

	public void AddSC(string name)
	{
		scDic[name] = new SpeedController(name);
	}

	public SpeedController GetSC(string name)
	{
		return scDic[name];
	}

	public void Update(float dt)
	{
		foreach (SpeedController sc in scDic.Values)
		{
			sc.Update(dt);
		}
	}
}
