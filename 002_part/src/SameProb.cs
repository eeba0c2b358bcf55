using System.Collections.Generic;

/// <summary>
/// Same-colour chances of a wave, in percent: Prob that a ball repeats the last colour, ProbReduce
/// taken off after a repeat, OutSameProb that the colour before the last run may come back.
/// </summary>
public class SameProb
{
	public int OutSameProb;
	public int Prob;
	public int ProbReduce;

	public SameProb(Dictionary<string, object> data)
	{
		OutSameProb = ResourcesMgr.ToInt(data, "OutSameProb");
		Prob = ResourcesMgr.ToInt(data, "Prob");
		ProbReduce = ResourcesMgr.ToInt(data, "ProbReduce");
	}
}
